/*
 * Scrolls the wall at 0.18 of followObj's height, wrapping the position into a repeating range
 * with getModF.
 */
using UnityEngine;

public class TowerMapBg : MonoBehaviour
{
	public GameObject wall;
	
	public GameObject followObj;
	
	private float wallFactor = 0.18f;
	
	void Update()
	{
		float yBg = followObj.transform.localPosition.y;
		float wallY = yBg * wallFactor;
		
		Vector3 wallPos = new Vector3(0, getModF(wallY, 499));
		wall.transform.localPosition = wallPos;
	}

	/// <summary>
	/// E.g. 600.5 with mod 499 becomes 1099.5, then 101.5; results stay in [0, mod) only when f is
	/// above -mod.
	/// </summary>
	public float getModF(float f, int mod)
	{
		f += mod;
		float integerP = (float)((int)f);
		float decimalP = f - integerP;

		float newF = (int)f % mod + decimalP;
		return newF;
	}
}
