/*
 * Runs a pick-one-of-three mini game screen and its ten-draw mode. Begin sets textures, labels and
 * cost from a MiniGameVO. A click on an option is passed to actionHandler as a select action, and
 * the result comes back through SetContent. SetContent fills the reward slots and starts a chain
 * of tween callbacks that flips the chosen option, then the others, then pops up the reward
 * dialog. Options are numbered from 1 in sel and indexed with sel - 1. For type 3 data, option
 * visuals come from a downloaded AssetBundle kept in a static field and driven by a state of 0, 1
 * or 2 per option.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

public class MiniGameView : MonoBehaviour {
    public const string ACTION_CLOSE = "close";
    public const string ACTION_SELECT = "select";
    public const string ACTION_KEEP = "keep";
    public const string ACTION_DISCARD = "discard";

    public OTA_UITexture otaItemIcon;
    public UILabel seedNum;

    public UISprite costIcon;
    public OTA_UITexture otaCostIcon;
    public UILabel costNum;
    public UILabel costDesc;

    public GameObject[] options;
    /// <summary>
    /// One reward view per option, created in Awake in the same order as options, so rewards[i] is
    /// shown in place of option i when it flips.
    /// </summary>
    private List<CommonReward> rewards = new List<CommonReward>();
    public CommonReward RewardPrefab;
    public OTA_UITexture[] pumpkins;

    public UILabel rewardTitle;
    public GameObject popUpAnim;
    public GameObject confirmDialog;
    public GameObject confirm_reward;
    public GameObject confirm_pumpkin;
    public UILabel rewardDesc;
    public OTA_UITexture confirm_pumpkin_icon;
    public UILabel receivePumpkinDesc;
    public GameObject rewardObject;
    public UIPanel[] rewardPanels;
    /// <summary>
    /// Single reward view inside rewardObject, shown in the popup dialog; SetContent always fills
    /// it with data.reward[0].
    /// </summary>
    private CommonReward reward;

    [Header("ten")]
    public GameObject go_ten;
    public GameObject go_options;
    public UILabel lab_tenDrawButton;

    public OTA_UITexture background;

    public IActionHandler actionHandler;

    private Color color_sel = Color.white;
    private Color color_normal = new Color(0.8f, 0.8f, 0.8f, 1f);
    private Color fontColor = new Color(0.99f, 0.95f, 0.83f, 1f);

    private int sel;
    /// <summary>
    /// True when the current cost is in gems and the player cannot afford it; OnClickPumpkin and
    /// CheckGemsEnough then open the payment screen instead of playing.
    /// </summary>
    private bool openPayment = false;
    private DeckItemVO cardInfo;

    /// <summary>
    /// Empty for mini game id 1, otherwise the id as text, appended to string keys such as
    /// "mg.harvestMain.desc" so each mini game can have its own texts.
    /// </summary>
    private string suffix = string.Empty;

    public GameObject mask;

    public Animation[] pumpkinAnim;

    /// <summary>
    /// Static, so one loaded bundle is shared by all instances; ReleaseBundle unloads it before
    /// another download.
    /// </summary>
    private static AssetBundle bundle = null;
    /// <summary>
    /// Data kept by RefreshInfo when refreshSeed is false, so that EndPumpkinSeedAnim can update
    /// the seed count only after the seed icon animation ends.
    /// </summary>
    private MiniGameVO delayMiniGameVO;
    public GachaAdCard adCard;
    public UILabel minigameDesc;
    public UILabel confirmRewardDisclaimer;
    public GameObject[] miniGameOptionRoot;
    private GameObject[] miniGameOptionObj = new GameObject[3];
    /// <summary>
    /// Per-option state for prefab options: 0 idle, 1 after the click, 2 once opened or dismissed;
    /// sent to the prefab instances by UpdateStateOption.
    /// </summary>
    private int[] optionState = new int[3];
    private bool isPrefabOption = false;
    public Animation[] prefabAnim;
    private MiniGameVO data;

    private bool isTen;
    public MiniGameTenDraw tenDrawsView;

    public void OnEnable() {
        // Plays a random idle option animation every 3 seconds after a 1 second delay while the
        // view is enabled.
        InvokeRepeating("IdleAnimation", 1f, 3f);
    }
    public void OnDisable() {
        CancelInvoke("IdleAnimation");
        // Re-enables touch and stops coroutines, such as the bundle download, in case the view is
        // disabled in the middle of a selection or a load.
        MainContainer.DisableTouch(false);
        StopAllCoroutines();
    }
    public void IdleAnimation() {
        // Random.Range with int bounds excludes the upper bound, so this picks 0, 1 or 2.
        int ptum = UnityEngine.Random.Range(0, 3);
        pumpkinAnim[ptum].Play();
        if(isPrefabOption) {
            prefabAnim[ptum].Play();
        }
        // The scuffle sound is skipped while the confirm dialog is open; the animation still
        // plays.
        if(!confirmDialog.activeInHierarchy) {
            SoundHelper.PlaySFX("UI/Minigame/ChestScuffle");
        }
    }
    public void Awake() {
        for(int i = 0; i < options.Length; ++i) {
            CommonReward goObj = Instantiate(RewardPrefab) as CommonReward;
            goObj.transform.parent = rewardPanels[i].transform;
            goObj.transform.localPosition = Vector3.zero;
            goObj.transform.localScale = Vector3.one;
            rewards.Add(goObj);

            // Options get 1-based parameters (1, 2, 3); this value becomes sel on click.
            UIEventListener.Get(options[i]).parameter = i + 1;
            UIEventListener.Get(options[i]).onClick = OnClickPumpkin;
            UIEventListener.Get(options[i]).onPress = OnPressPumpkin;
            // Each option's TweenScale goes from its current scale to an x scale of 0. Playing it
            // forward and then in reverse makes the flip used in the reveal chain. ResetToBegin
            // leaves it at the start pose.
            TweenScale tween = TweenScale.Begin(options[i], 0.1f, new Vector3(0f, 1f, 1f));
            tween.ResetToBegin();
        }

        reward = Instantiate(RewardPrefab) as CommonReward;
        reward.transform.parent = rewardObject.transform;
        reward.transform.localPosition = Vector3.zero;
        reward.transform.localScale = Vector3.one;

        // The popup grows from zero scale while TweenPosition moves it from the chosen option to
        // the centre; both take 0.15 s, and the position tween calls EndPopUp when it ends.
        TweenScale scaleTween = popUpAnim.AddComponent<TweenScale>() as TweenScale;
        scaleTween.from = Vector3.zero;
        scaleTween.to = Vector3.one;
        scaleTween.duration = 0.15f;
        scaleTween.enabled = false;
        TweenPosition posTween = popUpAnim.AddComponent<TweenPosition>() as TweenPosition;
        posTween.to = Vector3.zero;
        posTween.duration = 0.15f;
        posTween.eventReceiver = gameObject;
        posTween.callWhenFinished = "EndPopUp";
        posTween.enabled = false;

        // The ten-draw view asks this view whether it must stop for payment before drawing.
        tenDrawsView.CheckGemsEvent = CheckGemsEnough;
    }
    /// <summary>
    /// Resets the screen for a new round. refreshSeed false holds back the seed count update, and
    /// forceToOnce forces single-draw mode; otherwise the mode stays as it was.
    /// </summary>
    public void Begin(MiniGameVO data, bool refreshSeed = true, bool forceToOnce = false) {
        this.data = data;
        // Type 3 uses downloaded prefab options in place of the option textures. Their states are
        // reset to 0 before the download starts.
        isPrefabOption = (data.type == 3);
        if(isPrefabOption) {
            for(int i = 0; i < optionState.Length; i++) {
                optionState[i] = 0;
            }
            StartCoroutine(DownloadPrefabOption());
        }

        if(MiniGameProxy.miniGameID != 1) {
            suffix = MiniGameProxy.miniGameID.ToString();
        }
        else {
            suffix = string.Empty;
        }

        background.SetMiscRes("MiniGame_bg_" + MiniGameProxy.miniGameID);
        otaItemIcon.SetMiscRes("MiniGame_ticket_s_" + MiniGameProxy.miniGameID);
        otaCostIcon.SetMiscRes("MiniGame_ticket_s_" + MiniGameProxy.miniGameID);
        // The full-size ticket icon is hidden as soon as its texture loads; OpenSeed shows it
        // again when needed.
        confirm_pumpkin_icon.SetMiscResWithCallback("MiniGame_ticket_" + MiniGameProxy.miniGameID, delegate (Texture a) {
            confirm_pumpkin_icon.gameObject.SetActive(false);
        });

        confirmRewardDisclaimer.text = DataStr.getString("mg.harvestReceive.disclaimer" + suffix);

        RefreshInfo(data, refreshSeed);

        foreach(CommonReward reward in rewards) {
            reward.gameObject.SetActive(false);
        }

        for(int i = 0; i < pumpkins.Length; ++i) {
            OTA_UITexture tex = pumpkins[i];
            if(isPrefabOption) {
                tex.gameObject.SetActive(false);
            }
            else {
                tex.gameObject.SetActive(true);
                // Type 1 uses one texture for all options. Type 2 uses one per option, e.g. id 3
                // and i 0 give "MiniGame_option_3_1".
                if(data.type == 1) {
                    tex.SetMiniGameRes("MiniGame_option_" + MiniGameProxy.miniGameID);
                }
                else if(data.type == 2) {
                    tex.SetMiniGameRes("MiniGame_option_" + MiniGameProxy.miniGameID + "_" + (i + 1));
                }
            }
        }

        InitTenDrawView(forceToOnce);

        confirmDialog.SetActive(false);
        mask.SetActive(false);
        ColorPumpkin(0, color_normal, color_normal);

        // Cancels a pending popup from an earlier round, and resets all flip and popup tweens so a
        // round left midway starts clean.
        CancelInvoke("StartPopUp");

        foreach(GameObject obj in options) {
            obj.GetComponent<TweenScale>().ResetToBegin();
        }
        popUpAnim.GetComponent<TweenScale>().enabled = false;
        popUpAnim.GetComponent<TweenPosition>().enabled = false;
    }

    /// <summary>
    /// Called with the server result. With a single result it fills the slots and starts the
    /// reveal; with a rewards list instead it switches to ten-draw mode and hands the list over.
    /// </summary>
    public void SetContent(MiniGameVO data) {
        RefreshInfo(data, true);

        if(data.reward != null) {
            // Rewards are placed starting at the chosen slot and wrapping around. For example, sel
            // 2 puts reward[0] in slot 1, reward[1] in slot 2 and reward[2] in slot 0. The chosen
            // option therefore always shows reward[0], the same reward shown in the popup.
            int idx = sel - 1;
            for(int i = 0; i < data.reward.Length; i++) {
                rewards[idx].SetContentOld(data.reward[i]);
                idx = (idx + 1) % 3;
            }

            reward.SetContentOld(data.reward[0]);
            rewardDesc.text = data.GetRewardDesc();
            rewardTitle.text = data.GetRewardTitle();

            // Only the first card of the first reward is kept, for OpenCardProfile; otherwise the
            // profile button does nothing.
            if(data.reward[0].card != null && data.reward[0].card.Length > 0)
                cardInfo = data.reward[0].card[0];
            else
                cardInfo = null;
        }
        else if(data.rewards != null) {
            UpdateMode(true);
            tenDrawsView.SetRewards(data.rewards);
            return;
        }

        StartAnim_select();
        UpdateMode(false);
    }

    /// <summary>
    /// 更新道具显示
    /// </summary>
    public void RefreshInfo(MiniGameVO data, bool refreshSeed = true) {
        int seedCount = 0;
        ItemProxy item = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        // Count of the item with id 12, the seeds or tickets spent per play.
        seedCount = item.GetItemCount(12);

        // update seed count
        if(refreshSeed) {
            seedNum.text = seedCount.ToString();
        }
        else {
            delayMiniGameVO = data;
        }

        // A play is free when the seed count covers data.token, otherwise it costs data.gems. In
        // ten mode the batch cost replaces this, and a ten-draw always charges gems.
        int cost = seedCount >= data.token ? 0 : data.gems;
        int times = 1;
        int token = 0;

        if(isTen) {
            if(data != null && data.batch != null) {
                times = data.batch.times;
                cost = data.batch.cost;
            }
            minigameDesc.text = DataStr.getString("mg.harvestMain.description");
            // In ten mode the button text gets 1, so it offers a switch back to single play. In
            // single mode it shows the batch size.
            lab_tenDrawButton.text = DataStr.getString("mg.harvestMain.tenre", 1);
        }
        else {
            cost = seedCount >= data.token ? 0 : data.gems;
            times = 1;
            token = data.token;
            minigameDesc.text = DataStr.getString("mg.harvestMain.desc" + suffix);
            if(data != null && data.batch != null) {
                lab_tenDrawButton.text = DataStr.getString("mg.harvestMain.tenre", data.batch.times);
            }
        }


        UpdateCostLabel(times, cost, token);

        //update diff info
        int diffToken = data.token - (seedCount % data.token);
        receivePumpkinDesc.text = DataStr.getString("mg.harvestDismiss.desc" + suffix, diffToken.ToString());

        if(data.banner != null) {
            adCard.SetAdContent(data.banner);
            adCard.gameObject.SetActive(true);
        }
        else {
            adCard.gameObject.SetActive(false);
        }

        //update number color
        seedNum.color = fontColor;
    }

    /// <summary>
    /// A null or empty name shows the ticket texture's parent and hides the sprite. Any other name
    /// shows that sprite at its pixel size instead.
    /// </summary>
    private void SetCostIcon(string spriteName) {
        bool b = string.IsNullOrEmpty(spriteName);

        otaCostIcon.transform.parent.gameObject.SetActive(b);
        costIcon.gameObject.SetActive(!b);
        if(!b) {
            costIcon.spriteName = spriteName;
            costIcon.MakePixelPerfect();
        }
    }

    //更新花费栏
    private void UpdateCostLabel(int times, int cost, int token = 0) {
        // A positive cost shows gems and checks the balance. A zero cost shows the ticket icon
        // with token, the seeds a free play uses.
        if(cost > 0) {
            SetCostIcon("common_icon_gems");

            costNum.text = cost.ToString();
            if(times == 1) {
                costDesc.text = DataStr.getString("mg.harvestMain.oneplay");
            }
            else {
                costDesc.text = DataStr.getString("mg.harvestMain.tenre", times);
            }
            openPayment = !PlayerInfoProxy.Instance().HaveEnoughGems(cost, false);
        }
        else {
            SetCostIcon(null);

            costNum.text = token.ToString();
            costDesc.text = DataStr.getString("mg.harvestMain.freeplay");
            openPayment = false;
        }

        costNum.color = openPayment ? Color.red : Color.white;
    }

    /// <summary>
    /// 点击选择
    /// </summary>
    public void OnClickPumpkin(GameObject obj) {
        if(openPayment) {
            PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
            paymentProxy.Payouts();
            return;
        }

        //如果是使用预设生成的，就播放道具的点击特效
        if(isPrefabOption) {
            // Clicks are ignored until the prefab options have loaded, which never happens if the
            // download failed.
            if(miniGameOptionObj[0] == null) {
                return;
            }
            //如果已经触发了动画，则不能继续触发
            for(int i = 0; i < optionState.Length; i++) {
                if(optionState[i] >= 1) {
                    return;
                }
            }
            sel = (int)UIEventListener.Get(obj).parameter;
            optionState[sel - 1]++;

            UpdateStateOption();

            // The 0.8 s delay lets the clicked prefab play its state 1 animation before the select
            // action is sent.
            Invoke("AutoOpenEgg", 0.8f);
        }
        else {
            sel = (int)UIEventListener.Get(obj).parameter;
            actionHandler.handleAction(ACTION_SELECT, sel, this);
            SoundHelper.PlaySFX("UI/Minigame/ChestOpen");
            // Touch stays blocked until EndPopUp, when the reward dialog has finished appearing,
            // or until the view is disabled.
            MainContainer.DisableTouch(true);
        }
    }

    public void AutoOpenEgg() {
        // Moves the clicked prefab option from state 1 to 2, then requests the result.
        optionState[sel - 1]++;
        actionHandler.handleAction(ACTION_SELECT, sel, this);
    }

    public void OnPressPumpkin(GameObject obj, bool pressed) {
        int retSel = (int)UIEventListener.Get(obj).parameter;
        // Pressing enlarges the option from 220 to 242 units and tints it white while the rest
        // stay grey; releasing undoes both.
        GameObject ptmkObj = pumpkins[retSel - 1].gameObject;
        if(pressed) {
            TweenScale scale = TweenScale.Begin(ptmkObj, 0.2f, new Vector3(242f, 242f, 1f));
            scale.Play(true);
            ColorPumpkin(retSel - 1, color_sel, color_normal);
        }
        else {
            TweenScale scale = TweenScale.Begin(ptmkObj, 0.2f, new Vector3(220f, 220f, 1f));
            scale.Play(true);
            ColorPumpkin(retSel - 1, color_normal, color_normal);
        }
    }

    /// <summary>
    /// An index outside 0 to 2, such as the 0 passed by Begin, has a different effect: with 0 the
    /// first option gets selColor; with -1 all options get unSelColor.
    /// </summary>
    public void ColorPumpkin(int sel, Color selColor, Color unSelColor) {
        for(int i = 0; i < pumpkins.Length; ++i) {
            if(i == sel) {
                pumpkins[i].texture.color = selColor;
            }
            else {
                pumpkins[i].texture.color = unSelColor;
            }
        }
    }

    public void OnClose() {
        // The ten-draw view closes first; the close action is sent from its callback.
        tenDrawsView.TenDrawClose(() => { actionHandler.handleAction(ACTION_CLOSE, null, this); });
    }

    public void OnCloseConfirm() {
        confirmDialog.SetActive(false);
        mask.SetActive(false);
        SoundHelper.PlaySFX("UI/Button/Tap");
        // Starts the seed icon flight; its tweens are expected to end in EndPumpkinSeedAnim, which
        // updates the seed count.
        BeginPumpkinSeedAnim();
    }

    public void OpenReward() {
        // Each of the two unchosen options' flip tweens calls this when it ends. Cancelling first
        // means only one popup starts, 0.5 s after the last call.
        CancelInvoke("StartPopUp");
        Invoke("StartPopUp", 0.5f);
    }

    public void OpenSeed() {
        // In ten mode the seed dialog is not shown.
        if(isTen) {
            return;
        }

        rewardTitle.text = DataStr.getString("mg.harvestDismiss.title" + suffix);

        confirmDialog.SetActive(true);
        confirm_pumpkin.SetActive(true);
        confirm_reward.SetActive(false);

        mask.SetActive(true);

        confirm_pumpkin_icon.gameObject.SetActive(true);
        confirm_pumpkin_icon.GetComponent<TweenPosition>().ResetToBegin();
        confirm_pumpkin_icon.GetComponent<TweenScale>().ResetToBegin();
    }

    public void OnKeep() {
        actionHandler.handleAction(ACTION_KEEP, null, this);
    }

    public void OnDiscard() {
        actionHandler.handleAction(ACTION_DISCARD, null, this);
    }

    public void StartAnim_select() {
        for(int i = 0; i < options.Length; ++i) {
            TweenScale scale = options[i].GetComponent<TweenScale>();
            scale.eventReceiver = gameObject;
            // Only the chosen option flips now, and its halfway callback continues the chain; the
            // others just reset and wait.
            if(i == sel - 1) {
                scale.callWhenFinished = "OnAnimHalf_select";
                scale.ResetToBegin();
                scale.Play(true);
            }
            else {
                scale.callWhenFinished = string.Empty;
                scale.ResetToBegin();
            }
        }
        if(isPrefabOption) {
            UpdateStateOption();
        }
    }

    public void OnAnimHalf_select() {
        TweenScale scale = options[sel - 1].GetComponent<TweenScale>();
        scale.callWhenFinished = "StartAnim_other";
        // Plays the flip backwards, swapping the option for its reward while it is edge-on. It
        // then goes on to StartAnim_other.
        scale.Play(false);

        rewards[sel - 1].gameObject.SetActive(true);
        pumpkins[sel - 1].gameObject.SetActive(false);
    }

    public void StartAnim_other() {
        for(int i = 0; i < options.Length; ++i) {
            TweenScale scale = options[i].GetComponent<TweenScale>();
            scale.eventReceiver = gameObject;
            if(i != sel - 1) {
                scale.callWhenFinished = "OnAnimHalf_other";
                scale.ResetToBegin();
                scale.Play(true);
                if(isPrefabOption) {
                    // Unchosen prefab options jump straight to state 2 with their particles turned
                    // off.
                    optionState[i] = 2;
                    UpdateOptionParticle(i, false);
                }
            }
        }
        if(isPrefabOption) {
            UpdateStateOption();
        }
    }

    public void OnAnimHalf_other() {
        for(int i = 0; i < options.Length; ++i) {
            if(i != sel - 1) {
                TweenScale scale = options[i].GetComponent<TweenScale>();
                // Each unchosen option flips back and then calls OpenReward; that is two calls,
                // merged by the CancelInvoke there.
                scale.callWhenFinished = "OpenReward";
                scale.Play(false);
            }
        }

        for(int i = 0; i < rewards.Count; ++i) {
            if(i != sel - 1) {
                rewards[i].gameObject.SetActive(true);
            }
        }

        for(int i = 0; i < pumpkins.Length; ++i) {
            if(i != sel - 1) {
                pumpkins[i].gameObject.SetActive(false);
            }
        }
    }

    public void StartPopUp() {
        popUpAnim.SetActive(true);
        confirmDialog.SetActive(true);
        confirm_reward.SetActive(true);
        confirm_pumpkin.SetActive(false);

        TweenPosition posTween = popUpAnim.GetComponent<TweenPosition>();
        // Converts the chosen option's world position to this view's local space and flattens z,
        // so the popup appears to grow out of the picked option.
        Vector3 from = gameObject.transform.worldToLocalMatrix.MultiplyPoint(options[sel - 1].transform.position);
        from.z = 0f;
        posTween.from = from;
        posTween.ResetToBegin();
        posTween.Play(true);

        TweenScale scaleTween = popUpAnim.GetComponent<TweenScale>();
        scaleTween.ResetToBegin();
        scaleTween.Play(true);
    }

    public void EndPopUp() {
        mask.SetActive(true);
        MainContainer.DisableTouch(false);
    }

    public void OpenCardProfile() {
        if(cardInfo != null) {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", cardInfo);
        }
    }
    public void ResetPumpkinSeedAnim() {
        confirm_pumpkin_icon.gameObject.SetActive(false);
    }
    public void BeginPumpkinSeedAnim() {
        confirm_pumpkin_icon.GetComponent<TweenPosition>().Play(true);
        confirm_pumpkin_icon.GetComponent<TweenScale>().Play(true);
    }

    public void EndPumpkinSeedAnim() {
        confirm_pumpkin_icon.gameObject.SetActive(false);
        SoundHelper.PlaySFX("UI/Minigame/KeyReceived");

        // Pulses the seed count label from 46 to 64 units and back once, while RefreshInfo writes
        // the held-back count.
        TweenScale tween = TweenScale.Begin(seedNum.gameObject, 0.2f, new Vector3(64f, 64f, 1f));
        tween.from = new Vector3(46f, 46f, 1f);
        tween.style = UITweener.Style.PingPongOnce;

        RefreshInfo(delayMiniGameVO, true);
    }

    /// <summary>
    /// 从OTA下载预设
    /// </summary>
    IEnumerator DownloadPrefabOption() {
        string optionName = "MiniGame_option_prefab_" + MiniGameProxy.miniGameID;
        // The cached bundle is reused while the OTA version stays the same; a new version
        // downloads again.
        int version = GDSProxy.Instance.GetOTAResVersion(optionName, "4");
        string url = OTA_UITexture.GetMiscResURL(optionName);
        // The previous bundle and its instances are removed first, since the static bundle field
        // holds only one.
        ReleaseBundle();
        using(WWW www = WWW.LoadFromCacheOrDownload(url, version)) {
            yield return www;
            if(www.error != null) {
                // On a download error nothing is instantiated, and prefab clicks stay ignored.
                yield break;
            }
            MiniGameView.bundle = www.assetBundle;
            GameObject prefab = MiniGameView.bundle.mainAsset as GameObject;
            if(prefab != null) {
                OnLoadPrefabComplete(prefab);
            }

            www.Dispose();
        }
    }


    /// <summary>
    /// 释放当前的AssetBundle
    /// </summary>
    public void ReleaseBundle() {
        for(int i = 0; i < miniGameOptionObj.Length; i++) {
            if(miniGameOptionObj[i] != null) {
                GameObject.Destroy(miniGameOptionObj[i]);
                miniGameOptionObj[i] = null;
            }
        }
        if(bundle != null) {
            bundle.Unload(true);
            bundle = null;
        }
    }

    public void OnLoadPrefabComplete(GameObject prefab) {
        for(int i = 0; i < miniGameOptionObj.Length; i++) {
            if(miniGameOptionObj[i] != null) {
                GameObject.Destroy(miniGameOptionObj[i]);
            }
            GameObject goObj = Instantiate(prefab) as GameObject;
            goObj.transform.parent = miniGameOptionRoot[i].transform;
            goObj.transform.localPosition = Vector3.zero;
            goObj.transform.localScale = Vector3.one;
            // The added MiniGameOption is the intended receiver for the SetState and
            // ActiveParticle messages. With DontRequireReceiver, a missing receiver is silently
            // ignored.
            goObj.AddComponent<MiniGameOption>();
            goObj.name = "OnLoadPrefabComplete_" + i;
            miniGameOptionObj[i] = goObj;
        }
        // Applies the current states at once, so options loaded after a click still show the right
        // state.
        UpdateStateOption();
    }
    private void UpdateStateOption() {
        for(int i = 0; i < optionState.Length; i++) {
            if(miniGameOptionObj[i] != null) {
                miniGameOptionObj[i].SendMessage("SetState", optionState[i], SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    private void UpdateOptionParticle(int index, bool bParticle = true) {
        miniGameOptionObj[index].SendMessage("ActiveParticle", bParticle, SendMessageOptions.DontRequireReceiver);
    }

    #region -------------------Ten_Draw-------------------

    private void ChangeGameMode() {
        // The mode is toggled only after the ten-draw view has closed.
        tenDrawsView.TenDrawClose(() => { UpdateMode(!isTen); });
    }

    /// <summary>
    /// Shows either the ten-draw panel or the three options and recomputes cost and labels for the
    /// new mode. It does nothing further before Begin has stored data.
    /// </summary>
    private void UpdateMode(bool isTen) {
        this.isTen = isTen;
        go_ten.SetActive(isTen);
        go_options.SetActive(!isTen);

        if(data != null) {
            RefreshInfo(data);
        }
    }

    /// <summary>
    /// Type 1 gives one shared texture name. Type 2 gives a numbered one, "_2" with the default id
    /// 1. Any other type, including 3, gives null.
    /// </summary>
    private string GetMiniGameIconName(int type, int id = 1) {
        string textureName = null;
        if(type == 1) {
            textureName = "MiniGame_option_" + MiniGameProxy.miniGameID;
        }
        else if(type == 2) {
            textureName = "MiniGame_option_" + MiniGameProxy.miniGameID + "_" + (id + 1);
        }
        return textureName;
    }

    private void InitTenDrawView(bool forece = false) {
        tenDrawsView.SetIcon(GetMiniGameIconName(data.type));
        tenDrawsView.ShowItem();

        if(forece) {
            UpdateMode(false);
        }
        else {
            UpdateMode(isTen);
        }
    }

    /// <summary>
    /// Returns true when gems are short and the payment screen was opened, so the caller should not
    /// draw.
    /// </summary>
    private bool CheckGemsEnough() {
        if(openPayment) {
            PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
            paymentProxy.Payouts();
        }
        return openPayment;
    }

    void OnRewardsPreviewClick() {
        ApplicationFacade.Instance.SendNotification("reward_preview_get", "1002_1");
    }

    #endregion
}
