// Stand-in for NGUI's UIFont: a bitmap or dynamic font; here it gives the size and a simple text measure (half an em for narrow characters, a full em for wide ones).
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored
	}

	static readonly Regex colorCode = new Regex(@"\[[0-9a-fA-F]{6}\]|\[-\]");

	[SerializeField] int mSize = 20;
	[SerializeField] Font mDynamicFont;
	[SerializeField] int mDynamicFontSize = 16;

	/** The line height in pixels: the dynamic font's size when one is set. */
	public int size
	{
		get { return mDynamicFont != null ? mDynamicFontSize : mSize; }
	}

	public Font dynamicFont
	{
		get { return mDynamicFont; }
		set { mDynamicFont = value; }
	}

	public int dynamicFontSize
	{
		get { return mDynamicFontSize; }
		set { mDynamicFontSize = value; }
	}

	/** Asks the dynamic font to render its glyphs at the large size: nothing to render here. */
	public void RequestBigCharacter()
	{
	}

	/** The printed size of a text in units of the font size. */
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return Measure(text, encoding, 0f);
	}

	/** Text without its colour codes. */
	internal static string StripSymbols(string text)
	{
		return string.IsNullOrEmpty(text) ? "" : colorCode.Replace(text, "");
	}

	/** Measures text in ems: the widest line and the number of lines, wrapping at wrapWidth (0: none). */
	internal static Vector2 Measure(string text, bool encoding, float wrapWidth)
	{
		if (string.IsNullOrEmpty(text))
		{
			return Vector2.zero;
		}
		if (encoding)
		{
			text = StripSymbols(text);
		}
		float widest = 0f;
		int lines = 0;
		foreach (string line in text.Split('\n'))
		{
			float width = 0f;
			lines++;
			foreach (char c in line)
			{
				float advance = c >= 0x2E80 ? 1f : 0.5f;
				if (wrapWidth > 0f && width + advance > wrapWidth && width > 0f)
				{
					widest = Math.Max(widest, width);
					width = 0f;
					lines++;
				}
				width += advance;
			}
			widest = Math.Max(widest, width);
		}
		return new Vector2(widest, lines);
	}
}
