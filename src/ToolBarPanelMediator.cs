/*
 * Connects the side tool bar view to the PureMVC notification system. It registers for a fixed set
 * of notification names and turns each into a call on the view, using the notification body as
 * that call's argument. Showing the bar looks up a menu in the MenuProxy, rebuilds the bar and
 * then sends itself tip notifications. Button clicks reported by the view become "sideBarClick" or
 * "open_moduld_with_parameter" notifications. The view must already be passed to the constructor,
 * because OnRegister subscribes to its click event.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;

public class ToolBarPanelMediator : Mediator
{
	/// <summary>
	/// The new modifier hides the base class NAME, so this name is what the constructor registers
	/// under.
	/// </summary>
	public new const string NAME = "ToolBarPanelMediator";

	public ToolBarPanelMediator(ToolBarPanelView view) : base(NAME, view)
	{
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
		// Subscribing here, not in the constructor, ties click forwarding to the mediator's
		// registration with the facade.
		innerView.clickHandler += ButtonClickHandler;
	}
	
	public override System.Collections.Generic.IList<string> ListNotificationInterests()
	{
		// Adds to the base list instead of replacing it, so any interests declared by the base
		// class stay.
		System.Collections.Generic.IList<string> notis = base.ListNotificationInterests();
		notis.Add("userInfoUpdate");
		notis.Add("showSideToolBar");
		notis.Add("hideSideToolBar");
		notis.Add("showSideToolBarByTag");
		notis.Add("hideSideToolBarByTag");
		notis.Add("fte_ping_hint_object");
		notis.Add("enable_side_bar");
		notis.Add("update_side_tool_bar_sprite");
		notis.Add("set_side_bar_gray");
		notis.Add("set_side_bar_tip");
		notis.Add("set_side_bar_countdown");
		notis.Add("set_side_bar_ring");
		notis.Add("hideSideToolBarTip");
		
		notis.Add("hide_side_tool_bar_by_mulit_tag");
		notis.Add("show_side_tool_bar_by_mulit_tag");
		
		notis.Add("regist_side_tool_bar_click_by_tag");
		
		return notis;
	}
	
	public override void HandleNotification(PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "showSideToolBar":
			{
				// The body is a menu name; a name the MenuProxy cannot resolve leaves mVO null,
				// and the next lines dereference it.
				string menuName = notification.Body as string;
				MenuProxy mProxy = Facade.RetrieveProxy("MenuProxy") as MenuProxy;
				MenuVO mVO = mProxy.GetMenu(menuName);
				// MoveUp rebuilds every button from mVO.menu, so the tip, icon and tag calls below
				// must follow it or they would act on the old buttons.
				innerView.MoveUp(mVO.menu);
				innerView.SetBuyMore(mVO.hasBuyMore);
				innerView.SetTopBar(mVO.topBar);
				FormatHomeIcon();
				// Until that tutorial stage is done the foil tip gets -1, a nonzero value, so
				// SetTipContent keeps its badge visible; 0 hides it.
				if (!FTEProxy.IsStageComplete((int)ModuleFlowIndex.evolveFoil))
				{
					// These go out as notifications, not direct view calls, so they come back
					// through the "set_side_bar_tip" case of this same method.
					SendNotification("set_side_bar_tip", new SideButtonTipVO("foil", -1));
				}
				else
				{
					SendNotification("set_side_bar_tip", new SideButtonTipVO("foil", 0));
				}
				SendNotification("set_side_bar_tip", new SideButtonTipVO("upgrade", 0));
				SendNotification("set_side_bar_tip", new SideButtonTipVO("shop", 0));
			}
			break;
		case "hideSideToolBar":
			{
				// Defaults for a null or wrongly typed body: animate the bar down, hide the
				// buy-more button and run no callback.
				bool bNow = false;
				bool bHideBuyMore = true;
				UIEventListener.VoidDelegate action = null;
				HideSideBarParam param = notification.Body as HideSideBarParam;
				if (param != null)
				{
					bNow = param.bNow;
					bHideBuyMore = param.bHideBuyMore;
					action = param.cb;
				}
				innerView.MoveDown(bNow, action);
				innerView.SetBuyMore(!bHideBuyMore);
				innerView.SetTopBar(null);
			}
			break;
		case "showSideToolBarByTag":
			{
				String tag = notification.Body as string;
				innerView.ShowMenuByTag(tag,true);
			}
			break;
		case "hideSideToolBarByTag":
			{
				String tag = notification.Body as string;
				innerView.ShowMenuByTag(tag,false);
			}
			break;
		case "hide_side_tool_bar_by_mulit_tag":
			{
				string[] tags = notification.Body as string[];
				// Passing -1 as the position means each tag is hidden wherever it sits, not only
				// at one slot.
				innerView.ShowMenuByTag(tags, false, -1);
			}
			break;
		case "show_side_tool_bar_by_mulit_tag":
			{
				string[] tags = notification.Body as string[];
				innerView.ShowMenuByTag(tags, true, -1);
			}
			break;
		case "userInfoUpdate":
			{
				PlayerInfo info = notification.Body as PlayerInfo;
				innerView.UpdateGems(info.gems,info.worldgems);
			}
			break;
		case "fte_ping_hint_object":
			{
				string name = notification.Body as string;
				GameObject btn = innerView.PingMenuByName(name);
				// Uses Unity's object truth test, so a null result or a destroyed button sends no
				// pong.
				if (btn)
				{
					SendNotification("fte_pong_hint_object", btn);
				}
			}
			break;	
		case "enable_side_bar":
			{
				SideButtonActionVO avo = notification.Body as SideButtonActionVO;
				innerView.EnableMenuByTag(avo.tag,avo.enable);
			}
			break;
		case "update_side_tool_bar_sprite":
			{
				SideButtonDataVO dvo = notification.Body as SideButtonDataVO;
				innerView.UpdateMenu(dvo);
			}
			break;
		case "set_side_bar_gray":
			{
				SideButtonGrayVO dvo = notification.Body as SideButtonGrayVO;
				innerView.SetIconGrayByTag(dvo);
			}
			break;
		case "set_side_bar_tip":
			{
				SideButtonTipVO dvo = notification.Body as SideButtonTipVO;
				innerView.SetTipByTag(dvo);
			}
			break;
		case "set_side_bar_countdown":
			{
				SideButtonCountdownVO vo = notification.Body as SideButtonCountdownVO;
				innerView.SetCountdownByTag(vo);
			}
			break;	
		case "set_side_bar_ring":
			{
				SideButtonCountdownVO vo = notification.Body as SideButtonCountdownVO;
				innerView.SetShowRingEffectByTag(vo);
			}
			break;
		case "hideSideToolBarTip":
			{
				innerView.ShowTip(false);
			}
			break;
		case "regist_side_tool_bar_click_by_tag":
			{
				SideButtonClickHandlerVO clickHandlerVO = notification.Body as SideButtonClickHandlerVO;
				innerView.RegistItemClick(clickHandlerVO);
			}
			break;
		}
	}
	
	
	
	private void FormatHomeIcon()
	{
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		if (info != null)
		{
			// Clan 1 gets the first home sprite; every other clan value, including 0, gets the
			// second.
			string iconSprite = info.clan == 1 ? "common_sprite_home_camelot" : "common_sprite_home_druid";
			innerView.UpdateIconByTag("home",iconSprite);
		}
	}
	
	private void ButtonClickHandler(object target, SimpleEventArgs args)
	{
		ToolBarItemVO vo = args.data as ToolBarItemVO;
		// A button with an empty module name falls back to "module_home".
		string mediatorName = string.IsNullOrEmpty(vo.moduleName) ? "module_home" : vo.moduleName;
		string sfx = "UI/Sidebar/Tap";
		// The enter-battle module plays no tap sound; every other module plays the sidebar tap on
		// channel SAME2.
		if (mediatorName == "menu_option_enter_battle")
		{
			sfx = null;
		}
		if (!string.IsNullOrEmpty(sfx))
		{
			SoundHelper.PlaySFX(sfx, (int)SoundChannel.SAME2);
		}
		
		// A non-empty module parameter selects the parameterised open notification; otherwise only
		// the module name is sent.
		if(!string.IsNullOrEmpty(vo.moduleParam))
		{
			SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO(mediatorName, vo.moduleParam));
		}
		else
		{
			SendNotification("sideBarClick", mediatorName);
		}
	}
	
	
	public ToolBarPanelView innerView
	{
		get
		{
			// Returns null if the view component is not a ToolBarPanelView.
			return ViewComponent as ToolBarPanelView;
		}
	}
}
