using System;
using UnityEngine;
using PrideRo;

/// <summary>
/// Acturally this component is a replacement of CommonReward on the shrinkable Table component.
/// 
/// </summary>
public class ExtraReward : MonoBehaviour
{
    public Action clickCallBack;
    public CommonReward reward;

    // Use this for initialization
    void Start()
    {
        // Needs a UIEventListener on this object. Using += keeps any handlers already attached.
        gameObject.GetComponent<UIEventListener>().onClick += onClick;

        reward.openCardProfile = true;	// force to set can open card

    }

	private bool CanOpenCardInfo
	{
		get
		{	
			return reward.openCardProfile;
		}
		set
		{
			reward.openCardProfile = value;
		}
	}

    private void onClick(GameObject obj)
    {
        // The reward handles the click before the caller's callback runs.
        reward.OnClick();

        // run the call back from the coll object
        if (null != clickCallBack)
        {
            clickCallBack();
        }
        Debug.Log("ExtraReward::onClick");
    }
}
