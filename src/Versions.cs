/// <summary>
/// The build's version facts: whether this is a development build, and the client's version string.
/// </summary>
public static class Versions
{
	/// <summary>
	/// true in development builds: FPS display, error dialogs instead of silent failures, test-server options.
	/// </summary>
	public static bool isDevelop = false;

	/// <summary>
	/// The client's version, sent to the server with error reports.
	/// </summary>
	public static string game_version = "1.0.0";
}
