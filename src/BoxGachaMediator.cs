/*
 * Mediator for the box gacha module. One notification pushes the module and fills its dialog;
 * another resets the gacha through the gacha proxy. The reset runs at once when the gacha can no
 * longer be drawn; otherwise the player must confirm it first. After a reset the module is popped
 * if it is still active.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrideRo;
using DG.Tweening;

public class BoxGachaMediator :  ModuleMediator
{
	public new const string NAME = "BoxGachaMediator";

	public BoxGachaMediator( BoxGachaDialog view ) : base( NAME, view )
	{ }

	
	public override string GetModuleName()
	{
		return ModuleName.BOX_GACHA;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> interests = base.ListNotificationInterests();
		
		interests.Add( Notifications.SHOW_BOXGACHA_DIALOG);
		interests.Add( Notifications.RESET_BOXGACHA );

		return interests;
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);	

		switch(notification.Name)
		{
			case Notifications.SHOW_BOXGACHA_DIALOG:{
				Push(false);
				BoxGachaRewardVO vo = notification.Body as BoxGachaRewardVO;
				innerView.SetContent(vo);	
			}break;

			case Notifications.RESET_BOXGACHA:{		
				GachaItemVO vo = null;
				// With no body, the gacha of the reward already shown is used. If nothing is shown
				// either, vo stays null and the reset is skipped.
				if(notification.Body == null && innerView.rewardVO != null)
				{
					vo = innerView.rewardVO.gachaItem;
				}
				else
				{
					vo = notification.Body as GachaItemVO;
				}

				if(vo == null)
					break;

				if(!vo.canDoGacha)
				{
					ResetGacha(vo);
				}
				else
				{
					ConfirmationVO confirmVo = new ConfirmationVO(DataStr.getString("boxGacha.reset.resetTips"), string.Empty, 
						ConfirmationVO.CONFIRM_TYPE_YES_OR_NO,  
						(confirmed) => {
							if(confirmed)
							{
								ResetGacha(vo);
							}
						});
					ApplicationFacade.Instance.SendNotification(Notifications.NOTIFY_SHOW_CONFIRMATION, confirmVo);
				}
			} break;
		}
	}

	//===================================================
	//====================Server API=====================
	//===================================================
	
	void ResetGacha(GachaItemVO gachaItem)
	{
		if(gachaItem == null)
			return;

		GachaProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GachaProxy.NAME) as GachaProxy;
		
		proxy.ResetGacha(gachaItem.gachaId);

		if (isActive)
		{
			Pop(true);
		}
		return;
	}

	//===================================================
	
	public BoxGachaDialog innerView
	{
		get
		{
			return ViewComponent as BoxGachaDialog;
		}
	}

}
