using UnityEngine;

public class AniPortrait : MonoBehaviour {

	void Awake ()
	{
		
	}
	
	/// <summary>
	/// Called when MID_FEET played at 100%
	/// </summary>
	public void OnAniEnd ()
	{
		// Does nothing when no ArmySkill exists among the parents.
		ArmySkill impactInfoHolder = NGUITools.FindInParents<ArmySkill> (gameObject);
		if (impactInfoHolder != null) 
		{
			impactInfoHolder.OnShowOver ();
		}
	}
}
