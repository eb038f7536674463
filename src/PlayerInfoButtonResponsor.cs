using UnityEngine;
using System;

public class PlayerInfoButtonResponsor : MonoBehaviour 
{
	public static event EventHandler<EventArgs>PlayerInfoHandler;  
	void Start () 
    {
	
	}
	void OnPlayerInfoButtonClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		PlayerInfoHandler(this, new EventArgs());
	}
}
