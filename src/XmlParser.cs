using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

/// <summary>
/// Reads a data table from the TextAsset Resources/{name}. The file holds one element per row
/// under the root, each field as an attribute named like the public field it fills, e.g.
/// &lt;Rows&gt;&lt;Row name="Sardine" level="2" /&gt;&lt;/Rows&gt;. Rows come back in file order;
/// a missing file gives an empty list.
/// </summary>
public static class XmlParser {
	// Every caller passes false or nothing for the two flags; they change nothing.
	public static List<T> Read<T>(string name, bool flag1 = false, bool flag2 = false) where T : new() {
		List<T> rows = new List<T>();

		TextAsset asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		if (asset == null) {
			Debug.LogError("XmlParser: no data file " + name);
			return rows;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
			if (node.NodeType != XmlNodeType.Element) continue;

			T row = new T();
			foreach (XmlAttribute attribute in node.Attributes) {
				FieldInfo field = typeof(T).GetField(attribute.Name, BindingFlags.Public | BindingFlags.Instance);
				if (field == null) continue;
				field.SetValue(row, Convert.ChangeType(attribute.Value, field.FieldType, CultureInfo.InvariantCulture));
			}
			rows.Add(row);
		}

		return rows;
	}
}
