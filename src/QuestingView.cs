/*
 * Drives the quest screen: it shows the quest name, progress, reward cards, the player's level,
 * experience and gold, and animates each reward as it flies into its HUD counter. The SetContent
 * overloads and SetItem store pending rewards and city-event score state. PlayItemAnim then shows
 * one reward category per call and zeroes it. BeginItemDropTween and the End*FlyAnim callbacks
 * tween it to a tagged target and call PlayItemAnim again through EndItemDropTween, until nothing
 * is left and "EndItemAnim" is raised. Map fades, background shake, boss and stage-complete
 * banners and NPC dialogs report their ends to the owner through the onViewEvent string callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestingView : MonoBehaviour
{
    public UILabel questName;
    public UILabel progress;
    public Card[] cards;
    public UISlider questProgress;

    public UILabel level;
    public UISlider expBar;
    public UILabel expNum;
    public UILabel goldNum;

    public UILabel itemCount1;
    public UISprite itemIcon1;
    public UILabel itemCount2;
    public UISprite itemIcon2;

    public OTA_UITexture itemOTATex1;
    public EXT_UITexture itemTex1;
    public EXT_UITexture itemTex2;

    public GameObject itemShowRoot1;
    public GameObject itemShowRoot2;

    public GameObject vipItemShowRoot;

    public UILabel vipBonusExpLabel;
    public UISprite vipSprite;

    public Animation itemAnim1;
    public Animation itemAnim2;

    /// <summary>
    /// Pending reward amounts set by SetContent(QuestMoveVO) and SetItem. Each is overwritten, not
    /// added to. PlayItemAnim shows a category only while its value is positive and then sets it to
    /// 0, which is how the queue advances.
    /// </summary>
    private int expShow = 0;
    private int goldShow = 0;
    private int fpShow = 0;
    private int apShow = 0;
    private int napShow = 0;
    private int bpShow = 0;
    private int nbpShow = 0;

    /// <summary>
    /// bonusExpShow is added to expShow in the experience label; vipBonusExp, together with active
    /// VIP state, switches that label to a highlight colour.
    /// </summary>
    private int bonusExpShow = 0;
    private bool vipBonusExp = false;

    /// <summary>
    /// itemShow keeps the caller's dictionary instance, not a copy, so the one-key-per-call
    /// removals in PlayItemAnim also empty the caller's dictionary. additionalItemDropInfo maps an
    /// item id to the part of that item's count shown separately.
    /// </summary>
    private Dictionary<string, int> itemShow = null;
    private Dictionary<int, int> additionalItemDropInfo = null;

    /// <summary>
    /// Reward category being animated, set by PlayItemAnim and read by BeginItemDropTween and
    /// EndAPBPFlyAnim: -1 none, 1 exp and gold, 2 apShow or napShow, 3 bpShow or nbpShow, 4 fpShow,
    /// 5 a dropped item, 6 a dropped item whose id equals CityEventCurrencyItemID in a city event.
    /// </summary>
    private int currItemAnimType = -1;

    public NpcDialogView dialogPrefab;
    NpcDialogView dialog;
    public GameObject dialogRoot;

    public Animation aniBg;

    /// <summary>
    /// Shake loop state read by OnAniBgEnd: bShaking allows another repeat, and nShakeCount counts
    /// the finished plays toward the cap of 10.
    /// </summary>
    bool bShaking = true;
    int nShakeCount = 0;

    public TweenScale stageCompleteAnim;
    public EXT_UITexture stageCompleteTex;

    public Animation aniBossAppear;
    public UILabel bossAppearText;

    public UITexture backGround;
    public UITexture backGroundMove;

    public OTA_UITexture backGround_ota;
    public OTA_UITexture backGroundMove_ota;

    public GameObject mapScale;
    /// <summary>
    /// Set by WillExitQuest and cleared by SetContent(QuestEnterVO); OnDisable unloads the
    /// background textures only while it is true.
    /// </summary>
    bool bWillExitQuest = false;

    /// <summary>
    /// Stays -1 outside city events; SetContent(QuestEnterVO) sets it to the event's scoreId so
    /// PlayItemAnim can spot the score item and UpdateCityEventStatistic can pass it to the reward
    /// popup.
    /// </summary>
    private int CityEventCurrencyItemID = -1;

    // Use this for initialization
    private void Awake()
    {
        // Builds the dialog once, parented under dialogRoot at its origin; ShowNpcDialog later
        // only fills and shows it. Its eventHandler routes the close back to NpcDialogClick.
        dialog = Instantiate(dialogPrefab) as NpcDialogView;
        dialog.transform.parent = dialogRoot.transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.eventHandler = NpcDialogClick;

        // Both click targets are optional inspector references; each handler is attached only when
        // its object is assigned.
        if (clicked1 != null)
        {
            UIEventListener.Get(clicked1).onClick = OnClick1;
        }
        if (clicked2 != null)
        {
            UIEventListener.Get(clicked2).onClick = OnClick2;
        }
    }

    private void OnDisable()
    {
        // Hides the boss banner so that it does not remain on screen if the view is disabled
        // during EndBossAppear's two-second wait.
        aniBossAppear.gameObject.SetActive(false);

        // Stops the EndBossAppear and OnEndWalkingAnim coroutines. If the view is disabled
        // mid-wait, ShowUI and the "EndBossAppear" or "StopWalk" events never run.
        StopAllCoroutines();

        // Textures are kept across a plain disable and unloaded only when the quest is being left.
        if (bWillExitQuest)
        {
            ReleaseBackgroundTexture();
        }
    }

    public void WillExitQuest()
    {
        bWillExitQuest = true;
    }

    void ReleaseBackgroundTexture()
    {
        TextureHelper.UnloadTexture(backGround);
        TextureHelper.UnloadTexture(backGroundMove);

        // Clearing both names means the next FadeInMap starts from an empty map state.
        mapRes = string.Empty;
        lastMapRes = string.Empty;
    }

	/// <summary>
	/// Cards show only when maxCard is above 1. For example, with maxCard 3, five cards and cardIDs
	/// {"12","7"}: cards 0 and 1 get ids 12 and 7, card 2 gets 0, and cards 3 and 4 are hidden.
	/// With maxCard 1 all are hidden.
	/// </summary>
	public void SetQuestCard( int maxCard, string[] cardIDs ) {
		for( int i = 0 ; i < cards.Length ; ++i ) { 
			if (i < maxCard && maxCard > 1 ) { 
                cards[i].gameObject.SetActive( true) ;
                if (cardIDs != null && i < cardIDs.Length)
                {
					// int.Parse throws FormatException on a non-numeric id, which stops the rest
					// of the loop.
					cards[i].setSmallCardId(int.Parse(cardIDs[i]), true);
                }
                else
                {
					cards[i].setSmallCardId(0);
                }
			}else {
                cards[i].gameObject.SetActive(false);
			}
		}
	}
	
    public void SetContent(QuestEnterVO vo)
    {
        // Resets per-quest state on every entry, so a WillExitQuest call from an earlier quest
        // does not carry over.
        bWillExitQuest = false;
        CityEventCurrencyItemID = -1;

        if (vo.success)
        {
			dialogRoot.SetActive( false  ) ;

			// A non-default logic code means the city event has ended or is hidden. The timeout
			// alert is shown and the method returns before any quest state or label is updated.
			if (vo.logicCode != default(ELogicCode))
			{
				switch (vo.logicCode)
				{
					case ELogicCode.CITY_EVENT_END_ERROR:
						CityEventCityDetailsView.ShowTimeOutAlert(false, false);
						break;
					case ELogicCode.CITY_EVENT_HIDE_ERROR:
						CityEventCityDetailsView.ShowTimeOutAlert(true, false);
						break;
				}
				return;
			}

			// Stored for later SetContent(QuestMoveVO), PlayItemAnim and ShowUI calls, which
			// branch on it.
			CurrentQuestType = vo.questType;

			// Hidden first so that only the city-event branch below shows it again.
			if (CityEventDetailsView != null)
			{
				CityEventDetailsView.gameObject.SetActive(false);
			}

			if (CurrentQuestType == QuestType.cityEvent)
			{
				questName.text = vo.extraCityEventData.name;
				// Seeds the current reward grade that UpdateCityEventStatistic compares the
				// player's score against; with no next reward the grade reward is null.
				CrtGradeScore = vo.extraCityEventData.nextRewardScore;
				if (vo.extraCityEventData.nextReward != null && vo.extraCityEventData.nextReward.Length > 0)
				{
					CrtGradeRewardVO = vo.extraCityEventData.nextReward[0];
				}
				else
				{
					CrtGradeRewardVO = null;
				}

				// A score or rank of -1 keeps the previously stored value.
				if (vo.extraCityEventData.score != -1)
				{
					CrtScoreOfPlayer = vo.extraCityEventData.score;
				}

				if (vo.extraCityEventData.rank != -1)
				{
					CrtRankOfPlayer = vo.extraCityEventData.rank;
				}

				if (CityEventDetailsView != null)
				{
					CityEventDetailsView.gameObject.SetActive(true);

					QuestRewardNewVO nextReward = null;
					if (vo.extraCityEventData.nextReward != null && vo.extraCityEventData.nextReward.Length > 0)
					{
						nextReward = vo.extraCityEventData.nextReward[0];
					}

					CityEventCurrencyItemID = vo.extraCityEventData.scoreId;
					CityEventDetailsView.SetContent(vo.extraCityEventData.scoreId, vo.extraCityEventData.score, vo.extraCityEventData.rank, vo.extraCityEventData.nextRewardScore, nextReward, false);
				}
			}
			else if (CurrentQuestType == QuestType.worldBoss)
			{
				// World-boss quests also take their name from extraCityEventData, while other
				// quests look it up by id.
				questName.text = vo.extraCityEventData.name;
			}
			else
			{
				questName.text = DataStr.getString("quest.map.name." + vo.id);
			}
			
			// A negative progress hides the bar. For example, progress 45 shows "45%" and sets the
			// slider to 0.45.
			if(vo.progress >= 0)
			{
				questProgress.gameObject.SetActive(true);
				progress.text = vo.progress.ToString() + "%";
				questProgress.sliderValue = vo.progress / 100.0f;
			}
			else
			{
				questProgress.gameObject.SetActive(false);
			}
			
			// 卡牌相关
			SetQuestCard( vo.totalReward, vo.card ) ;
			// 清除地图动画
			StopAniBgShake() ;
			
			HideItemAnim() ;
			
			// Called last, so the level, experience and gold labels reflect the player data at
			// entry time.
			RefreshPlayerInfo() ;
        }
    }

    public GameObject clicked1 = null;
    public GameObject clicked2 = null;

    QuestType CurrentQuestType;

    /// <summary>
    /// Crt* describe the reward grade being worked toward. Next* hold the following grade received
    /// in a move, and UpdateCityEventStatistic promotes it once the current grade is reached.
    /// </summary>
    int CrtGradeScore;
    QuestRewardNewVO CrtGradeRewardVO;
    int CrtScoreOfPlayer;
    int CrtRankOfPlayer;
    int NextGradeRewardScore;
    QuestRewardNewVO NextGradeRewardVO;
    
    /// <summary>
    /// True only after a move reported a next-reward score different from CrtGradeScore; it is
    /// consumed by UpdateCityEventStatistic.
    /// </summary>
    bool bCityEventNewRewardGrade = false;

    /// <summary>
    /// Pushes the stored score, rank and grade to the details view. It returns true only when a
    /// pending new grade exists and the score has reached the current grade. Example: CrtGradeScore
    /// 500, a move reports next score 1000, and the score becomes 520. The 500 reward is shown,
    /// 1000 becomes current, and the flag clears.
    /// </summary>
    public bool UpdateCityEventStatistic()
    {
        if (CityEventDetailsView == null)
        {
            return false;
        }

        CityEventDetailsView.SetContent(CrtScoreOfPlayer, CrtRankOfPlayer, CrtGradeScore, CrtGradeRewardVO, false);

        if (bCityEventNewRewardGrade && CrtScoreOfPlayer >= CrtGradeScore)
        {
            MainContainer.ShowCityEventScoreReward(CrtGradeRewardVO, CrtGradeScore, CityEventCurrencyItemID, CityEventDetailsView.gameObject.transform, null);

            // The promotion happens after the popup call, so the popup receives the grade just
            // reached rather than the next one.
            CrtGradeRewardVO = NextGradeRewardVO;
            CrtGradeScore = NextGradeRewardScore;

            bCityEventNewRewardGrade = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Discards the return value of UpdateCityEventStatistic.
    /// </summary>
    public void UpdateCityEventNewGrade()
    {
        UpdateCityEventStatistic();
    }

    /// <summary>
    /// Records a step's results: city-event score, rank and a possible next grade, plus the
    /// experience, gold and bonus to animate. The flag is cleared first so a failed move leaves no
    /// pending grade.
    /// </summary>
    public void SetContent( QuestMoveVO vo ) {
        bCityEventNewRewardGrade = false;

        if (vo.success)
        {
            // Short-circuit order matters: nextReward[0] is read below only when the array exists
            // and is non-empty.
            bCityEventNewRewardGrade = vo.extraCityEventMove != null
                && vo.extraCityEventMove.nextReward != null
                && vo.extraCityEventMove.nextReward.Length > 0
                && CrtGradeScore != vo.extraCityEventMove.nextRewardScore;

            if (vo.extraCityEventMove != null)
            {
                if (vo.extraCityEventMove.score != -1)
                {
                    CrtScoreOfPlayer = vo.extraCityEventMove.score;
                }

                if (vo.extraCityEventMove.rank != -1)
                {
                    CrtRankOfPlayer = vo.extraCityEventMove.rank;
                }

                if (bCityEventNewRewardGrade)
                {
                    NextGradeRewardVO = vo.extraCityEventMove.nextReward[0];
                    NextGradeRewardScore = vo.extraCityEventMove.nextRewardScore;
                }
            }

            // City-event and world-boss names set at entry are kept; other quests refresh the name
            // from the move's id.
            if (CurrentQuestType != QuestType.cityEvent && CurrentQuestType != QuestType.worldBoss)
            {
                questName.text = DataStr.getString("quest.map.name." + vo.id);
            }
            // Queued for PlayItemAnim, which shows exp and gold first.
            expShow = vo.exp;
            goldShow = vo.gold;
            bonusExpShow = vo.bonusExp;
            vipBonusExp = vo.vipBonusExp;
            StopAniBgShake();
            HideItemAnim();
        }
    }
	
    /// <summary>
    /// Updates only the progress label and slider. Unlike SetContent(QuestEnterVO), a negative
    /// value leaves them as they are instead of hiding the bar.
    /// </summary>
    public void SetDelayInfo(QuestMoveVO vo)
    {
        if(vo.progress >= 0)
        {
            progress.text = vo.progress.ToString() + "%";
            questProgress.sliderValue = vo.progress / 100.0f;
        }
    }

    public void SetItem(string itemName, int count, Dictionary<string,int> dropItem = null, Dictionary<int,int> additionalItemInfo = null)
    {

        // Names are matched case-insensitively, and unknown names are ignored. "dropitem" replaces
        // both dictionaries, even with null, while the other names overwrite one counter.
        switch (itemName.ToLower())
        {
            case "ap":
                apShow = count;
                break;
            case "nap":
                napShow = count;
                break;
            case "bp":
                bpShow = count;
                break;
            case "nbp":
                nbpShow = count;
                break;
            case "friendpoint":
                fpShow = count;
                break;
            case "dropitem":
                itemShow = dropItem;
                additionalItemDropInfo = additionalItemInfo;
                break;
        }
    }

    /// <summary>
    /// mapRes is the map currently requested by FadeInMap; both are cleared by
    /// ReleaseBackgroundTexture.
    /// </summary>
    string mapRes = string.Empty ;
	string lastMapRes = string.Empty ;
	
    // 在新地图背面的图片中FadeIn
    public void FadeInMap(string mapName)
    {
        mapRes = mapName ;
		// The same resource version is used for both background layers.
		int ver = GDSProxy.Instance.GetOTAResVersion(mapRes, "2") ;

        backGround_ota.SetQuestRes(mapRes,ver );
        backGroundMove_ota.SetQuestRes( mapRes, ver) ;

        // Zooms mapScale from 1.2 down to 1 while backGroundMove fades in from transparent, both
        // over one second. FadeInEnd is called by method name on this object, so renaming it
        // breaks the callback.
        TweenScale tweenScale = TweenScale.Begin(mapScale, 1, Vector3.one);
        tweenScale.from = new Vector3(1.2f, 1.2f, 1.0f);
        tweenScale.eventReceiver = this.gameObject;
        tweenScale.callWhenFinished = "FadeInEnd";
        TweenColor tween = TweenColor.Begin(backGroundMove.gameObject, 1, Color.white);
        tween.from = new Color(1, 1, 1, 0);
        // The static background stays hidden until FadeInEnd, so only the fading layer is visible
        // during the tween.
        backGround.gameObject.SetActive(false);

        MainContainer.SetCameraBackGround(Color.black);
    }

    // 在当前地图正面的图片FadeOut
    public void FadeOutMap()
    {
        // Mirror of FadeInMap: it zooms out to 1.2 and fades backGroundMove to transparent, then
        // FadeOutEnd is called by name.
        TweenScale tweenScale = TweenScale.Begin(mapScale, 1, new Vector3(1.2f, 1.2f, 1.0f));
        tweenScale.from = Vector3.one;
        tweenScale.eventReceiver = this.gameObject;
        tweenScale.callWhenFinished = "FadeOutEnd";
        TweenColor tween = TweenColor.Begin(backGroundMove.gameObject, 1, new Color(1, 1, 1, 0));
        tween.from = Color.white;
        backGround.gameObject.SetActive(false);

        MainContainer.SetCameraBackGround(Color.black);
    }

    /// <summary>
    /// Shows the static background again once the fade-in tween is done.
    /// </summary>
    public void FadeInEnd()
    {
        backGround.gameObject.SetActive(true);

        MainContainer.SetCameraBackGround(Color.black);
    }

    void FadeOutEnd()
    {
        // onViewEvent is invoked without a null check here and in the other event paths, so the
        // owner must assign it before these run.
        onViewEvent("OnFadeOutEnd");
    }

    /// <summary>
    /// Reads level and gold from the player info and the experience text and bar from the proxy.
    /// RefreshExp and RefreshGold each update half of this set.
    /// </summary>
    public void RefreshPlayerInfo()
    {
        var playerInfo = PlayerInfoProxy.GetPlayerInfo();

        level.text = playerInfo.level.ToString();
        expNum.text = PlayerInfoProxy.Instance().GetExpStringDesc(null);
        expBar.sliderValue = PlayerInfoProxy.Instance().GetExpBarScale(null);
		
        goldNum.text = playerInfo.gold.ToString();
    }

    public void RefreshExp()
    {
        var playerInfo = PlayerInfoProxy.GetPlayerInfo();

        level.text = playerInfo.level.ToString();
        expNum.text = PlayerInfoProxy.Instance().GetExpStringDesc(null);
        expBar.sliderValue = PlayerInfoProxy.Instance().GetExpBarScale(null);
    }

    public void RefreshGold()
    {
        // 设置金钱
        var playerInfo = PlayerInfoProxy.GetPlayerInfo();

        goldNum.text = playerInfo.gold.ToString();
    }

    private void PlayDropAnim(ref int showNumber, string soundName, int animType, bool isSprite, string iconName)
    {
        itemAnim1.gameObject.SetActive(true);
        itemAnim1.Rewind();
        itemAnim1.Play();
        SoundHelper.PlaySFX(soundName);

        currItemAnimType = animType;
        itemCount1.text = "+" + showNumber.ToString();
        if (isSprite)
        {
            itemIcon1.spriteName = iconName;
            itemIcon1.MakePixelPerfect();
        }

        showNumber = 0;
    }

    /// <summary>
    /// Shows the next queued reward and returns, in the fixed order exp and gold, ap, nap, bp, nbp,
    /// fp, then dropped items one key per call. Each branch zeroes or removes what it showed. The
    /// chain through BeginItemDropTween, the fly callbacks and EndItemDropTween calls this again
    /// until every branch is skipped.
    /// </summary>
    public void PlayItemAnim()
    {
        currItemAnimType = -1;
        itemAnim1.gameObject.SetActive(false);
        itemAnim2.gameObject.SetActive(false);

        // Fly tweens move these roots to HUD targets, so they are returned to their origin before
        // the next reward is shown.
        itemShowRoot1.gameObject.transform.localPosition = Vector3.zero;
        itemShowRoot2.gameObject.transform.localPosition = Vector3.zero;

        itemIcon1.gameObject.SetActive(true);
        itemIcon1.alpha = 1f;
        itemIcon2.alpha = 1f;

        itemTex1.gameObject.SetActive(false);
        itemOTATex1.gameObject.SetActive(false);

        vipItemShowRoot.SetActive(false);

        // Offsets are zeroed so single-reward branches are centred; the exp/gold and extra-drop
        // branches set their own offsets afterwards.
        ScreenAdapter icon_adp = itemAnim1.gameObject.GetComponent<ScreenAdapter>();
        icon_adp.adp_offset.x = 0f;
        icon_adp.adp_offset.y = 0f;
        icon_adp.ReAdjust();

        ScreenAdapter goldAdp = itemAnim2.gameObject.GetComponent<ScreenAdapter>();
        goldAdp.adp_offset.x = 0;
        goldAdp.adp_offset.y = 0;
        goldAdp.ReAdjust();

        // 先播放exp和gold
        if (expShow > 0 || goldShow > 0)
        {
            currItemAnimType = 1;
            itemAnim1.gameObject.SetActive(true);
            itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Experience");
            string color = string.Empty;
            PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
            // The highlight colour tag is used only when the move granted VIP bonus experience and
            // the player has a VIP level with time remaining.
            if (vipBonusExp && playerInfo.VIPLV > 0 && playerInfo.VIPLeftSecs > 0) {
                color = "[f9f900]" ;
            }else {
                color = "" ;
            }
            // The bonus is added to the displayed amount. For example, expShow 100 and
            // bonusExpShow 20 show "+120".
            itemCount1.text = color +"+" + (expShow + bonusExpShow).ToString();
            itemIcon1.spriteName = "common_icon_exp";
            itemIcon1.MakePixelPerfect();

            itemAnim2.gameObject.SetActive(true);
            itemAnim2.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Gold");
            itemCount2.text = "[FFFFFF]+" + goldShow.ToString();
            itemIcon2.spriteName = "common_icon_gold_b";
            itemIcon2.gameObject.SetActive(true);
            itemIcon2.MakePixelPerfect();

            // Exp and gold play at the same time, so their icons are pushed 150 units to each
            // side.
            icon_adp.adp_offset.x = -150;
            icon_adp.ReAdjust();

            goldAdp.adp_offset.x = 150;
            goldAdp.adp_offset.y = 0;
            goldAdp.ReAdjust();
            // Both are cleared together, so gold is never shown on its own even when expShow is 0.
            expShow = 0;
            goldShow = 0;
            return;
        }

        // ap
        if (apShow > 0)
        {
            // 播放ap
            itemAnim1.gameObject.SetActive(true);
            itemAnim1.Rewind();
            itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Stamina");

            currItemAnimType = 2;
            itemCount1.text = "+" + apShow.ToString();
            itemIcon1.spriteName = "chrome_ap_icon_b";
            itemIcon1.MakePixelPerfect();

            apShow = 0;
            return;
        }

        if (napShow > 0)
        {
            // 播放ap
            itemAnim1.gameObject.SetActive(true);
            itemAnim1.Rewind();
            itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Stamina");

            currItemAnimType = 2;
            itemCount1.text = "+" + napShow.ToString();
            itemIcon1.gameObject.SetActive(false);
            itemTex1.gameObject.SetActive(true);
			// This branch uses a texture looked up by a fixed item id instead of a sprite, so
			// itemIcon1 is hidden and itemTex1 is shown; the bp variant below does the same.
			itemTex1.setTexturePath(TextureManager.Instance.GetItemPath(34.ToString()));
            itemTex1.alpha = 1f;

            napShow = 0;
            return;
        }

        // bp
        if (bpShow > 0)
        {
            itemAnim1.gameObject.SetActive(true);
            itemAnim1.Rewind();
            itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Mana");

            currItemAnimType = 3;
            itemCount1.text = "+" + bpShow.ToString();
            itemIcon1.spriteName = "chrome_bp_icon_b";
            itemIcon1.MakePixelPerfect();

            bpShow = 0;
            return;
        }

        if (nbpShow > 0)
        {
            itemAnim1.gameObject.SetActive(true);
            itemAnim1.Rewind();
            itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Mana");

            currItemAnimType = 3;
            itemCount1.text = "+" + nbpShow.ToString();
            itemIcon1.gameObject.SetActive(false);
            itemTex1.gameObject.SetActive(true);
			itemTex1.setTexturePath(TextureManager.Instance.GetItemPath(33.ToString()));
            itemTex1.alpha = 1f;

            nbpShow = 0;
            return;
        }

        // fp
        if (fpShow > 0)
        {
            itemAnim1.gameObject.SetActive(true);
            itemAnim1.Rewind();
            itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Charms");

            currItemAnimType = 4;
            itemCount1.text = "+" + fpShow.ToString();
            itemIcon1.spriteName = "common_icon_fp_b";
            itemIcon1.MakePixelPerfect();

            fpShow = 0;
            return;
        }

        // 道具
        if (itemShow != null && itemShow.Count > 0)
        {
            string key = string.Empty;

            // Takes whichever key the dictionary enumerates first; only that one is shown this
            // call.
            foreach (var data in itemShow)
            {
                key = data.Key;
                break;
            }
            itemAnim1.gameObject.SetActive(true);
            itemAnim1.Play();

            // Keys must be numeric strings, since both Convert.ToInt32 and int.Parse throw on
            // anything else.
            PlayItemSound(System.Convert.ToInt32(key));
            // 文字描述
            itemCount1.text = "+" + itemShow[(key)].ToString();

            // 去掉默认值
            itemIcon1.gameObject.SetActive(false);

            int itemID = int.Parse(key);
            currItemAnimType = 5;
            // Marking the score item as type 6 makes BeginItemDropTween fly it to the city-event
            // score target instead of just spinning it.
            if ( CurrentQuestType == QuestType.cityEvent && itemID == CityEventCurrencyItemID ) {
                currItemAnimType = 6;
            }

            // Some item images are loaded through OTA_UITexture by a configured path, and the rest
            // through EXT_UITexture by item path.
            if (ResourcePathConfig.IsOTAItem(itemID) )
            {
                string resName = string.Empty;
                string bundleName = string.Empty;
                string path = string.Empty;
                ResourcePathConfig.ItemPathConfig(1, itemID, ref resName, ref bundleName, ref path);
                itemOTATex1.gameObject.SetActive(true);
                itemOTATex1.SetMiscRes(path);
            }
            else
            {
				itemTex1.setTexturePath(TextureManager.Instance.GetItemPath(key));
                itemTex1.gameObject.SetActive(true);
            }

            // When part of this item's count is listed as extra, it is split into a second label
            // in its own colour. For example, a total of 5 with 2 extra shows "+3" and "+2", with
            // the two icons moved 60 units apart.
            if (additionalItemDropInfo != null && additionalItemDropInfo.Count > 0)
            {
                int count = 0;
                if (additionalItemDropInfo.TryGetValue(itemID, out count))
                {
                    itemAnim2.gameObject.SetActive(true);
                    itemAnim2.Play();
                    SoundHelper.PlaySFX("SFX/Quest/Appear/Gold");

                    // 文字描述
                    itemCount2.text = "[FFB005]+" + count.ToString();
                    int r = itemShow[key] - count;
                    itemCount1.text = "+" + r.ToString();

                    // 去掉默认值
                    itemIcon2.gameObject.SetActive(false);

                    // 调整位置
                    icon_adp.adp_offset.x = -60;
                    icon_adp.ReAdjust();

                    goldAdp.adp_offset.x = 60;
                    goldAdp.adp_offset.y = 10;
                    goldAdp.ReAdjust();

                    // Removed so the split is not applied again to a later drop with the same id.
                    additionalItemDropInfo.Remove(itemID);
                }
            }

            // 清除显示队列
            itemShow.Remove(key);
            return;
        }

        // 执行完队列后播发隐藏
        onViewEvent("EndItemAnim");
    }

    //过场动画结束，点击道具需要开始下落动画
    public void OnDropItemAnimEnd()
    {
        // Invoke with a delay of 0 runs BeginItemDropTween as a deferred call rather than
        // directly.
        Invoke("BeginItemDropTween", 0.0f);
    }

    /// <summary>
    /// Unlisted ids fall back to the same sound as id 2.
    /// </summary>
    public void PlayItemSound(int itemid)
    {
        string resName = string.Empty;
		switch (itemid)
		{
			case 8:
				resName = "SFX/Quest/Collect/Gold";
				break;
			case 4:
				resName = "SFX/Quest/Collect/Charms";
				break;
			case 1:
				resName = "SFX/Quest/Collect/Mana";
				break;
			case 2:
				resName = "SFX/Quest/Collect/Stamina";
				break;
			case 15:
			case 16:
				resName = "SFX/Quest/Appear/Scroll";
				break;
			default:
				resName = "SFX/Quest/Collect/Stamina";
				break;
		}
        
        SoundHelper.PlaySFX(resName);
    }
    //将道具按照类型下落到相应的组件
    public void BeginItemDropTween()
    {
        string tag = string.Empty;
        string typeOfSpin = string.Empty;
        string callback = string.Empty;

        switch (currItemAnimType)
        {
            case 1:
                {
                    // 经验
                    tag = "anim_target_exp";
                    callback = "EndExpFlyAnim";
                    typeOfSpin = "spin2";
                }
                break;
            case 2:
                {
                    // ap
                    tag = "anim_target_ap";
                    callback = "EndAPBPFlyAnim";
                }
                break;
            case 3:
                {
                    // bp
                    tag = "anim_target_bp";
                    callback = "EndAPBPFlyAnim";
                }
                break;
            case 4:
            case 5:
                {
                    // item fp
                    typeOfSpin = "spin1";
                }
                break;
            case 6:
                {
                    // 城市事件积分
                    tag = "anim_target_cityEvent_score";
                    callback = "EndCityEventItemFlyAnim";
                }
                break;
        }

        if (string.IsNullOrEmpty(tag) == false)
        {
            GameObject target = GameObject.FindGameObjectWithTag(tag);
            if (target != null)
            {
                // Bounds are taken relative to the root's parent so the tween's target position is
                // in that parent's local space; z is set to -10.
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(itemShowRoot1.transform.parent, target.transform);
                Vector3 pos = b.center;
                pos.z = -10;
                TweenPosition positionTween = TweenPosition.Begin(itemShowRoot1.gameObject, 0.2f, pos);
                positionTween.eventReceiver = this.gameObject;
                positionTween.callWhenFinished = callback;
                positionTween.Play(true);
            }
            else
            {
                // 如果其标记不存在。视为已经完成了飞动画。
                gameObject.SendMessage(callback, this, SendMessageOptions.DontRequireReceiver);
                return;
            }
        }
        if (typeOfSpin != null)
        {
            switch (typeOfSpin)
            {
                case "spin1":
                    {
                        TweenScale tscale = TweenScale.Begin(itemShowRoot1, 0.1f, new Vector3(0.1f, 1, 1));
                        tscale.style = UITweener.Style.PingPongOnce;
                        tscale.callWhenFinished = "EndItemDropTween";
                        tscale.eventReceiver = this.gameObject;
                        tscale.Play(true);
                    }
                    break;
                case "spin2":
                    {
                        TweenScale tscale = TweenScale.Begin(itemShowRoot2, 0.1f, new Vector3(0.1f, 1, 1));
                        tscale.style = UITweener.Style.PingPongOnce;
                        tscale.callWhenFinished = "BeginGoldFlyAnim";
                        tscale.eventReceiver = this.gameObject;
                        tscale.Play(true);
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Pulses the score target and continues the queue after 0.1 s.
    /// </summary>
    void EndCityEventItemFlyAnim()
    {
        GameObject target = GameObject.FindGameObjectWithTag("anim_target_cityEvent_score");
        if (target != null)
        {
            TweenScale tscale = TweenScale.Begin(target, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            tscale.style = UITweener.Style.PingPongOnce;
            tscale.Play(true);
        }

        Invoke("EndItemDropTween", 0.1f);
    }

    /// <summary>
    /// Finishes only the exp half of type 1. The exp icon is hidden and the counters refreshed,
    /// while the gold chain through BeginGoldFlyAnim and EndGoldFlyAnim continues the queue.
    /// </summary>
    public void EndExpFlyAnim()
    {
        itemAnim1.gameObject.SetActive(false);

        GameObject target = GameObject.FindGameObjectWithTag("anim_target_exp");
        if (target != null)
        {
            TweenScale tscale = TweenScale.Begin(target, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            tscale.style = UITweener.Style.PingPongOnce;
            tscale.Play(true);

            RefreshExp();
        }

        SoundHelper.PlaySFX("SFX/Quest/Experience");
    }

    /// <summary>
    /// Runs after the gold spin and flies itemShowRoot2 to the gold counter; EndGoldFlyAnim is
    /// called by name when done.
    /// </summary>
    public void BeginGoldFlyAnim()
    {
        // 设置动画位置
        GameObject target = GameObject.FindGameObjectWithTag("anim_target_gold");
        if (target != null)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(itemShowRoot2.transform.parent, target.transform);
            Vector3 pos = b.center;
            pos.z = -10;
            TweenPosition positionTween = TweenPosition.Begin(itemShowRoot2.gameObject, 0.2f, pos);
            positionTween.callWhenFinished = "EndGoldFlyAnim";
            positionTween.eventReceiver = this.gameObject;
            positionTween.Play(true);

            SoundHelper.PlaySFX("SFX/ItemAnim");
        }
    }

    /// <summary>
    /// Hides the gold icon, pulses the counter, refreshes gold and continues the queue after 0.1 s.
    /// Type 1 ends here.
    /// </summary>
    public void EndGoldFlyAnim()
    {
        itemAnim2.gameObject.SetActive(false);

        GameObject target = GameObject.FindGameObjectWithTag("anim_target_gold");
        if (target != null)
        {
            TweenScale tscale = TweenScale.Begin(target, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            tscale.style = UITweener.Style.PingPongOnce;
            tscale.Play(true);

            RefreshGold();
            SoundHelper.PlaySFX("SFX/Quest/Gold");
        }

        Invoke("EndItemDropTween", 0.1f);
    }

    /// <summary>
    /// Shared end for types 2 and 3: it pulses the matching counter and refreshes the full player
    /// info. The queue continues after 0.1 s even when no target was found.
    /// </summary>
    public void EndAPBPFlyAnim()
    {
        string tag = string.Empty;

        switch (currItemAnimType)
        {
            case 2:
                // ap
                tag = "anim_target_ap";
                break;
            case 3:
                // bp
                tag = "anim_target_bp";
                break;
        }

        if (string.IsNullOrEmpty(tag) == false)
        {
            GameObject target = GameObject.FindGameObjectWithTag(tag);

            if (target != null)
            {
                TweenScale tscale = TweenScale.Begin(target, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
                tscale.style = UITweener.Style.PingPongOnce;
                tscale.Play(true);

                RefreshPlayerInfo();
            }
        }

        Invoke("EndItemDropTween", 0.1f);
    }

    /// <summary>
    /// The 0.3 s gap separates one reward's exit from the next reward's entrance.
    /// </summary>
    public void EndItemDropTween()
    {
        HideItemAnim();
        Invoke("PlayItemAnim", 0.3f);
    }

    public void HideItemAnim()
    {
        itemAnim1.Stop();
        itemAnim2.Stop();
        itemAnim1.gameObject.SetActive(false);
        itemAnim2.gameObject.SetActive(false);
    }

    /// <summary>
    /// count sets the starting value of nShakeCount, so a higher value gives fewer repeats before
    /// the cap of 10.
    /// </summary>
    public void PlayAniBgShake(int count = 0)
    {
        bShaking = true;
        nShakeCount = count;
        aniBg.Play();

        SoundHelper.PlaySFX("SFX/Quest/Advance");
    }

    public void StopAniBgShake()
    {
        bShaking = false;
    }

    /// <summary>
    /// Counts each finished play. For example, with a start count of 7 it repeats at 8 and 9, then
    /// stops at 10. StopAniBgShake makes the next end stop regardless of the count, and the stop
    /// path resets the position and counter before OnShakingEnd.
    /// </summary>
    public void OnAniBgEnd()
    {
        nShakeCount++;
        if (bShaking && nShakeCount < 10)
        {
            aniBg.Rewind();
            SoundHelper.PlaySFX("SFX/Quest/Advance");
        }
        else
        {
            aniBg.Stop();
            aniBg.transform.localPosition = Vector3.zero;
            nShakeCount = 0;
            bShaking = false;
            OnShakingEnd();

            if (string.IsNullOrEmpty(lastMapRes) == false && lastMapRes != mapRes)
            {
				int ver = GDSProxy.Instance.GetOTAResVersion(mapRes, "2") ;
                backGroundMove_ota.SetQuestRes(mapRes, ver);
                lastMapRes = mapRes;
            }
        }
    }

    public void OnShakingEnd()
    {
        // "StopWalk" is raised one frame later by the coroutine, not during this call.
        StartCoroutine(OnEndWalkingAnim());
		backGroundMove.transform.localScale = new Vector3(1136, 768, 1 ); //需求修改
	}

    public IEnumerator OnEndWalkingAnim()
    {
        yield return null;
        onViewEvent("StopWalk");
    }

    /// <summary>
    /// The banner is hidden after two seconds, when EndStageComplete also raises its event and
    /// unloads the texture loaded here.
    /// </summary>
    public void PlayStageComplete()
    {
        TextureHelper.SetTexture(stageCompleteTex, TextureManager.Instance.GetStageComplete());
        stageCompleteAnim.gameObject.SetActive(true);
        stageCompleteAnim.ResetToBegin();
        stageCompleteAnim.Play(true);

        Invoke("EndStageComplete", 2);
    }

    public void EndStageComplete()
    {
        stageCompleteAnim.gameObject.SetActive(false);

        onViewEvent("EndStageComplete");
        TextureHelper.UnloadTexture(stageCompleteTex);
    }

    /// <summary>
    /// HUD objects toggled together by HideUI and ShowUI.
    /// </summary>
    public GameObject[] canHideObject;
    /// <summary>
    /// Receives the view's string events: "OnFadeOutEnd", "EndItemAnim", "StopWalk",
    /// "EndStageComplete", "EndBossAppear" and "CloseNpcDialog".
    /// </summary>
    public System.Action<string> onViewEvent;

    public CityEventCityDetailsView CityEventDetailsView;

    /// <summary>
    /// Also hides the ap/bp bar and the side bar through MainContainer and sends a notification to
    /// hide chat.
    /// </summary>
    public void HideUI()
    {
        for (int i = 0; i < canHideObject.Length; i++)
        {
            canHideObject[i].SetActive(false);
        }

        if (CityEventDetailsView)
        {
            CityEventDetailsView.gameObject.SetActive(false);
        }

        MainContainer.ActiveApBp(false);
        MainContainer.HideSideBar(true);
        ApplicationFacade.Instance.SendNotification("show_chat", false);
    }

    /// <summary>
    /// Restores canHideObject, ap/bp and chat. City-event and world-boss quests then hide the
    /// progress bar again, and city events re-show their details view.
    /// </summary>
    public void ShowUI()
    {
        for (int i = 0; i < canHideObject.Length; i++)
        {
            canHideObject[i].SetActive(true);
        }

        if (CityEventDetailsView && CurrentQuestType == QuestType.cityEvent)
        {
            CityEventDetailsView.gameObject.SetActive(true);
            questProgress.gameObject.SetActive(false);
        }

        if (CurrentQuestType == QuestType.worldBoss)
        {
            //问题10972
            questProgress.gameObject.SetActive(false);
        }
        MainContainer.ActiveApBp(true);
        ApplicationFacade.Instance.SendNotification("show_chat", true);
    }

    /// <summary>
    /// Hides the HUD during the banner; the boss argument is not read. EndBossAppear restores the
    /// HUD after two seconds unless OnDisable stops it first.
    /// </summary>
    public void ShowBossAppear(BossItemVO boss)
    {
        HideUI();
        aniBossAppear.gameObject.SetActive(true);
        aniBossAppear.Rewind();
        aniBossAppear.Play();

        SoundHelper.PlaySFX("SFX/Quest/BossAppear");
        StartCoroutine(EndBossAppear());
    }

    public IEnumerator EndBossAppear()
    {
        yield return new WaitForSeconds(2);
        ShowUI();
        aniBossAppear.gameObject.SetActive(false);

        onViewEvent("EndBossAppear");
    }

    public void ShowNpcDialog(TalkVO talk)
    {
        dialogRoot.SetActive(true);
        dialog.SetContent(talk);
    }

    /// <summary>
    /// The ok value is ignored, so every close is reported the same way.
    /// </summary>
    public void NpcDialogClick(bool ok)
    {
        dialogRoot.SetActive(false);
        onViewEvent("CloseNpcDialog");
    }


    /// <summary>
    /// Both click handlers only send a "showConfirmation" notification carrying a localized
    /// message; OnClick2 differs only in its string key.
    /// </summary>
    public void OnClick1(GameObject obj)
    {
        ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"), string.Empty,
            1, null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }

    public void OnClick2(GameObject obj)
    {
        ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.exp.confirmation"), string.Empty,
            1, null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }
}
