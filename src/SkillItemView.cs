using UnityEngine;

/// <summary>
/// A skill icon view; its AniMode values are the play counts given to ComboItemView.PlayAni.
/// </summary>
public class SkillItemView : MonoBehaviour
{
	public enum AniMode
	{
		/** play the highlight once (a skill changed) */
		ESM_PAH = 1,
	}
}
