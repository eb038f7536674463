// Stand-in for UnityEngine.Screen: a fixed-size landscape phone screen (the host may change its size).
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Settable here so the host can resize the screen, unlike Unity, where width, height and
		/// dpi are read-only.
		/// </summary>
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
		public static float dpi { get; set; } = 326f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}
}
