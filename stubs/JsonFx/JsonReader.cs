// Stand-in for JsonFx's JsonReader: turns JSON text into the game's VOs (or plain dictionaries), handing the work on to Newtonsoft.Json.
using System;
using JsonFx.Serialization;
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		// Message of the last problem met by Deserialize (bad JSON, or a member that could not be converted); null when there was none.
		public static string LastError;

		// Empty input gives default(T); malformed JSON throws a FormatException whose message says "Unterminated JSON" or "Illegal JSON".
		public static T Deserialize<T>(string json)
		{
			LastError = null;
			if (string.IsNullOrWhiteSpace(json))
			{
				return default(T);
			}
			try
			{
				JsonSerializer serializer = JsonSettings.CreateReader(message => LastError = message);
				using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)))
				{
					reader.DateParseHandling = DateParseHandling.None;
					T result = serializer.Deserialize<T>(reader);
					// Reading on to the end makes Newtonsoft's reader reject anything but comments after the value.
					while (reader.Read())
					{
					}
					return result;
				}
			}
			catch (Exception e)
			{
				if (e.Message.StartsWith("Unexpected end") || e.Message.StartsWith("Unterminated"))
				{
					LastError = "Unterminated JSON input: " + e.Message;
				}
				else
				{
					LastError = (e is JsonReaderException ? "Illegal JSON sequence: " : "JSON does not fit " + typeof(T).Name + ": ") + e.Message;
				}
				throw new FormatException(LastError, e);
			}
		}
	}
}
