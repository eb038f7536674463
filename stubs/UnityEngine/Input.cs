// Stand-in for UnityEngine.Input: no real input device; no touches, buttons up, a still pointer and accelerometer (the host may set them), keys that the host presses for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow, Home, End, PageUp, PageDown, Menu,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		/** The host presses a key: it goes down and up within the next frame. */
		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		/** Called by the frame loop at a frame's end: the pressed keys are up again. */
		internal static void EndFrame()
		{
			pressed.Clear();
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static Vector3 mousePosition { get; set; }

		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool anyKey
		{
			get { return pressed.Count > 0; }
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
