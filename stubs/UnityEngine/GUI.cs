// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle): nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		/// <summary>
		/// Always returns false in this stub, while Unity's GUI.Button returns true when the user
		/// clicks the button.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return false;
		}
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public bool wordWrap { get; set; }

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
		}
	}
}
