/*
 * Shows the player's level, experience, gold, tower token count and endurance in a top bar, and
 * runs an endurance recovery clock off real time. SetEndurance seeds the shared endurance state,
 * Update adds one point per elapsed recovery interval, and UpdateEndurance redraws the label and
 * bar and writes a seconds-until-full figure into the home proxy's load info. Button clicks post
 * confirmation or use-item notifications through ApplicationFacade. A successful endurance item
 * use plays a sound and fires the two update callbacks.
 */
using UnityEngine;
using System;

public class TowerMapTopBar : MonoBehaviour{
	public const int tokenId = 10037;
	public UILabel level;
	public UILabel expNum;
	public UISlider expBar;
    public GameObject expBtn;
	public UILabel goldNum;
    public GameObject goldBtn; 
	public UILabel enduranceNum;
	public UISlider enduranceBar;
    public GameObject enduranceBtn;
	public UILabel enduranceCount;
    public OTA_UITexture enduranceIcon;
	public UILabel tokenNum;
    public GameObject tokenBtn;
    public OTA_UITexture tokenIcon;
    public GameObject enduranceTimeCount;

	/// <summary>
	/// These fields are static, so every instance of the bar shares one endurance value and one
	/// recovery clock.
	/// </summary>
	public static int endurance;
	static int enduranceMax;
	static int enduranceRecoverySpeed;
	/// <summary>
	/// enduranceUpdateTime marks the real-time start of the current recovery interval, and
	/// enduranceTickTime is when the next point arrives; the code keeps tick equal to update time
	/// plus recoverySpeed.
	/// </summary>
	static float enduranceUpdateTime;
	static float enduranceTickTime;

	public System.Action onClickEnduranceHandler = null;
	public System.Action onUpdateEnduranceHandler1 = null;
	public System.Action onUpdateEnduranceHandler2 = null;

    void Awake()
    {
        if (expBtn != null)
        {
            UIEventListener.Get(expBtn).onClick = OnClickExp;
        }
        if (goldBtn != null)
        {
            UIEventListener.Get(goldBtn).onClick = OnClickGold;
        }
        if (enduranceBtn != null)
        {
            UIEventListener.Get(enduranceBtn).onClick = OnClickEndurance;
        }
        if (tokenBtn != null)
        {
            UIEventListener.Get(tokenBtn).onClick = OnClickToken;
        }
    }
	public void SetPlayerInfo(PlayerInfo info){
		level.text = info.level.ToString ();
		expNum.text = PlayerInfoProxy.Instance ().GetExpStringDesc ();
		expBar.sliderValue = PlayerInfoProxy.Instance ().GetExpBarScale ();
		goldNum.text = info.gold.ToString ();
		SetIcon ();
	}

	public void updateAll(){
		SetPlayerInfo (PlayerInfoProxy.Instance().data);

		ItemProxy itemproxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		var token = itemproxy.FindItem(tokenId);
		SetToken(token.itemCount);

		UpdateEndurance();
	}

	void OnEnable(){
	}
	
	public void SetEndurance(int current, int max, int recoverySpeed, int recoveryLeftTime)
	{
		endurance = current;
		enduranceMax = max;
		enduranceRecoverySpeed = recoverySpeed;
		// Backdates the interval start by recoveryLeftTime. With speed 300 and recoveryLeftTime
		// 100, the next point arrives 200 seconds from now.
		enduranceUpdateTime = Time.realtimeSinceStartup - recoveryLeftTime;
		enduranceTickTime = enduranceUpdateTime + enduranceRecoverySpeed;
		UpdateEndurance();
	}
	
	public void SetToken(int token)
	{
		tokenNum.text = token.ToString();
	}

    public void SetIcon()
    {
        // The endurance icon uses item 10038, the same item TryToUseEnduranceItem offers. The
        // token icon is built from tokenId.
        enduranceIcon.SetMiscRes("item_10038", false);
        tokenIcon.SetMiscRes("item_" + tokenId.ToString(), false);
    }
	
