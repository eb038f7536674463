/*
 * Builds the pre-battle versus screen: the rival or boss card with its stats, combo icons and name
 * on the right, and a swipeable carousel of three of the player's teams on the left. SetContent
 * fills everything from a VersusVO, then SetTeamListInfo keeps the carousel, left stats and right
 * combos in step whenever a team is centered or tapped. The chosen deck is held in
 * VersusAnimMediator.currentDeckId. Progress is reported to the owner through onEvent as
 * "EndAnimation", "enter" and "PopView". For a mutated boss, the right stats first show base
 * values and then count up to full ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class VersusAnimView : MonoBehaviour
{
    public OTA_UITexture leftCard;
    public OTA_UITexture rightCard;
    public EXT_UITiledSprite borderLeft;
    public EXT_UITiledSprite borderRight;
    public Animation enterAnim;

    public UILabel leftATK;
    public UILabel leftHP;
    public UILabel leftSpeed;

    public EXT_BounceNum rightATK;
    public EXT_BounceNum rightHP;
    public EXT_BounceNum rightSpeed;
    public UILabel multiTimes;

    public TweenColor rightATK_color;
    public TweenColor rightHP_color;
    public TweenColor rightSpeed_color;

    public GameObject leftTimeObj;
    public UILabel leftTime;
    /// <summary>
    /// Seconds left on the boss timer, decremented once per second by CountDownTime.
    /// </summary>
    public int leftTimeSeconds = 0;

    /// <summary>
    /// Combo icons in 3 rows of 4: row i, slot j is element i * 4 + j, so 12 entries are needed on
    /// each side.
    /// </summary>
    public OTA_UITexture[] leftCombo;
    public OTA_UITexture[] rightCombo;

    public GameObject[] leftTeam;
    public GameObject[] rightTeam;

    public GameObject[] leftNoCombo;
    public GameObject[] rightNoCombo;

    public GameObject vsSprite;

    /// <summary>
    /// Called without a null check in BeginBounceNum and DelayPop, so it has to be set before those
    /// run.
    /// </summary>
    public Action<string> onEvent;

    private VersusVO data_;

    public UILabel LeftName;
    public UILabel RightName;

    public GameObject arrowObject;

    public UIEventListener leftEventListner;
    public UIEventListener rightEventListner;

    public UILabel teamLabel;
    public UIPanel teamClipPanel;

    private string leftservername = string.Empty;
    private string rightservername = string.Empty;

    /// <summary>
    /// The three carousel team views; UpdateVersusTeamOrder rotates the array so index 1 is always
    /// the middle slot, whose team drives the left stats.
    /// </summary>
    public VersusSelfTeam[] versusTeams;
    public UICenterOnChild centerOnChild;

    /// <summary>
    /// One entry per carousel slot, rebuilt by UpdateShowTeamList.
    /// </summary>
    public List<VersusSideVO> teamList = new List<VersusSideVO>();

    public OTA_UITexture leftClassTexture;
    public OTA_UITexture rightClassTexture;


    public EquipmentTable leftEquipmentTabel;
    public EquipmentTable rightEquipmentTabel;

    public ToggleButton autoUseToggle;

    /// <summary>
    /// Hooks carousel snapping and the left and right tap areas to team selection.
    /// </summary>
    public void Start()
    {
        centerOnChild.onFinished = UpdateTeamInfo;
        leftEventListner.onClick = ShowLeftTeam;
        rightEventListner.onClick = ShowRightTeam;
    }

    public void SetContent(VersusVO data)
    {
        data.FixData();

        // Restores the scale that OnDisable sets to zero.
        transform.localScale = Vector3.one;
        enterAnim.Play("VersusEnter");
        vsSprite.SetActive(true);
        data_ = data;
        GvGVersusVO gvgInfo = data.classInfo;
        SetClassInfo(gvgInfo);
        leftEquipmentTabel.gameObject.SetActive(data.equipInfo != null);
        rightEquipmentTabel.gameObject.SetActive(data.equipInfo != null);
        if (data.equipInfo != null)
        {
            leftEquipmentTabel.SetContent(data.equipInfo.self, data.equipInfo.selfHurt);
            rightEquipmentTabel.SetContent(data.equipInfo.rival, data.equipInfo.rivalHurt);
        }
        // -1 matches a team whose deckId is -1, which UpdateShowTeamList labels as the current
        // deck.
        VersusAnimMediator.currentDeckId = -1;
        SetTeamListInfo();

        arrowObject.SetActive(false);

        string imgid;

        VersusSideVO rival = null;

        //global
        leftservername = rightservername = string.Empty;

        // gvgVSInfo 1 marks a guild battle: the loading music plays and the battle tracks below
        // are skipped.
        bool isGvG = data.gvgVSInfo == 1;
        if (isGvG)
        {
            SoundHelper.PlayBG("MUS/Loading");
        }

        //right
        if (data.boss != null)
        {
            if (!isGvG)
            {
                SoundHelper.PlayBG("MUS/Battle/Idle");
            }
            GDSProxy proxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
            var card = proxy.gds_GetCard(data.boss.cardId);
            if (card != null)
            {
                borderRight.spriteName = BorderSpriteName.getSpriteByBorderType2(card.borderType);
            }
            imgid = data.boss.cardImgID.ToString();
            // With mutate 2 or more, stats start divided by mutate and BeginBounceNum counts them
            // up to full: for ATK 3000 and mutate 3 the label starts at 1000.
            if (data.boss.mutate < 2)
            {
                rightATK.ResetTo(data.boss.ATK);
                rightHP.ResetTo(data.boss.HP);
                rightSpeed.ResetTo(0);
            }
            else
            {
                rightATK.ResetTo(data.boss.ATK / data.boss.mutate);
                rightHP.ResetTo(data.boss.HP / data.boss.mutate);
                rightSpeed.ResetTo(0 / data.boss.mutate);
            }

            leftTimeSeconds = data.boss.downCountInt;
            // "-1" shows the undying text; otherwise the text is shown as given and, if seconds
            // remain, CountDownTime rewrites it every second starting after one second.
            if (data.boss.downCount == "-1")
            {
                leftTime.text = DataStr.getString("boss.downcount.undying");
            }
            else
            {
                leftTime.text = data.boss.downCount;
                if (data.boss.downCountInt > 0)
                {
                    InvokeRepeating("CountDownTime", 1, 1);
                }
            }
            leftTimeObj.SetActive(true);
            leftTime.gameObject.SetActive(true);
            multiTimes.gameObject.SetActive(false);
            if (DServerConnection.enableFTEServer)
                LeftName.text = FTEProxy.playerName;
            else
                LeftName.text = data.name;
            RightName.text = DataStr.getString("boss.name." + data.boss.bossId);
        }
        else
        {
            if (!isGvG)
            {
                // Main music plays only when a player rival exists; other opponent kinds get Idle.
                SoundHelper.PlayBG(data.rival != null ? "MUS/Battle/Main" : "MUS/Battle/Idle");
            }
            // The rival comes from the first non-null opponent field; the lines below need it and
            // its hero to be non-null.
            rival = GetRivalItemVo();
            imgid = rival.hero.imgID.ToString();
            rightATK.ResetTo(rival.hero.ATK);
            rightHP.ResetTo(rival.hero.HP);
            rightSpeed.ResetTo(rival.hero.speed);
            leftTimeObj.SetActive(false);
            leftTime.gameObject.SetActive(false);
            multiTimes.gameObject.SetActive(false);

            if (data.isGlobal)
            {
                // Cross-server battles prefix both names with bracketed world names, taken from
                // the first own team and the rival.
                leftservername = "[" + RealmInfo.GetWorldName(data.newSelf[0].rivalServerId) + "] ";

                rightservername = "[" + RealmInfo.GetWorldName(data.rival.rivalServerId) + "] ";
            }

            LeftName.text = leftservername + data.name;
            if (DServerConnection.enableFTEServer)
                LeftName.text = FTEProxy.playerName;
            RightName.text = rightservername + DataStr.getString("card.name." + rival.hero.id);
        }
        int imgVerion = GDSProxy.Instance.GetOTAResVersion(imgid);
        // The foil effect applies only to a non-boss rival hero.
        bool showFoil = rival != null && rival.hero != null && rival.hero.IsFoil;
        rightCard.SetCardRes(imgid, Card.CardSizeT.SIZE_640_960, imgVerion, AssetPoolId.CARD_640, false, null, showFoil);

        if (rival != null && rival.hero != null)
            borderRight.spriteName = BorderSpriteName.getSpriteByBorderType2(rival.hero.borderType);

        //combo
        for (int i = 0; i < 3; ++i)
        {
            // Row i is shown only when the rival has combo set i; icons beyond that set's length
            // stay hidden.
            rightTeam[i].SetActive(rival != null && rival.selfCombos != null && rival.selfCombos[i] != null);
            for (int j = 0; j < 4; ++j)
            {
                OTA_UITexture com = rightCombo[i * 4 + j];
                com.gameObject.SetActive(false);
                if (rival != null && rival.selfCombos[i] != null && j < rival.selfCombos[i].Length)
                {
                    com.SetComboIcon(rival.selfCombos[i][j].skill.ToString());
                    com.gameObject.SetActive(true);
                }
            }
        }

        // An explicit rival name replaces the one built above but keeps the server prefix.
        if (!string.IsNullOrEmpty(data.rivalName))
            PrideRo.Utils.SetLabel(RightName, rightservername + data.rivalName);
        autoUseToggle.gameObject.SetActive(!data.DontUseBp());
        StartCoroutine(BeginBounceNum());
    }

    void ShowRightTeam(GameObject obj)
    {
        // Makes the right slot's team current; the rebuild then places it in the middle slot.
        VersusAnimMediator.currentDeckId = versusTeams[2].selfVO.deckId;
        SetTeamListInfo();
    }

    void ShowLeftTeam(GameObject obj)
    {
        VersusAnimMediator.currentDeckId = versusTeams[0].selfVO.deckId;
        SetTeamListInfo();
    }



    /// <summary>
    /// Runs when the carousel settles: the team whose position plus the parent offset lies within
    /// 100 units of zero becomes current. Teams without data are skipped, and if none qualifies the
    /// current deck is kept.
    /// </summary>
    void UpdateTeamInfo()
    {
        float offsetX = versusTeams[0].transform.parent.localPosition.x;
        for (int i = 0; i < 3; ++i)
        {
            if (versusTeams[i].GetComponent<VersusSelfTeam>().selfVO == null)
                continue;
            if (Mathf.Abs(versusTeams[i].transform.localPosition.x + offsetX) < 100)
            {
                VersusAnimMediator.currentDeckId = versusTeams[i].GetComponent<VersusSelfTeam>().selfVO.deckId;
                break;
            }
        }
        SetTeamListInfo();
    }

    /// <summary>
    /// Class icons appear only with GvG class data, and their alpha tween restarts from 0.
    /// </summary>
    void SetClassInfo(GvGVersusVO classInfo)
    {
        if (classInfo != null)
        {
            leftClassTexture.GetComponent<TweenAlpha>().alpha = 0;
            rightClassTexture.GetComponent<TweenAlpha>().alpha = 0;

            leftClassTexture.gameObject.SetActive(true);
            rightClassTexture.gameObject.SetActive(true);

            leftClassTexture.GetComponent<TweenAlpha>().enabled = true;
            rightClassTexture.GetComponent<TweenAlpha>().enabled = true;

            leftClassTexture.SetMiscRes(ClassesMediator.GetBigClassSpriteName(classInfo.selfClass));
            rightClassTexture.SetMiscRes(ClassesMediator.GetBigClassSpriteName(classInfo.rivalClass));
        }
        else
        {
            leftClassTexture.gameObject.SetActive(false);
            rightClassTexture.gameObject.SetActive(false);
        }
    }

    void SetTeamListInfo()
    {
        // Order matters: views are reordered and reset first, then given their teams, and only
        // then is the left card read from the middle slot.
        UpdateVersusTeamOrder();
        UpdateRightPlayerCombo();
        UpdateShowTeamList();
        SetLeftCard();
    }

    /// <summary>
    /// If any team sits more than 700 units out after a swipe, the array is rotated so the centered
    /// team becomes index 1. With offset -365 and team 0 at -365, 365 + 365 = 730, so the order
    /// becomes 1, 2, 0. Then slots are put back at -365, 0 and 365, and the parent and clip region
    /// are reset.
    /// </summary>
    void UpdateVersusTeamOrder()
    {
        float offsetX = versusTeams[0].transform.parent.localPosition.x;

        // reorder
        List<VersusSelfTeam> teams = new List<VersusSelfTeam>();
        for (int i = 0; i < 3; ++i)
        {
            if (Mathf.Abs(versusTeams[i].transform.localPosition.x) + Mathf.Abs(offsetX) > 700)
            {
                if (offsetX < 0)
                {
                    teams.Add(versusTeams[1]);
                    teams.Add(versusTeams[2]);
                    teams.Add(versusTeams[0]);
                }
                else
                {
                    teams.Add(versusTeams[2]);
                    teams.Add(versusTeams[0]);
                    teams.Add(versusTeams[1]);
                }
                versusTeams = teams.ToArray();
                break;
            }
        }
        for (int i = 0; i < 3; ++i)
        {
            versusTeams[i].transform.localPosition = new Vector3((i - 1) * 365, 0, 0);
        }
        teamClipPanel.transform.localPosition = Vector3.zero;
        teamClipPanel.clipRange = new Vector4(0, 0, 365, 600);
    }

    /// <summary>
    /// Puts the current deck in the middle with its neighbours on either side, wrapping at the
    /// ends. With 4 teams and the current deck at index 0, the slots get teams 3, 0 and 1. With 2
    /// teams the other team fills both sides, and a single team fills all three.
    /// </summary>
    void UpdateShowTeamList()
    {
        if (data_ == null)
            return;
        if (data_.newSelf == null || data_.newSelf.Length == 0)
            return;
        teamList.Clear();
        switch (data_.newSelf.Length)
        {
            case 1:
                teamList.Add(data_.newSelf[0]);
                teamList.Add(data_.newSelf[0]);
                teamList.Add(data_.newSelf[0]);
                break;
            case 2:
                if (data_.newSelf[0].deckId == VersusAnimMediator.currentDeckId)
                {
                    teamList.Add(data_.newSelf[1]);
                    teamList.Add(data_.newSelf[0]);
                    teamList.Add(data_.newSelf[1]);
                }
                else
                {
                    teamList.Add(data_.newSelf[0]);
                    teamList.Add(data_.newSelf[1]);
                    teamList.Add(data_.newSelf[0]);
                }
                break;
            default:
                for (int i = 0; i < data_.newSelf.Length; ++i)
                {
                    if (data_.newSelf[i].deckId == VersusAnimMediator.currentDeckId)
                    {
                        if (i == 0)
                        {
                            teamList.Add(data_.newSelf[data_.newSelf.Length - 1]);
                            teamList.Add(data_.newSelf[i]);
                            teamList.Add(data_.newSelf[i + 1]);
                        }
                        else if (i == data_.newSelf.Length - 1)
                        {
                            teamList.Add(data_.newSelf[i - 1]);
                            teamList.Add(data_.newSelf[i]);
                            teamList.Add(data_.newSelf[0]);
                        }
                        else
                        {
                            teamList.Add(data_.newSelf[i - 1]);
                            teamList.Add(data_.newSelf[i]);
                            teamList.Add(data_.newSelf[i + 1]);
                        }
                        break;
                    }
                }
                break;
        }
        for (int i = 0; i < 3; ++i)
        {
            versusTeams[i].SetContent(teamList[i]);
        }
        // Deck id -1 gets the generic current-deck label instead of a deck name.
        if (versusTeams[1].selfVO.deckId == -1)
            teamLabel.text = DataStr.getString("deck.name.current");
        else
            teamLabel.text = versusTeams[1].selfVO.name;
    }

    void SetLeftCard()
    {
        // Left stats and combos come from the middle carousel slot.
        VersusSideVO self = versusTeams[1].selfVO;

        if (self != null)
        {
            leftATK.text = self.hero.ATK.ToString();
            leftHP.text = self.hero.HP.ToString();
            leftSpeed.text = self.hero.speed.ToString();
        }

        //combo
        for (int i = 0; i < 3; ++i)
        {
            leftTeam[i].SetActive(self != null && self.selfCombos != null && self.selfCombos[i] != null);
            for (int j = 0; j < 4; ++j)
            {
                OTA_UITexture com = leftCombo[i * 4 + j];
                com.gameObject.SetActive(false);
                if (self != null && self.selfCombos[i] != null && j < self.selfCombos[i].Length)
                {
                    com.SetComboIcon(self.selfCombos[i][j].skill.ToString());
                    com.gameObject.SetActive(true);
                }
            }
        }
    }

    void UpdateRightPlayerCombo()
    {
        if (data_ == null)
            return;
        // Rebuilds the right combo rows with the same rules SetContent uses.
        VersusSideVO rival = GetRivalItemVo();
        for (int i = 0; i < 3; ++i)
        {
            rightTeam[i].SetActive(rival != null && rival.selfCombos != null && rival.selfCombos[i] != null);
            for (int j = 0; j < 4; ++j)
            {
                OTA_UITexture com = rightCombo[i * 4 + j];
                com.gameObject.SetActive(false);
                if (rival != null && rival.selfCombos[i] != null && j < rival.selfCombos[i].Length)
                {
                    com.SetComboIcon(rival.selfCombos[i][j].skill.ToString());
                    com.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Opponent priority: player rival, robot boss, guild, castle, castle NPC, then castle
    /// garrisons; null when none is set or no data is loaded.
    /// </summary>
    VersusSideVO GetRivalItemVo()
    {
        VersusSideVO item = null;
        if (data_ != null)
        {
            if (data_.rival != null) item = data_.rival;
            else if (data_.robotBoss != null) item = data_.robotBoss;
            else if (data_.rivalGuild != null) item = data_.rivalGuild;
            else if (data_.rivalCastle != null) item = data_.rivalCastle;
            else if (data_.rivalCastleNpc != null) item = data_.rivalCastleNpc;
            else if (data_.rivalCastleGarrisons != null) item = data_.rivalCastleGarrisons;
        }
        return item;
    }

    public void CountDownTime()
    {
        // At 0 the repeat is cancelled, but the label is still written once more with 0.
        if (leftTimeSeconds <= 0)
        {
            leftTimeSeconds = 0;
            CancelInvoke();
        }
        leftTime.text = ABP.ComputeTimeString(leftTimeSeconds);
        leftTimeSeconds--;
    }

    public void OnDisable()
    {
        // Scale zero hides the view until SetContent restores it; coroutines and the countdown are
        // stopped so nothing runs while disabled.
        transform.localScale = Vector3.zero;
        StopAllCoroutines();
        CancelInvoke();
    }

    public void BeginBattle()
    {
        StartCoroutine(BeginAnim());
    }

    public IEnumerator BeginAnim()
    {
        // The battle sound follows at 0.4 s and "enter" is sent at 1.5 s.
        enterAnim.Play("VersusLeave");
        vsSprite.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        SoundHelper.PlaySFX("UI/Button/Battle");
        yield return new WaitForSeconds(1.1f);
        if (onEvent != null)
        {
            onEvent("enter");
        }
    }

    /// <summary>
    /// Resets the colour tweens and waits 1.8 s. For a mutated boss it then shows the multiplier
    /// and bounces the stats to full values over 1.5 s. "EndAnimation" is sent in both cases
    /// without waiting for the bounce.
    /// </summary>
    public IEnumerator BeginBounceNum()
    {
        multiTimes.gameObject.SetActive(false);

        rightATK_color.ResetToBegin();
        rightHP_color.ResetToBegin();
        rightSpeed_color.ResetToBegin();
        yield return new WaitForSeconds(1.8f);

        if (data_.boss == null || data_.boss.mutate < 2)
        {
            onEvent("EndAnimation");
            yield break;
        }

        multiTimes.gameObject.SetActive(true);

        rightATK_color.Play(true);
        rightHP_color.Play(true);
        rightSpeed_color.Play(true);
        multiTimes.text = "x" + data_.boss.mutate;
        rightATK.SetNumber(data_.boss.ATK, 1.5f);
        rightHP.SetNumber(data_.boss.HP, 1.5f);
        rightSpeed.SetNumber(0, 0);
        onEvent("EndAnimation");
    }

    public void JumpPage()
    {
        // Sends "PopView" after one second.
        Invoke("DelayPop", 1f);
    }

    void DelayPop()
    {
        onEvent("PopView");
    }

    /// <summary>
    /// Makes both class icons fully opaque, the end state of the fade SetClassInfo starts from 0.
    /// </summary>
    void ClassAnimFinshed()
    {
        leftClassTexture.GetComponent<TweenAlpha>().alpha = 1;
        rightClassTexture.GetComponent<TweenAlpha>().alpha = 1;
    }
}
