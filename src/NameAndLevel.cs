/*
 * Fills the name, level and "exp/nextExp" labels from a PlayerInfo and scales the progress bar's x
 * to the progress made within the current level.
 */
using UnityEngine;

public class NameAndLevel : MonoBehaviour
{
	public UILabel userName;//名字
	public UILabel userLevel;//等级
	public UILabel userExp;//经验
	public GameObject progressExp;//Exp进度条

	public void SetPlayerInfo (PlayerInfo info)
	{
		userLevel.text = info.level.ToString ();
		userName.text = info.name.ToString ();
		userExp.text = info.exp.ToString () + "/" + info.nextExp.ToString ();
		
		//经验进度条
		float percent = Mathf.Min ((info.exp - info.lastExp) * 1.0f / (info.nextExp - info.lastExp), 1);
		// The percent is (exp - lastExp) / (nextExp - lastExp), capped at 1. For example, lastExp
		// 100, nextExp 300 and exp 200 give 0.5.
		progressExp.transform.localScale = new Vector3 (percent, 1, 1);
	}
}
