// Stand-in for the MiniJSON class: JSON text to and from Hashtable (objects), ArrayList (arrays), double (numbers), string, bool and null.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

public class MiniJSON
{
	// Returns null when the text is not valid JSON.
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				if (Next(reader) == JsonToken.None)
				{
					return null;
				}
				object value = ReadValue(reader);
				return Next(reader) == JsonToken.None ? value : null;
			}
		}
		catch (JsonReaderException)
		{
			return null;
		}
	}

	// Returns null when the value holds something that is not a dictionary, list, string, number, bool or null.
	public static string jsonEncode(object json)
	{
		StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
		using (JsonTextWriter writer = new JsonTextWriter(text))
		{
			if (!WriteValue(writer, json))
			{
				return null;
			}
		}
		return text.ToString();
	}

	static JsonToken Next(JsonReader reader)
	{
		do
		{
			if (!reader.Read())
			{
				return JsonToken.None;
			}
		}
		while (reader.TokenType == JsonToken.Comment);
		return reader.TokenType;
	}

	static object ReadValue(JsonReader reader)
	{
		switch (reader.TokenType)
		{
			case JsonToken.StartObject:
				Hashtable table = new Hashtable();
				while (Next(reader) == JsonToken.PropertyName)
				{
					string name = (string)reader.Value;
					Next(reader);
					table[name] = ReadValue(reader);
				}
				if (reader.TokenType != JsonToken.EndObject)
				{
					throw new JsonReaderException("Unterminated object.");
				}
				return table;
			case JsonToken.StartArray:
				ArrayList list = new ArrayList();
				while (Next(reader) != JsonToken.EndArray)
				{
					if (reader.TokenType == JsonToken.None)
					{
						throw new JsonReaderException("Unterminated array.");
					}
					list.Add(ReadValue(reader));
				}
				return list;
			case JsonToken.Integer:
			case JsonToken.Float:
				return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
			case JsonToken.String:
			case JsonToken.Boolean:
				return reader.Value;
			case JsonToken.Null:
				return null;
			default:
				throw new JsonReaderException("Unexpected " + reader.TokenType + ".");
		}
	}

	static bool WriteValue(JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNull();
		}
		else if (value is string || value is char)
		{
			writer.WriteValue(value.ToString());
		}
		else if (value is bool)
		{
			writer.WriteValue((bool)value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				if (!WriteValue(writer, entry.Value))
				{
					return false;
				}
			}
			writer.WriteEndObject();
		}
		else if (value is IList)
		{
			writer.WriteStartArray();
			foreach (object item in (IList)value)
			{
				if (!WriteValue(writer, item))
				{
					return false;
				}
			}
			writer.WriteEndArray();
		}
		else if (value is IConvertible && value.GetType().IsPrimitive || value is decimal)
		{
			// Numbers are written the way double.ToString writes them: whole values without a decimal point.
			writer.WriteRawValue(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		}
		else
		{
			return false;
		}
		return true;
	}
}
