// Stand-in for the game's servers (the coupon server's nickname registration and connection-time
// event, the server time, ranking, billing, account backup): one HTTP listener on 127.0.0.1 that
// routes by path only and answers JSON computed from the request's query and form fields and from
// what it keeps in memory. The event and the product list come from event.json and products.json
// beside it. Purchase verification refuses every purchase until a test sets TestAccepts.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class GameServer
{
	const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
	static readonly string[] RankDetails = { "voyageDistance", "blackPearl", "salesShipCnt" };
	static readonly string[] RankTitles = { "항해 기록", "누적 흑진주", "어선 판매 횟수" };
	static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	class Package { public int Index; public string Target; public Dictionary<string, string> Users = new Dictionary<string, string>(); }
	class Score { public string Nick; public double Value; public string Text; public long Order; }
	class Account { public string Password; public bool LoggedIn; public JsonObject Backup; }

	/// <summary>The chosen port; the base URL to give the game as GAME_SERVER is <see cref="Url"/>.</summary>
	public int Port { get; private set; }
	public string Url { get { return "http://127.0.0.1:" + Port; } }
	/// <summary>Added to the machine clock for the server time, the event window and backup dates.</summary>
	public TimeSpan ClockOffset = TimeSpan.Zero;
	public string EventFile = Path.Combine(AppContext.BaseDirectory, "event.json");
	public string ProductFile = Path.Combine(AppContext.BaseDirectory, "products.json");
	/// <summary>Test hook: while true, purchase verification accepts a well-formed purchase. Nothing but a test sets it.</summary>
	public bool TestAccepts = false;

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, Func<NameValueCollection, JsonNode>> routes;
	readonly object gate = new object();
	readonly Dictionary<string, HashSet<string>> nicknames = new Dictionary<string, HashSet<string>>();
	readonly Dictionary<string, Package> packages = new Dictionary<string, Package>();
	readonly Dictionary<string, Dictionary<string, Score>> scores = new Dictionary<string, Dictionary<string, Score>>();
	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	long scoreOrder;

	GameServer()
	{
		routes = new Dictionary<string, Func<NameValueCollection, JsonNode>> {
			{ "/coupon/init/excuteRegUser.ctv", RegisterNickname },
			{ "/coupon/event/excuteChkEvent.ctv", CheckEvent },
			{ "/becomeFisherman/init/getCurrentTime.ctv", CurrentTime },
			{ "/becomeFisherman/init/getCurrentTime.veltelor", CurrentTime },
			{ "/becomeRank/init/excueteRegUser.ctv", RegisterRankUser },
			{ "/becomeRank/init/excueteInitUser.ctv", RegisterRankUser },
			{ "/becomeRank/rank/excueteRegRank.ctv", SubmitRank },
			{ "/becomeRank/rank/excueteRankList.ctv", RankList },
			{ "/becomeRank/rank/excueteRankUser.ctv", RankUser },
			{ "/ProductList", ProductList },
			{ "/PurchaseVerification", PurchaseVerification },
			{ "/becomeFisherman/backup/excuteRegUser.ctv", RegisterAccount },
			{ "/becomeFisherman/backup/excuteBackup.ctv", Backup },
			{ "/becomeFisherman/backup/excuteRestore.ctv", Restore },
			{ "/becomeFisherman/backup/excuteLogout.ctv", Logout },
		};
	}

	/// <summary>Starts listening on 127.0.0.1:port (0 picks a free port) and returns at once.</summary>
	public static GameServer Start(int port)
	{
		GameServer server = new GameServer();
		if (port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		server.Port = port;
		server.listener.Prefixes.Add(server.Url + "/");
		server.listener.Start();
		new Thread(server.Serve) { IsBackground = true, Name = "GameServer" }.Start();
		return server;
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (true) {
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			try { Answer(context); } catch (Exception e) { Console.Error.WriteLine(e); context.Response.Abort(); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		NameValueCollection fields = HttpUtility.ParseQueryString(context.Request.Url.Query);
		if (context.Request.HasEntityBody) {
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
		}
		Func<NameValueCollection, JsonNode> route;
		JsonNode reply = null;
		if (routes.TryGetValue(context.Request.Url.AbsolutePath, out route)) {
			lock (gate) reply = route(fields);
		}
		byte[] body = Encoding.UTF8.GetBytes(reply == null ? "{\"code\":\"N\",\"desc\":\"not found\"}" : reply.ToJsonString(Output));
		context.Response.StatusCode = reply == null ? 404 : 200;
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	DateTime Now { get { return DateTime.Now + ClockOffset; } }

	static string Field(NameValueCollection fields, string name)
	{
		return (fields[name] ?? string.Empty).Trim();
	}

	static JsonObject Reply(string code, string desc, JsonNode data = null)
	{
		JsonObject reply = new JsonObject { ["code"] = code, ["desc"] = desc };
		if (data != null) reply["data"] = data;
		return reply;
	}

	// Coupon server: a nickname is unique within its package.
	JsonNode RegisterNickname(NameValueCollection fields)
	{
		string name = Field(fields, "id");
		if (name.Length == 0) return Reply("N", "닉네임을 입력해주세요.");
		HashSet<string> names;
		if (!nicknames.TryGetValue(Field(fields, "packageNm"), out names))
			nicknames[Field(fields, "packageNm")] = names = new HashSet<string>();
		if (!names.Add(name)) return Reply("N", "이미 사용중인 닉네임입니다.");
		return Reply("Y", "등록되었습니다.");
	}

	// The first event in the file whose start..end window holds the server time.
	JsonNode CheckEvent(NameValueCollection fields)
	{
		if (File.Exists(EventFile)) {
			foreach (JsonNode e in JsonNode.Parse(File.ReadAllText(EventFile))["events"].AsArray()) {
				DateTime start = DateTime.ParseExact((string)e["start"], TimeFormat, CultureInfo.InvariantCulture);
				DateTime end = DateTime.ParseExact((string)e["end"], TimeFormat, CultureInfo.InvariantCulture);
				if (Now < start || Now > end) continue;
				JsonObject compensation = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> pair in e["compensation"].AsObject())
					compensation[pair.Key] = pair.Value.ToString();
				return Reply("Y", (string)e["desc"] ?? string.Empty, new JsonObject { ["eventKey"] = (string)e["eventKey"], ["compensation"] = compensation });
			}
		}
		return Reply("N", "진행중인 이벤트가 없습니다.");
	}

	JsonNode CurrentTime(NameValueCollection fields)
	{
		return Reply("Y", Now.ToString(TimeFormat, CultureInfo.InvariantCulture));
	}

	// Ranking: each package gets an index and a target key; its users are known by nickname.
	JsonNode RegisterRankUser(NameValueCollection fields)
	{
		string nick = Field(fields, "nick"), packageName = Field(fields, "packageNm");
		if (nick.Length == 0 || packageName.Length == 0) return Reply("V", "파라미터 오류");
		Package package;
		if (!packages.TryGetValue(packageName, out package))
			packages[packageName] = package = new Package { Index = packages.Count + 1, Target = Guid.NewGuid().ToString("N").Substring(0, 16) };
		package.Users[nick] = Field(fields, "billId");
		JsonArray details = new JsonArray();
		for (int i = 0; i < RankDetails.Length; i++) details.Add(new JsonObject { [RankDetails[i]] = RankTitles[i] });
		return Reply("Y", "등록되었습니다.", new JsonObject { ["packageIdx"] = package.Index, ["target"] = package.Target, ["targetDetail"] = details });
	}

	// Finds the board a request names, or the reply that refuses it.
	JsonNode Board(NameValueCollection fields, out Package package, out Dictionary<string, Score> board)
	{
		string idx = Field(fields, "idx"), target = Field(fields, "target"), detail = Field(fields, "targetDetail");
		package = packages.Values.FirstOrDefault(p => p.Index.ToString() == idx && p.Target == target);
		board = null;
		if (package == null) return Reply("NET", "키값 오류");
		if (Array.IndexOf(RankDetails, detail) < 0) return Reply("V", "파라미터 오류");
		if (!scores.TryGetValue(idx + "/" + detail, out board)) scores[idx + "/" + detail] = board = new Dictionary<string, Score>();
		return null;
	}

	static List<Score> Ordered(Dictionary<string, Score> board)
	{
		return board.Values.OrderByDescending(s => s.Value).ThenBy(s => s.Order).ToList();
	}

	JsonNode SubmitRank(NameValueCollection fields)
	{
		Package package;
		Dictionary<string, Score> board;
		JsonNode refused = Board(fields, out package, out board);
		if (refused != null) return refused;
		string nick = Field(fields, "nick"), text = Field(fields, "targetVal");
		double value;
		if (!package.Users.ContainsKey(nick)) return Reply("NE", "등록되지 않은 유저");
		if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return Reply("V", "파라미터 오류");
		Score score;
		if (!board.TryGetValue(nick, out score)) board[nick] = score = new Score { Nick = nick };
		if (score.Text != text) score.Order = ++scoreOrder;
		score.Value = value;
		score.Text = text;
		return Reply("Y", "등록되었습니다.");
	}

	// Pages of 100, highest first; equal values in the order they were reached.
	JsonNode RankList(NameValueCollection fields)
	{
		Package package;
		Dictionary<string, Score> board;
		JsonNode refused = Board(fields, out package, out board);
		if (refused != null) return refused;
		int pageNo;
		if (!int.TryParse(Field(fields, "pageNo"), out pageNo) || pageNo < 1) return Reply("V", "파라미터 오류");
		List<Score> ordered = Ordered(board);
		JsonArray result = new JsonArray();
		for (int i = (pageNo - 1) * 100; i < Math.Min(ordered.Count, pageNo * 100); i++)
			result.Add(new JsonObject { ["rank"] = (i + 1).ToString(), ["userNick"] = ordered[i].Nick, ["targetVal"] = ordered[i].Text });
		return Reply("Y", "성공", new JsonObject { ["pageNo"] = pageNo, ["result"] = result });
	}

	JsonNode RankUser(NameValueCollection fields)
	{
		Package package;
		Dictionary<string, Score> board;
		JsonNode refused = Board(fields, out package, out board);
		if (refused != null) return refused;
		int rank = Ordered(board).FindIndex(s => s.Nick == Field(fields, "nick")) + 1;
		JsonObject result = new JsonObject();
		if (rank > 0) result["rank"] = rank.ToString();
		return Reply("Y", "성공", new JsonObject { ["result"] = result });
	}

	// Billing: msgcode 10000 is success, 20000 a refused request.
	static JsonNode Billing(string msgcode, JsonArray products = null)
	{
		JsonObject item = new JsonObject { ["msgcode"] = msgcode };
		if (products != null) item["productlist"] = products;
		return new JsonObject { ["Item"] = new JsonArray(item) };
	}

	JsonObject Catalog()
	{
		return File.Exists(ProductFile) ? JsonNode.Parse(File.ReadAllText(ProductFile)).AsObject() : new JsonObject();
	}

	JsonNode ProductList(NameValueCollection fields)
	{
		// The package name comes from the scene, which is not written here: one game is served, so
		// a name the catalog lacks gets its first list.
		JsonObject catalog = Catalog();
		JsonArray products = (catalog[Field(fields, "packageName")] ?? catalog.Select(p => p.Value).FirstOrDefault()) as JsonArray;
		return products == null ? Billing("20000", new JsonArray()) : Billing("10000", products.DeepClone().AsArray());
	}

	// Once a test set TestAccepts, a well-formed purchase: the store's purchase JSON, purchased (state 0
	// when given), of a product on sale in its package (in any package when the JSON names none).
	JsonNode PurchaseVerification(NameValueCollection fields)
	{
		if (!TestAccepts) return Billing("20000");
		JsonObject purchase;
		try { purchase = JsonNode.Parse(Field(fields, "json")) as JsonObject; } catch (JsonException) { return Billing("20000"); }
		if (purchase == null || purchase["productId"] == null) return Billing("20000");
		if (purchase["purchaseState"] != null && purchase["purchaseState"].ToString() != "0") return Billing("20000");
		string productId = purchase["productId"].ToString();
		string package = purchase["packageName"] == null ? null : purchase["packageName"].ToString();
		bool onSale = Catalog().Any(p => (package == null || p.Key == package) && p.Value.AsArray().Any(x => (string)x["product_id"] == productId));
		return Billing(onSale ? "10000" : "20000");
	}

	// Account backup: register (logs in), back up while logged in, restore with the password
	// (logs in), log out.
	Account Find(NameValueCollection fields, bool checkPassword)
	{
		Account account;
		if (!accounts.TryGetValue(Field(fields, "id"), out account)) return null;
		return !checkPassword || account.Password == Field(fields, "pw") ? account : null;
	}

	JsonNode RegisterAccount(NameValueCollection fields)
	{
		string id = Field(fields, "id"), password = Field(fields, "pw");
		if (id.Length == 0 || password.Length == 0) return Reply("N", "아이디와 비밀번호를 입력해주세요.");
		if (accounts.ContainsKey(id)) return Reply("N", "이미 사용중인 아이디입니다.");
		accounts[id] = new Account { Password = password, LoggedIn = true };
		return Reply("Y", "가입되었습니다.");
	}

	// Keeps every posted field but the ID; a field holding a JSON object is kept as that object.
	JsonNode Backup(NameValueCollection fields)
	{
		Account account = Find(fields, false);
		if (account == null || !account.LoggedIn) return Reply("N", "로그인 후 백업할 수 있습니다.");
		JsonObject data = new JsonObject { ["dataRegDt"] = Now.ToString(TimeFormat, CultureInfo.InvariantCulture), ["userId"] = Field(fields, "id") };
		foreach (string key in fields.AllKeys) {
			if (key == null || key == "id" || key == "pw") continue;
			string value = fields[key];
			JsonNode map = null;
			if (value.StartsWith("{")) {
				try { map = JsonNode.Parse(value) as JsonObject; } catch (JsonException) { }
			}
			data[key] = map ?? JsonValue.Create(value);
		}
		account.Backup = data;
		return Reply("Y", "백업에 성공하였습니다.", new JsonObject { ["dataRegDt"] = (string)data["dataRegDt"] });
	}

	JsonNode Restore(NameValueCollection fields)
	{
		Account account = Find(fields, true);
		if (account == null) return Reply("N", "아이디 또는 비밀번호가 올바르지 않습니다.");
		if (account.Backup == null) return Reply("N", "백업된 데이터가 없습니다.");
		account.LoggedIn = true;
		return Reply("Y", "복원에 성공하였습니다.", account.Backup.DeepClone());
	}

	JsonNode Logout(NameValueCollection fields)
	{
		Account account = Find(fields, false);
		if (account == null || !account.LoggedIn) return Reply("N", "로그인 상태가 아닙니다.");
		account.LoggedIn = false;
		return Reply("Y", "로그아웃에 성공하였습니다.");
	}
}
