using UnityEngine;

/// <summary>
/// Parallel per-tab arrays of text keys, sprite names and icon flags, indexed by tab or page type.
/// </summary>
public class RankRewardConfig
{
	public string[] leftToggleText;

	public string[] descriptionText;

	public string[] rankSpriteName;

	public bool[] isOtaIcon;

	public string[] rankPointText;

	/// <summary>
	/// Returns null with the flag false when the sprite array is null or shorter than type + 1; the
	/// flag stays false when isOtaIcon is null or too short.
	/// </summary>
	public string GetSpriteName(int type, out bool isOtaIcon)
	{
		string result = null;
		isOtaIcon = false;
		if (rankSpriteName != null && rankSpriteName.Length > type)
		{
			result = rankSpriteName[type];
			if (this.isOtaIcon != null && this.isOtaIcon.Length > type)
			{
				isOtaIcon = this.isOtaIcon[type];
			}
		}
		return result;
	}
}
