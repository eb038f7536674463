/// <summary>
/// The game's logging helper: hands messages on to UnityEngine.Debug.
/// </summary>
public static class HDebug
{
	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}
}
