// Stand-in for UnityEngine.Input: no real input device; no touches, buttons up, a still pointer and accelerometer (the host may set them).
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }

		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool anyKey
		{
			get { return false; }
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}
}
