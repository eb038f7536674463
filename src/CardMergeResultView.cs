/*
 * Shows an enhancement result. Awake creates one card under leftPanel, and SetContent fills that
 * card and the before/after level, HP and attack labels from an EnhanceResultVO. When feature 105
 * is on, a VIP tip is shown and the content below it moves to y 0. Otherwise the tip is hidden and
 * the content sits at y 100.
 */
using System;
using PureMVC.Patterns;

public class CardMergeResultView  : UnityEngine.MonoBehaviour
{
    public UIPanel leftPanel;
	public Card cardPrefab;
	private Card card;
    public event EventHandler<EventArgs> clickHandler;

	public UILabel originLevel;
	public UILabel finalLevel;
	public UILabel maxLevel;
	public UILabel originLife;
	public UILabel finalLife;
    public UILabel originAttack;
    public UILabel finalAttack;
	public UISlider expBar;
	public UITexture bg;
	
	public EnhanceResultVO data;
	
	public UILabel VIPTips;
	public UnityEngine.GameObject VIPInfo;
	

	public UnityEngine.GameObject ContentUnderVIPInfo;
	
	public void Awake(){
		// SetContent uses this card, so Awake must have run first.
		card = UnityEngine.Object.Instantiate(cardPrefab) as Card;
		card.transform.parent = leftPanel.transform;
		card.transform.localPosition = new UnityEngine.Vector3(200, -330, 0);
        card.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
	}
	
	public void SetContent(EnhanceResultVO vo){
		this.data = vo;
		var originData = this.data.oldCard;
		var finalData = this.data.newCard;
        // The card shows the new card's data, while the labels below show both the old and new
        // values.
        card.SetContent(finalData, null, false, false);
		this.originLevel.text = originData.level.ToString();
		this.finalLevel.text = finalData.level.ToString();
		this.originLife.text = originData.HP.ToString();
		this.finalLife.text  = finalData .HP.ToString();
        this.originAttack.text = originData.ATK.ToString();
        this.finalAttack.text = finalData.ATK.ToString();
		// The fill ratio is current exp over the level's EXP as floats. Example: 30 / 120 gives
		// 0.25.
		this.expBar.sliderValue = (float)finalData.exp / (float)finalData.EXP;

		if(ApplicationVO.IsFeatureOn(105))
		{
            VIPInfo.SetActive(true);
            
            PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            PlayerInfo playerInfo = playerInfoProxy.data;

			// The tip is built from the player's VIP level and the EXP the result credits to VIP.
			this.VIPTips.text = MergeProxy.getVipEnhanceTip(playerInfo.VIPLV, true, vo.EXPByVIP);
            UnityEngine.Vector3 pos = this.ContentUnderVIPInfo.transform.localPosition;
			pos.y = 0;
			this.ContentUnderVIPInfo.transform.localPosition = pos;
		}else{
			
            VIPInfo.SetActive(false);
            UnityEngine.Vector3 pos = this.ContentUnderVIPInfo.transform.localPosition;
			pos.y = 100;
			this.ContentUnderVIPInfo.transform.localPosition = pos;
		}
	}

    public void OnHomeClick()
    {
        // Sends the go-home notification through the application facade.
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    private void OnClick()
    {
        // With no subscribers the click does nothing; otherwise subscribers get this view as
        // sender.
        if (this.clickHandler != null)
        {
            this.clickHandler(this, new EventArgs());
        }
    }
}
