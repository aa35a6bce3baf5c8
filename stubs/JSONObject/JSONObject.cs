// Stand-in for the JSONObject library: a parsed JSON value (parsed with System.Text.Json). An object
// keeps its field names in keys and their values in list, an array its items in list; a string sets
// str, a number n (a float), a boolean b. GetField of a missing name answers null; text that is not
// JSON gives a NULL object, as the library does.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	public JSONObject(string str) : this(str, -2, false, false) { }

	public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict) {
		try {
			using (JsonDocument document = JsonDocument.Parse(str)) {
				Fill(document.RootElement);
			}
		} catch (Exception) {
			Debug.Log("JSONObject: improper JSON formatting: " + str);
		}
	}

	JSONObject(JsonElement element) { Fill(element); }

	void Fill(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty field in element.EnumerateObject()) {
					keys.Add(field.Name);
					list.Add(new JSONObject(field.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in element.EnumerateArray()) list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = element.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = (float)element.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = element.GetBoolean();
				break;
		}
	}

	public int Count { get { return list == null ? -1 : list.Count; } }

	public JSONObject GetField(string name) {
		if (keys != null) {
			for (int i = 0; i < keys.Count; i++) {
				if (keys[i] == name) return list[i];
			}
		}
		return null;
	}

	public JSONObject this[string name] { get { return GetField(name); } }

	public JSONObject this[int index] { get { return list != null && index >= 0 && index < list.Count ? list[index] : null; } }
}
