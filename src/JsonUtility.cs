/**
 * The game's JSON helper: reads and writes through JsonFx, and reads a JSON text asset from the resources.
 */
public static class JsonUtility
{
	public static string Serialize(object value)
	{
		return JsonFx.Json.JsonWriter.Serialize(value);
	}

	public static T Deserilize<T>(string json)
	{
		return JsonFx.Json.JsonReader.Deserialize<T>(json);
	}

	public static T DeserilizeFormResources<T>(string path) where T : class, new()
	{
		return FilesHelper.GetObjectFormResources<T>(path);
	}
}
