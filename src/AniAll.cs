/*
 * Parameterless handlers look up a component on this object or its parents; only the soldier
 * handler acts, calling OnMoveEnd when a Soldier exists.
 */
using UnityEngine;

public class AniAll : MonoBehaviour {
	public AniAll()
	{
	}

	// vs 이미지 히트 이펙트 끝.
	public void OnAniEnd_VS() {
	}
	public void OnAniEnd_Soldier() {
		Soldier thisSoldier = NGUITools.FindInParents<Soldier>(gameObject);
		if (thisSoldier != null)
		{
			thisSoldier.OnMoveEnd();
		}
	}
	public void OnAniEnd_ArmyDefend() {
		Army thisArmy = NGUITools.FindInParents<Army>(gameObject);
		if (thisArmy != null)
		{
		}
	}
}
