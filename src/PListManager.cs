using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads Apple XML property lists shipped as text assets in a Resources folder. A dict becomes a
/// Hashtable, an array an ArrayList, string a string, integer an int (long when it does not fit),
/// real a double, true/false a bool, date a DateTime (UTC) and data a byte[].
/// </summary>
public static class PListManager
{
	/// <summary>
	/// Loads Resources/&lt;fileName&gt; (e.g. "splits" for splits.plist) and puts the entries of its
	/// top-level dict into data, creating the table when data is null. Returns false, leaving data
	/// untouched, when the asset is missing, is not a plist or has no dict at the top.
	/// </summary>
	public static bool ParsePListFileInResourceFolder(string fileName, ref Hashtable data)
	{
		TextAsset asset = Resources.Load<TextAsset>(fileName);
		if (asset == null)
		{
			Debug.LogError("PListManager: no plist text asset at Resources path '" + fileName + "'");
			return false;
		}

		Hashtable root;
		try
		{
			root = ParseRootDict(asset.text);
		}
		catch (Exception e) when (e is XmlException || e is FormatException || e is OverflowException)
		{
			Debug.LogError("PListManager: '" + fileName + "' is not a valid plist: " + e.Message);
			return false;
		}

		if (root == null)
		{
			Debug.LogError("PListManager: '" + fileName + "' has no dict at its top level");
			return false;
		}

		if (data == null)
			data = new Hashtable();
		foreach (DictionaryEntry entry in root)
			data[entry.Key] = entry.Value;
		return true;
	}

	static Hashtable ParseRootDict(string text)
	{
		XmlReaderSettings settings = new XmlReaderSettings
		{
			// The plist DOCTYPE names Apple's DTD by URL; it is neither fetched nor needed.
			DtdProcessing = DtdProcessing.Ignore,
			XmlResolver = null,
			IgnoreComments = true,
			IgnoreProcessingInstructions = true
		};

		XmlDocument document = new XmlDocument();
		using (XmlReader reader = XmlReader.Create(new StringReader(text), settings))
		{
			document.Load(reader);
		}

		XmlElement top = document.DocumentElement;
		// Normally <plist><dict>...</dict></plist>; a bare <dict> root is accepted too.
		if (top != null && top.Name == "plist")
			top = FirstChildElement(top);
		if (top == null || top.Name != "dict")
			return null;
		return (Hashtable)ParseValue(top);
	}

	static object ParseValue(XmlElement element)
	{
		switch (element.Name)
		{
			case "dict":
				{
					Hashtable dict = new Hashtable();
					string key = null;
					foreach (XmlNode node in element.ChildNodes)
					{
						XmlElement child = node as XmlElement;
						if (child == null)
							continue;
						if (child.Name == "key")
						{
							key = child.InnerText;
						}
						else if (key != null)
						{
							dict[key] = ParseValue(child);
							key = null;
						}
						else
						{
							throw new XmlException("plist dict value <" + child.Name + "> has no key");
						}
					}
					return dict;
				}

			case "array":
				{
					ArrayList list = new ArrayList();
					foreach (XmlNode node in element.ChildNodes)
					{
						if (node is XmlElement child)
							list.Add(ParseValue(child));
					}
					return list;
				}

			case "string":
				return element.InnerText;

			case "integer":
				{
					long value = long.Parse(element.InnerText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
					if (value >= int.MinValue && value <= int.MaxValue)
						return (int)value;
					return value;
				}

			case "real":
				return double.Parse(element.InnerText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

			case "true":
				return true;

			case "false":
				return false;

			case "date":
				return DateTime.Parse(element.InnerText.Trim(), CultureInfo.InvariantCulture,
					DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

			case "data":
				return Convert.FromBase64String(element.InnerText.Trim());

			default:
				throw new XmlException("unknown plist element <" + element.Name + ">");
		}
	}

	static XmlElement FirstChildElement(XmlElement parent)
	{
		foreach (XmlNode node in parent.ChildNodes)
		{
			if (node is XmlElement child)
				return child;
		}
		return null;
	}
}
