using UnityEngine;
using System;

public class InboxButtonResponsor : MonoBehaviour 
{
    public InboxTip TipsView;
    public static event EventHandler<EventArgs>InboxClickHandler;
	
	void Start()
	{
		PureMVC.Patterns.Facade.Instance.RegisterMediator(new InboxButtonMediator(this));
	}
	
	void OnInboxButtonClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		InboxClickHandler(this, new EventArgs());
	}
}
