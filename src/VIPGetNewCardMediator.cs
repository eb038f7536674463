/*
 * Shows newly won VIP cards one at a time. A "module_vip_get_new_card" notification carries either
 * a DeckItemVO array or a numeric reward id string, which is resolved to a single card. If any
 * card results, the module is pushed and the first card is shown. Each view click advances to the
 * next card with a spin animation. Once the last card is dismissed, the module is popped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class VIPGetNewCardMediator : ModuleMediator 
{
	public new const string NAME = "VIPGetNewCardMediator";
	private List<DeckItemVO> cardList;
	public VIPGetNewCardMediator(VIPGetNewCardView view) : base (NAME, view)
	{
		view.onClick += OnClick;
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> ret = base.ListNotificationInterests ();
		ret.Add("module_vip_get_new_card");
		return ret;
	}

	public override string GetModuleName ()
	{
		return "module_vip_get_new_card";
	}
	
	public override void OnModuleSwitchedIn()
	{
		MainContainer.HideSideBar(true, null);
		MainContainer.SetBackground(string.Empty);
		SoundHelper.PauseBG();
	}
	
	public override void OnModuleSwitchedOut()
	{
		SoundHelper.ContineBG();
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name)
		{
			case "module_vip_get_new_card":
			DeckItemVO[] rewards = notification.Body as DeckItemVO[];
			if(rewards == null)
			{
				string strRewardIds = notification.Body as string;
				// int.Parse throws if the body is neither a DeckItemVO array nor a numeric string.
				int rewardId = int.Parse(strRewardIds);
				DeckItemVO deckVo = GDSProxy.Instance.gds_GetDeckItemVO(rewardId);
				if(deckVo != null)
				{
					rewards = new DeckItemVO[]{deckVo};
				}
			}
			
			cardList = new List<DeckItemVO>(rewards ?? new DeckItemVO[0]);
			if(cardList.Count > 0)
			{
				
				Push(false);
				getNewCardView.SetContent(cardList[0], false);
			} 
			break;
			

		}
	}

	/// <summary>
	/// Removes the card already on screen and shows the next one. Returns false when only the last
	/// card remains, which OnClick treats as the signal to close.
	/// </summary>
	public bool ShowNextAnimation()
	{
		if(cardList .Count > 1)
		{
			cardList.RemoveAt(0);
			getNewCardView.SetContent(cardList[0], false);
			getNewCardView.SpinOutCard();
			SoundHelper.PlaySFX("SFX/VIP/Wheel/CardReveal");
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public VIPGetNewCardView getNewCardView 
	{
		get
		{
			return ViewComponent as VIPGetNewCardView;
		}
	}

	public void OnClick()
	{
		if(!ShowNextAnimation())
		{
			Pop ();
			MainContainer.DisableTouchForAWhile(0.5f);
		}
	}
}
