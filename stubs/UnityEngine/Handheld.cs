// Stand-in for UnityEngine.Handheld: a full-screen movie plays nothing and ends at once.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return false;
		}
	}
}
