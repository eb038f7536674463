// Stand-in for JsonFx's JsonWriter: writes an object's public fields and read/write properties as compact JSON, through Newtonsoft.Json.
using JsonFx.Serialization;
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonSettings.Writer);
		}
	}
}
