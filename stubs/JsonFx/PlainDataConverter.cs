// Stand-in for JsonFx's untyped reading: JSON read into an object-typed slot becomes Dictionary<string, object> for objects,
// object[] for arrays, int/long/double for numbers (the smallest that holds the value), string, bool or null.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JsonFx.IO
{
	internal class PlainDataConverter : JsonConverter
	{
		public override bool CanWrite
		{
			get { return false; }
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(object);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return ReadValue(reader);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		static object ReadValue(JsonReader reader)
		{
			while (reader.TokenType == JsonToken.Comment && reader.Read())
			{
			}
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					Dictionary<string, object> members = new Dictionary<string, object>();
					while (Next(reader) != JsonToken.EndObject)
					{
						string name = (string)reader.Value;
						Next(reader);
						members[name] = ReadValue(reader);
					}
					return members;
				case JsonToken.StartArray:
					List<object> items = new List<object>();
					while (Next(reader) != JsonToken.EndArray)
					{
						items.Add(ReadValue(reader));
					}
					return items.ToArray();
				case JsonToken.Integer:
					if (reader.Value is long)
					{
						long number = (long)reader.Value;
						return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
					}
					return (double)(System.Numerics.BigInteger)reader.Value;
				case JsonToken.Float:
					return Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				case JsonToken.String:
				case JsonToken.Boolean:
					return reader.Value;
				case JsonToken.Null:
				case JsonToken.Undefined:
					return null;
				default:
					throw new JsonReaderException("Unexpected " + reader.TokenType + " in JSON, path '" + reader.Path + "'.");
			}
		}

		// Moves to the next token that is not a comment; running out of input is an unterminated value.
		static JsonToken Next(JsonReader reader)
		{
			do
			{
				if (!reader.Read())
				{
					throw new JsonReaderException("Unexpected end when reading JSON, path '" + reader.Path + "'.");
				}
			}
			while (reader.TokenType == JsonToken.Comment);
			return reader.TokenType;
		}
	}
}
