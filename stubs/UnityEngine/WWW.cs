// Stand-in for Unity's WWW and WWWForm: a real HTTP GET, or POST of the form's fields, done at once in the
// constructor. Scheme, host and port of the URL are replaced by the setting GAME_SERVER (read at each request);
// without it nothing is sent and the request ends with error "no server".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public class WWW : CustomYieldInstruction {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url) { Send(url, null); }
		public WWW(string url, WWWForm form) { Send(url, form); }

		void Send(string url, WWWForm form) {
			text = "";
			try {
				string server = Environment.GetEnvironmentVariable("GAME_SERVER");
				if (string.IsNullOrEmpty(server)) {
					error = "no server";
					return;
				}
				string target = server.TrimEnd('/') + new Uri(url).PathAndQuery;
				using (HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target)) {
					if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
					using (HttpResponseMessage response = client.Send(request))
					using (Stream body = response.Content.ReadAsStream())
					using (StreamReader reader = new StreamReader(body, Encoding.UTF8)) {
						text = reader.ReadToEnd();
						if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				error = e is OperationCanceledException ? "timeout" : e.Message;
			} finally {
				isDone = true;
			}
		}
	}

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}
}