	public void OnClickGold(GameObject obj){
		ConfirmationVO confirmVO = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"), string.Empty, 1, null, false);    
        ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_CONFIRMATION, confirmVO);    
    }
	
	public void OnClickExp(GameObject obj){
		ConfirmationVO confirmVO = new ConfirmationVO(DataStr.getString("chrome.exp.confirmation"), string.Empty, 1, null, false);    
        ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_CONFIRMATION, confirmVO);    
    }
	
	public void OnClickEndurance(GameObject obj){
		MoveAndTryToUseEnduranceItem();
	}

	public void MoveAndTryToUseEnduranceItem()
	{
		if (onClickEnduranceHandler != null)
			onClickEnduranceHandler();
		TryToUseEnduranceItem();
	}
	
	public void TryToUseEnduranceItem() {		
		// Below max, it offers item 10038 with a forced confirm. At or above max, it only shows a
		// description message.
		if (endurance < enduranceMax) {
			UseItemConfirmationVO useItemConfirmationVO = new UseItemConfirmationVO(string.Empty, 10038, 1, true, OnUseEnduranceItem, UseItemConfirmationVO.UseItemType.NormalType);
	        useItemConfirmationVO.bForceConfirm = true;
			ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_USE_ITEM, useItemConfirmationVO);
		} else {
			ConfirmationVO confirmVO = new ConfirmationVO(DataStr.getString("bossTower.endurance.desc"), string.Empty, 1, null, false);    
	        ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_CONFIRMATION, confirmVO);
		}
		
		
	}

    public void OnClickToken(GameObject obj)
    {
        ConfirmationVO confirmVO = new ConfirmationVO(DataStr.getString("bossTower.towerToken.desc"), string.Empty, 1, null, false);
        ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_CONFIRMATION, confirmVO);
    }
	
	/// <summary>
	/// Called back by the use-item dialog. It does not change endurance itself; any refresh comes
	/// through the two handlers. A failed use does nothing.
	/// </summary>
	private void OnUseEnduranceItem(bool success) { 
		if (success) 
		{
			SoundHelper.PlaySFX("SFX/BossTower/Refill");
			if(onUpdateEnduranceHandler1 != null) onUpdateEnduranceHandler1();
			if(onUpdateEnduranceHandler2 != null) onUpdateEnduranceHandler2();
		} 
    } 

	/// <summary>
	/// For 3725 the result is "01:02:05". For 125 it is "02:05", and for 45 it is "00:45". Hours
	/// appear only when at least one full hour remains.
	/// </summary>
	public static string ComputeTimeString(int t) {
		int h = t / 3600;
		int m = ((t % 3600) / 60);
		int s = t % 60;
	
		string result = string.Empty;
	
		if(h > 0) {
			result = string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
		} else if(m > 0) {
			result = string.Format("{0:00}:{1:00}", m, s);
		} else {
			result = string.Format("{0:00}:{1:00}", m, s);
		}
		
		return result;
	}
	
	void Reset(){
		enduranceNum.alpha = 1.0f;
	}
	
	private void UpdateEndurance(){
		enduranceNum.text = endurance.ToString() + "/" + enduranceMax.ToString();
		// A zero max shows a full bar instead of dividing by zero.
		enduranceBar.sliderValue = (enduranceMax == 0 ? 1.0f : endurance * 1.0f / enduranceMax);
		
		HomeProxy proxy = ApplicationFacade.Instance.RetrieveProxy(HomeProxy.NAME) as HomeProxy;
		if(proxy != null && proxy.loadInfoVO != null && enduranceMax > 0)
		{
			float diff = 0;
			if(endurance < enduranceMax)
			{
				// Gives the seconds until full: points left after the pending one, times speed,
				// plus time to the next tick. At 7/10 with speed 300 and the tick 120 s away, that
				// is 2*300+120 = 720.
				diff = (enduranceMax - endurance -1) * enduranceRecoverySpeed + (enduranceTickTime - Time.realtimeSinceStartup);
			}
			
			// Stores the time from fixTime until endurance is full, truncated to whole seconds.
			proxy.loadInfoVO.sec2TowerEndurance = (int)(Time.realtimeSinceStartup - proxy.loadInfoVO.fixTime + diff);
		}
	}
	
	public void Update ()
	{
		// While full, the clock stays pinned to now, so a full recovery interval starts once
		// endurance drops.
		if(endurance >= enduranceMax)
		{
			enduranceUpdateTime = Time.realtimeSinceStartup;
			enduranceTickTime = enduranceUpdateTime + enduranceRecoverySpeed;
		}
		
		enduranceTimeCount.SetActive(endurance < enduranceMax);
		
		float time = Time.realtimeSinceStartup - enduranceUpdateTime;
		if(time <= 0)
			return;
		
		float diff = enduranceRecoverySpeed == 0 ? 1 : enduranceRecoverySpeed;
		// i counts whole intervals elapsed. With 650 s elapsed and speed 300, i is 2, the start
		// moves forward 600 s, and 50 s carry toward the next point.
		int i = (int)(time / diff);
		
		if (endurance < enduranceMax)
		{
			if(i > 0)
			{
				enduranceUpdateTime += i * enduranceRecoverySpeed;
				enduranceTickTime = enduranceUpdateTime + enduranceRecoverySpeed;
				
				endurance += i;
				// This clamps the value so that several elapsed intervals cannot push endurance
				// past max.
				endurance = Mathf.Min(endurance, enduranceMax);	

				UpdateEndurance();
			}
			
			// This counts down to the next point, and it is refreshed every frame while endurance
			// is below max.
			enduranceCount.text = ComputeTimeString ((int)(enduranceTickTime - Time.realtimeSinceStartup));
		}
		else
		{
			if (i > 0) {
			    enduranceUpdateTime += i * enduranceRecoverySpeed;
				enduranceTickTime = enduranceUpdateTime + enduranceRecoverySpeed;
			}
		}
	}

	public void ShowConfirmation() {
		string str = DataStr.getString("chrome.stamina.confirmation");
		ConfirmationVO confirmVO = new ConfirmationVO(str, string.Empty, 1, null, false);    
        ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_CONFIRMATION, confirmVO);    
	}

	public void OnClickAP(GameObject obj) {
		if (endurance < enduranceMax) {
			// Offers item 2 with no callback, so nothing here reacts to the result.
			UseItemConfirmationVO useItemConfirmationVO = new UseItemConfirmationVO(string.Empty, 2, 1, true, null, UseItemConfirmationVO.UseItemType.NormalType);
			ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_USE_ITEM, useItemConfirmationVO);
			
		} else {
			ShowConfirmation();			
		}
		SoundHelper.PlaySFX("UI/Button/Tap");
	}
	
	public bool TryDecreaseEndurance(){
		// Only checks the value; the caller must call DecreaseEndurance afterwards to spend the
		// point.
		if(endurance - 1 >= 0){
			return true;
		}else{
			// At zero endurance, it follows the same path as tapping the endurance button: the
			// click handler, then the item offer.
			MoveAndTryToUseEnduranceItem();
		}
		return false;
	}
	
	public void DecreaseEndurance(){
		// There is no lower bound here; the code relies on TryDecreaseEndurance being checked
		// first.
		endurance --;
		UpdateEndurance();
	}
}
