/*
 * Opens a module with an extra string parameter, taking an OpenModuleWithParameterVO as the
 * notification body. The VO's moduleKey selects a case. Most cases first set static or proxy
 * fields from the parameter and then ask a proxy to fetch data, and the rest re-send a
 * notification. Keys with no case are forwarded as notification_toolBarClick carrying the whole
 * VO.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class OpenModuldWithParameterCommand : SimpleCommand
{
    public OpenModuldWithParameterCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        // The body must be this VO. Otherwise data is null and reading moduleKey throws
        // NullReferenceException.
        var data = notification.Body as OpenModuleWithParameterVO;

        switch (data.moduleKey)
        {
            case NameHelper.module_gacha:
                var gachaProxy = Facade.RetrieveProxy(NameHelper.proxyGacha) as GachaProxy;
                // The flag is set before GetGacha is called, so that fetch already sees it.
                gachaProxy.resetPosition = true;
                gachaProxy.GetGacha(data.parameter);
                break;
            case NameHelper.focus_city_on_map:
                Facade.SendNotification(NameHelper.notification_focus_city_on_castle_map, data);
                break;
			case NameHelper.module_buy_gems:
				var  m_PaymentProxy = Facade.RetrieveProxy(NameHelper.Proxy_Payment) as PaymentProxy;
				// focusId is static and is set before Payouts runs.
				PaymentProxy.focusId = data.parameter;
				m_PaymentProxy.Payouts();
				break;
            case NameHelper.NotifyOpenMiniGame:
                var miniGameProxy = ApplicationFacade.Instance.RetrieveProxy(NameHelper.ProxyMiniGame) as MiniGameProxy;
                var packetId = data.parameter;
                var prefix = "MiniGame_";
                // Replace removes every occurrence of the prefix. For example, "MiniGame_12"
                // becomes "12", and int.Parse then gives 12; a non-numeric remainder makes
                // int.Parse throw FormatException.
                var replaceResult = packetId.Replace(prefix, string.Empty);
                MiniGameProxy.miniGameID = int.Parse(replaceResult);
                miniGameProxy.GetMiniGame();
                break;
            case NameHelper.module_pvp:
                // The arena id is parsed only when the arena is unlocked; for example, "Arena_7"
                // gives 7. The toolbar notification below is sent in both cases, with the
                // moduleKey string rather than the VO.
                if (!PlayerInfoProxy.Instance().data.arenaLocked)
                {
                    var rawString = data.parameter;
                    var preString = "Arena_";
                    var resultString = rawString.Replace(preString, string.Empty);
                    PVPProxy.eventBigArenaId = int.Parse(resultString);
                }
                ApplicationFacade.Instance.SendNotification(NameHelper.notification_toolBarClick, data.moduleKey);
                break;
            case NameHelper.module_event_center:
                var eventCenterProxy = Facade.RetrieveProxy(NameHelper.proxyEventCenter) as EventCenterProxy;
                // The raw parameter string is stored as the focus position before the event center
                // is fetched.
                EventCenterProxy.focusPosId =data.parameter;
                eventCenterProxy.GetEventCenter();
                break;
            case NameHelper.module_inbox:  //通过邮箱文本中的链接访问同一界面
                // Opens the inbox by sending its notification with a fixed argument; the parameter
                // is not used.
                ApplicationFacade.Instance.SendNotification(NameHelper.notification_Module_inbox, 5);
                break;
            case NameHelper.module_shop:
            case NameHelper.module_shop2:
                var shopParams = data.parameter;
                // Only a parameter with exactly three parts is read. For example, "shop_2_105"
                // gives openIdx 2 and focusId 105. Any other part count keeps 0 and -1, and a
                // failed TryParse sets its value to 0.
                var split = shopParams.Split('_');
                var openIdx = 0;
                var focusId = -1;
                if (split.Length == 3)
                {
                    int.TryParse(split[1], out openIdx);
                    int.TryParse(split[2], out focusId);
                }
                // Both static view fields are set before GetShopList triggers the shop display.
                ShopView.focusId = focusId;
                ShopView.openIdx = openIdx;
                var itemProxy = Facade.RetrieveProxy(NameHelper.proxyItem) as ItemProxy;
                itemProxy.GetShopList();
                break;
            case NameHelper.msg_sysmsg_get:
                var gameMessageProxy =
                    ApplicationFacade.Instance.RetrieveProxy(NameHelper.proxyGameMessage) as GameMessageProxy;
                gameMessageProxy.getSystemMessage();
                break;
            case NameHelper.module_zodiac_switch:
                // Re-sends the same notification name with the raw parameter as its body.
                SendNotification(NameHelper.module_zodiac_switch, data.parameter);
                break;

           	 case NameHelper.getBossList:
                    // Same re-send pattern for the boss list.
                    SendNotification(NameHelper.getBossList, data.parameter);
                    break;

            default:
                // Unlike the pvp case, the default case passes the whole VO as the body, not just
                // moduleKey.
                ApplicationFacade.Instance.SendNotification(NameHelper.notification_toolBarClick, data);
                break;
        }
    }
}
