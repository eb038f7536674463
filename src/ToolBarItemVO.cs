using UnityEngine;

/**
 * One button of a side tool bar (from the menu JSON): its text key, icon (sprite or "ota_" texture,
 * placed by "x,y,z" strings), the module it opens and its place in the bar.
 */
public class ToolBarItemVO
{
	public string context;
	public string iconSprite;
	/** "x,y,z" */
	public string iconPosition;
	/** "x,y,z", none for the picture's own size */
	public string iconScale;
	public string moduleName;
	public string moduleParam;
	public float position;
	public string tag;
	public bool isEscapeResponse;
	/** 1: the button shows a tip */
	public int needTip;
	public string sfxName;

	public Vector3 IconPosition
	{
		get { return ParseVector(iconPosition); }
	}

	public Vector3 IconScale
	{
		get { return ParseVector(iconScale); }
	}

	/** "x,y,z" to a vector, missing parts are 0 */
	private static Vector3 ParseVector(string str)
	{
		Vector3 v = Vector3.zero;
		if (string.IsNullOrEmpty(str))
		{
			return v;
		}
		string[] parts = str.Split(',');
		float f;
		if (parts.Length > 0 && float.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
		{
			v.x = f;
		}
		if (parts.Length > 1 && float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
		{
			v.y = f;
		}
		if (parts.Length > 2 && float.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
		{
			v.z = f;
		}
		return v;
	}
}
