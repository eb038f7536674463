/*
 * Talks to the slot machine service and keeps the latest machine state in mVo. Every request
 * clears and refills the one shared parameter dictionary, so a request's parameters hold only
 * until the next call. inShop and isBuyItem are set before a request and read in OnRereshCallBack,
 * which routes the reply to the shop or the refresh notification and then resets both. The classes
 * after the proxy are the reply shapes for these requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotMachineProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "SlotMachineProxy";

	public Dictionary<string, string> parameter = new Dictionary<string, string>();

	private readonly string key_action = "action";
	private readonly string key_cost = "cost";
	private readonly string key_type = "type";

	private readonly string value_buyGems = "gems";
	private readonly string value_buyJeton = "chips";

	private readonly string getServer = "SlotMachineService.getArticle";
	private readonly string rollStart = "SlotMachineService.getLottery";
	private readonly string buyJeton = "SlotMachineService.buyitem";

	private readonly string url_getServer="api/slotmachine/getArticle.php";
	private readonly string url_rollStart="api/slotmachine/getLottery.php";

	private bool inShop;

	private bool isBuyItem = false;

	private HomeProxy homeProxy = null;	// add for time count down

	private SlotMachineVO mVo;

	/// <summary>
	/// The item id for gem purchases; IsSlotMachineGems also accepts 10130.
	/// </summary>
	public static int gemId = 10158;

	public SlotMachineProxy() : base(NAME)
	{
		
	}

	public SlotMachineVO MVo
	{
		get { return mVo; }
	}
	
	public void GetSlotMachineServer(bool refresh = false)
	{
		parameter.Clear();
		parameter.Add(key_action, getServer);

		// Cleared so that a plain fetch is never reported to the shop as a purchase.
		this.isBuyItem = false;
		if(refresh)
		{
			DServerConnection.instance.Post<SlotMachineVO> (url_getServer,parameter, OnRereshCallBack);
		}else{
			DServerConnection.instance.Post<SlotMachineVO> (url_getServer,parameter, OnGetServerCallBack);
		}
	}

	public void UpdateInfoServer(bool isShop = false)
	{
		parameter.Clear();
		parameter.Add(key_action, getServer);
		this.inShop = isShop;
		DServerConnection.instance.Post<SlotMachineVO> (url_getServer, parameter, OnRereshCallBack);
	}

	public void SendRollStartMessage(int costCount)
	{
		parameter.Clear();
		parameter.Add(key_action, rollStart);
		parameter.Add(key_cost, costCount.ToString());
		// Only the roll request carries ignoreRetry.
		parameter.Add("ignoreRetry", "true");
		DServerConnection.instance.Post<SlotMachineVO> (url_rollStart, parameter, RollEndCallBack);
	}

	public void BuyJeton(int count, bool jeton = true, bool inShop = false)
	{
		parameter.Clear();
		parameter.Add(key_action, buyJeton);
		string type = jeton ? value_buyJeton : value_buyGems;
		// Chips use item 10129 and gems use gemId; count is sent as the cost.
		int itemId = jeton ? 10129 : gemId;
		parameter.Add(key_type, type);
		parameter.Add("itemId", itemId.ToString());
		parameter.Add(key_cost, count.ToString());

		this.inShop = inShop;

		this.isBuyItem = true;
		// The purchase posts to the getArticle URL with the buyitem action, and its reply takes
		// the refresh path.
		DServerConnection.instance.Post<SlotMachineVO> (url_getServer, parameter, OnRereshCallBack);	
	}

	public bool GetTimeCountDown()
	{
		if(homeProxy == null)
		{
			homeProxy = Facade.RetrieveProxy ("HomeProxy") as HomeProxy;
		}
		if(homeProxy != null)
		{
			// Expired once slotMachineCountDown plus fixTime is below the seconds since startup;
			// for example, 100 plus 50 against 160 is expired, which shows a confirmation and
			// returns false. Without HomeProxy the result is also false.
			bool ret = (homeProxy.loadInfoVO.slotMachineCountDown + homeProxy.loadInfoVO.fixTime < Time.realtimeSinceStartup);
			if(ret)
			{
				string content = DataStr.getString("error.10660");
				ConfirmationVO vo = new ConfirmationVO(content, string.Empty, 1, null, false);
				ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			}
			return !ret;
		}

		return false;
		
	}
	
	#region Command

	private void RollEndCallBack(SlotMachineVO vo)
	{
		SendNotification("module_slotmachine_result", vo);
	}

	private void OnGetServerCallBack(SlotMachineVO vo)
	{
		this.mVo=vo;
		SendNotification("module_slotmachine_show", vo);
	}
	private void OnRereshCallBack(SlotMachineVO vo)
	{
		this.mVo=vo;
		if(inShop)
		{
			// isBuyItem goes out as the notification type string, "True" or "False".
			SendNotification("moduel_slotmachine_shop",vo,isBuyItem.ToString());
		}
		else
		{
			SendNotification("module_slotmachine_refresh", vo);
		}
		// Both flags are reset after each refresh reply, so a setting applies to one reply only.
		isBuyItem = false;
		inShop = false;
	}

	#endregion

	public static bool IsSlotMachineGems(int itemId)
    {
        return itemId == gemId || itemId == 10130;
    }

}




public class SlotMachineVO : BaseVO
{
	public int bindJeton;
	public int normalJeton;
	public int minCost;
	public int exchangeToJeton;
	public int maxExchangeToJetonCount;
	public int exchangeToGem;
	public int maxExchangeToGemCount;
	public byte[] history;
	public SloatMachineRewards SlotMachineRewards;
	public SlotMachinConfig SlotMachineConfig;
}

public class SloatMachineRewards
{
	public int rate;
	public int rewardJeton;
	public SlotMachineConfigEntity[] reward;
}

public class SlotMachinConfig
{
	public SlotMachineConfigEntity[] order1;
	public SlotMachineConfigEntity[] order2;
	public SlotMachineConfigEntity[] order3;
}

public class SlotMachineConfigEntity
{
	public string type;

	public SlotMachineConfigEntity()
	{
	}

	public SlotMachineConfigEntity(string type)
	{
		this.type = type;
	}
}
