using System;
using System.Collections.Generic;
using ChatFilter;
using PrivetorLab.Core;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * The chat bar: shown or hidden by the screens ("show_chat", "show_chat_popup", "close_chat"); keeps the
 * day's chat allowance from the server's chat info ("chat_sign_msg_updated"); a line typed passes the chat
 * filters (the over-allowance confirmation sends it back as "kbchatmediator_send_message") and goes to the chat
 * server (KBChatProxy); the lines that arrive are read by the view's feeds loop and show in the bar.
 */
public class KBChatMediator : Mediator, IActionHandler
{
	public new const string NAME = "KBChatMediator";

	/** while a boss fight's chat pop-up has the world chat off */
	private bool globalDisabled;

	public KBChatMediator(KBChatView view) : base(NAME, view)
	{
		view.actionHandler = this;
		view.feeds.actionHandler = this;
	}

	public KBChatView chatView
	{
		get
		{
			return ViewComponent as KBChatView;
		}
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(ChatConstants.SHOW_CHAT);
		list.Add(ChatConstants.SHOW_CHAT_POPUP);
		list.Add(ChatConstants.CLOSE_CHAT);
		list.Add(ChatConstants.CHAT_SIGN_MSG_UPDATED);
		list.Add("kbchatmediator_send_message");
		list.Add(ChatConstants.CHAT_MESSAGE_RECEIVED);
		list.Add(ChatConstants.ACTION_DISABLE_GLOBAL_CHAT);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case ChatConstants.SHOW_CHAT:
			case ChatConstants.SHOW_CHAT_POPUP:
				globalDisabled = false;
				chatView.gameObject.SetActive((bool)notification.Body);
				break;
			case ChatConstants.CLOSE_CHAT:
				globalDisabled = false;
				chatView.gameObject.SetActive(false);
				break;
			case ChatConstants.ACTION_DISABLE_GLOBAL_CHAT:
				globalDisabled = true;
				KBChatProxy guildChat = Facade.RetrieveProxy(KBChatProxy.NAME) as KBChatProxy;
				if (guildChat != null)
				{
					guildChat.joinGuildRoom();
				}
				break;
			case ChatConstants.CHAT_MESSAGE_RECEIVED:
				ChatMessageVO received = notification.Body as ChatMessageVO;
				if (!(globalDisabled && received.isGlobalMessage))
				{
					chatView.chatBar.PushMessage(received);
				}
				break;
			case ChatConstants.CHAT_SIGN_MSG_UPDATED:
				ChatInfoVO chatInfo = ApplicationVO.chatInfo;
				LevelFilterHelper.Instance.ResetChatTimes(chatInfo.used);
				LevelFilterHelper.Instance.SetResetTime(chatInfo.countDown);
				break;
			case "kbchatmediator_send_message":
				PostMessage(notification.Body as string);
				break;
		}
	}

	public void handleAction(string action, object data = null, object sender = null)
	{
		switch (action)
		{
			case ChatConstants.ACTION_SEND_MESSAGE:
				string text = data as string;
				if (!string.IsNullOrEmpty(text) && ChatFilterManager.Instance.ChatFilter(ref text))
				{
					PostMessage(text);
				}
				break;
			case ChatConstants.ACTION_READ_MSG:
				KBChatProxy chatProxy = Facade.RetrieveProxy(KBChatProxy.NAME) as KBChatProxy;
				if (chatProxy != null)
				{
					chatProxy.readMessages();
				}
				break;
		}
	}

	/** the line counts against the day's allowance and goes to the chat server (the guild's room while the world chat is off), whose room sends it back; unconnected, it shows in the bar as the player's own */
	private void PostMessage(string text)
	{
		LevelFilterHelper.Instance.PlayerChatTimes = Math.Max(0, LevelFilterHelper.Instance.PlayerChatTimes - 1);
		chatView.input.text = string.Empty;
		KBChatProxy chatProxy = Facade.RetrieveProxy(KBChatProxy.NAME) as KBChatProxy;
		if (chatProxy != null && chatProxy.connected)
		{
			chatProxy.sendMessage(text, globalDisabled);
			return;
		}
		ChatMessageVO message = new ChatMessageVO();
		message.body = text;
		message.ext = PlayerInfoProxy.GetPlayerInfo();
		message.uid = message.ext.uid;
		message.ts = PrideRo.Utils.getUnixTime_UTC_NOW();
		message.fixData();
		chatView.chatBar.PushMessage(message);
	}
}
