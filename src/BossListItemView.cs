/*
 * Shows one boss entry in a boss list: card art and border, name, level, battle count, start time,
 * and a countdown that a DownCounting timer refreshes each beat. A battle click is passed up to
 * the enclosing BossListPanelView along with the bound data.
 */
using UnityEngine;
using Utils = PrideRo.Utils;

public class BossListItemView : MonoBehaviour
{
	public BossItemVO data;

  public UILabel bossLv;
  public UILabel battleCount;
  public UILabel downCount;
  public DownCounting go_timer;

  public UILabel bossName;
  public UILabel startTime;

  public EXT_UITiledSprite border;  
  public UILabel downCountTitle;

  public UIImageButton btn_battle;

  public Card bossAvatar;

  bool displayUndying = false;

	void Awake()
	{
    if( go_timer != null ){
      // Each timer beat rewrites the countdown label from the timer's remaining seconds.
      go_timer.updateHandler += OnBeat;
    }
	}

  public void OnBeat(object sender, SimpleEventArgs args){
    // An undying boss keeps its fixed label, so timer beats are ignored.
    if( displayUndying){
      return;
    }
    Utils.SetLabel( downCount, Utils.FormatDowncountByHour( go_timer.timeSecs ) );
  }

  public void SetContent(BossItemVO vo){
    data = vo;

    border.gameObject.SetActive (false);
    bossAvatar.setSmallCardId (vo.cardImgID, false, false);
    GDSProxy proxy = ApplicationFacade.Instance.RetrieveProxy ("gds_proxy") as GDSProxy;
    GDS_CardVO gds_card = proxy.gds_GetCard (vo.cardId);
    // The border is hidden first and shown again only for border type 1, so a row set up again
    // does not keep an earlier border.
    if (gds_card != null && gds_card.borderType == 1) {
      border.gameObject.SetActive (true);
      border.spriteName = BorderSpriteName.getSpriteByBorderType2 (gds_card.borderType);
    } 

    Utils.SetLabel( bossName, DataStr.getString ("boss.name." + vo.bossId));
    Utils.SetLabel( bossLv, vo.level );
    Utils.SetLabel( battleCount, vo.battles );
    // A downCount of "-1" marks the boss as undying and shows a localized text instead of a time.
    displayUndying = (vo.downCount == "-1");
    Utils.SetLabel( downCount, displayUndying ? DataStr.getString("boss.downcount.undying") : vo.downCount);
    go_timer.timeSecs = vo.downCountInt;
    Utils.SetLabel( startTime, vo.createTime );
    // Dead bosses hide the battle button and the countdown.
    btn_battle.gameObject.SetActive( !vo.isDead);
    downCountTitle.gameObject.SetActive( !vo.isDead);
    downCount.gameObject.SetActive( !vo.isDead);
  }
	
	// Use this for initialization
	void Start ()
	{
    // The click is bound by method name, so OnBattleClick must keep that name.
    Utils.BindButtonClickEvent( btn_battle.gameObject, "OnBattleClick", base.gameObject);
	}
	
	void Update ()
	{
	}
	
	private void OnBattleClick()
	{
		if (data != null)
		{
			// Nothing happens if no data is set or no list panel is found among the ancestors.
			BossListPanelView listPanel = NGUITools.FindInParents<BossListPanelView> (gameObject);
			if (listPanel != null)
			{
				listPanel.FightBoss (data);
			}
		}
	}
}
