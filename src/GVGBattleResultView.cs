/*
 * Fills the guild-battle summary panel: a title, both guilds' names and crests, one row per honour
 * for each guild, and a scrollable strip of rewards. Awake creates the crests and the top bar and
 * finds the reward panel once. SetContent then runs the title, guild info, honours and rewards in
 * that order on each call. Honour rows and rewards are only appended, so Clear has to remove them
 * before the next SetContent or the rows stack up. Passing mid = true gives the MVP variant, with
 * rewards hidden, shorter backgrounds and the MVP title.
 */
using System;
using UnityEngine;

using PrivetorLab.Core;

public class GVGBattleResultView : MonoBehaviour
{
    public const string ACTION_CLOSE = "action_close";

	public IActionHandler actionHandler;
    public UILabel resultTip;
    public Transform outBg;
    public Transform inBg;
    public GameObject GuildCrestPrefab;
    public UILabel leftGuildName;
    private GuildCrest leftGuildCrest;
    public UILabel rightGuildName;
    private GuildCrest rightGuildCrest;
    public GameObject GuildHonourItemPrefab;
    public Transform leftTable;
    public Transform rightTable;
    public Transform bottomTable;
    public CommonReward rewardPrefab;
    public Card cardPrefab;

    private Transform rewardPanel;             //panel of rewards

    public UILabel noRewardsLabel;
    public UILabel rewardsDropOutIncrease;

    public GVGBattleTopBar topBarPrefab;
    private GVGBattleTopBar topBar;

    void Awake()
    {
        // Crests are created only when both the prefab and the left name label are set; each sits
        // under its name label's parent at 0.4 scale.
        if (GuildCrestPrefab != null && leftGuildName != null)
        {
            leftGuildCrest = (UnityEngine.Object.Instantiate(GuildCrestPrefab) as GameObject).GetComponent<GuildCrest>();
            if (leftGuildCrest != null)
            {
                leftGuildCrest.transform.parent = leftGuildName.transform.parent;
                leftGuildCrest.transform.localScale = Vector3.one * 0.4f;
                leftGuildCrest.transform.localPosition = new Vector3(50, -40, -1.5f);
            }
            rightGuildCrest = (UnityEngine.Object.Instantiate(GuildCrestPrefab) as GameObject).GetComponent<GuildCrest>();
            if (rightGuildCrest != null)
            {
                rightGuildCrest.transform.parent = rightGuildName.transform.parent;
                rightGuildCrest.transform.localScale = Vector3.one * 0.4f;
                rightGuildCrest.transform.localPosition = new Vector3(84, -40, -1.5f);
            }
        }

        if (bottomTable != null)
        {
            // The reward panel is the bottom table's parent, which SetTitle shows or hides as a
            // whole.
            rewardPanel = bottomTable.parent;
        }

        topBar = UnityEngine.Object.Instantiate(topBarPrefab) as GVGBattleTopBar;
        topBar.transform.parent = transform;
        topBar.transform.localPosition = new Vector3(0, 0, 8);
        topBar.transform.localScale = Vector3.one;
    }

    //IMPORTANT: for mid battle period, pass in true for !!!
	public void SetContent(GVGBattleResultData data, bool mid = false)
	{
        if(data == null) {
            return;
        }

        topBar.gameObject.SetActive(false);
        topBar.SetContent(null);

        SetTitle(data, mid);
        SetBaseGuildInfo(data);
        SetHonours(data);
        SetRewards(data.rewards);
        // Shows the drop increase as a percentage; for example, 15 gives ( 15% ).
        rewardsDropOutIncrease.text = string.Format("( {0}% )",data.gvgBattleRewardsDrop);
	}

    private void SetTitle(GVGBattleResultData data, bool mid = false)
    {
        if(rewardPanel != null) {
            // The mid layout hides the rewards and shortens both backgrounds, from 536 to 390
            // inside and from 547 to 400 outside.
            if(mid) {
                rewardPanel.gameObject.SetActive(false);
                inBg.localScale = new Vector3(726, 390, 1);
                outBg.localScale = new Vector3(736, 400, 1);
            } else {
                rewardPanel.gameObject.SetActive(true);
                inBg.localScale = new Vector3(726, 536, 1);
                outBg.localScale = new Vector3(736, 547, 1);
            }
        }
        if(mid) {
            resultTip.text = DataStr.getString("gvg.battleMvpResult.title.mvp");
        } else {
            // Only win == 1 counts as a win; any other value shows the fail title.
            if (data.win == 1)
            {
                resultTip.text = DataStr.getString("gvg.resultRankTopBar.text.win");
            }
            else
            {
                resultTip.text = DataStr.getString("gvg.resultRankTopBar.text.fail");
            }
        }
    }

    private void SetBaseGuildInfo(GVGBattleResultData data)
    {
        leftGuildName.text = data.myself.guildName;
        leftGuildCrest.SetContent(data.myself.guildCrest);
        rightGuildName.text = data.enemy.guildName;
        rightGuildCrest.SetContent(data.enemy.guildCrest);
    }

    private void SetHonours(GVGBattleResultData data)
    {
        SetHonour(true, data);
        SetHonour(false, data);
    }

    private void SetHonour(bool myself, GVGBattleResultData data)
    {
        GVGBattleResultHonourVO[] honours;
        Transform table;
        if(myself) {
            honours = data.myself.honours;
            table = leftTable;
        } else {
            honours = data.enemy.honours;
            table = rightTable;
        }

        int i = 0;
        // Rows are placed 50 units apart going down, so the third honour sits at y -100; each row
        // is hooked to the table's draggable panel so it scrolls.
        foreach(GVGBattleResultHonourVO honour in honours) {
            GameObject newItem = UnityEngine.Object.Instantiate(GuildHonourItemPrefab) as GameObject;
            newItem.transform.parent = table;
            newItem.GetComponent<UIDragPanelContents>().draggablePanel = table.GetComponent<UIDraggablePanel>();
            newItem.transform.localPosition = new Vector3(-20f, -50 * i, 0);
            newItem.transform.localScale = Vector3.one;

            newItem.transform.FindChild("Name").GetComponent<UILabel>().text =
                (string.IsNullOrEmpty(honour.firstPlayerName)) ? DataStr.getString("gvg.battleMvpResult.text.nonePlayer") : honour.firstPlayerName;

            // Only the own guild's rows show a rank, with -1 shown as ---; enemy rows leave it
            // blank.
            if (myself)
            {
                newItem.transform.FindChild("Rank").GetComponent<UILabel>().text =
                    (honour.ownRank == -1) ? "---" : honour.ownRank.ToString();
            }
            else
            {
                newItem.transform.FindChild("Rank").GetComponent<UILabel>().text = string.Empty;
            }
            string score = string.Empty;
            // Scores of 1000 or more are divided by 1000 and get a k suffix before going into the
            // honour-type tip text.
            if(honour.firstPlayerScore >= 1000) {
                score = honour.firstPlayerScore / 1000 + "k";
            } else {
                score = honour.firstPlayerScore.ToString();
            }
            newItem.transform.FindChild("HonourTip").GetComponent<UILabel>().text =
                string.Format(DataStr.getString("gvg.battleMvpResult.text.honourTip." + honour.honourType), score);

            // Both the tip text key and the icon texture name are built from honourType.
            string texName = "gvg_honour_" + honour.honourType;
            newItem.transform.FindChild("honourType").GetComponent<OTA_UITexture>().SetMiscRes(texName, true, AssetPoolId.SMALL_CREST);

            newItem.transform.FindChild("Card").gameObject.SetActive(true);
            // A leader id of 0 or less gives an empty card.
            if (honour.firstPlayerLeader <= 0)
            {
                newItem.transform.FindChild("Card").GetComponent<Card>().SetContent(null);
            }
            else
            {
                newItem.transform.FindChild("Card").GetComponent<Card>().SetContent(GDSProxy.Instance.gds_GetCard(honour.firstPlayerLeader).ToDeckItemVO());
            }

            ++i;
        }     
    }

    private void SetRewards(QuestRewardNewVO[] rewards)
    {
        if(bottomTable == null)
            return;

        // The no-rewards label appears only for a single reward that holds neither a card nor an
        // extra; null rewards hide it and add nothing.
        if(rewards!=null && rewards.Length==1 && rewards[0].card == null && rewards[0].extra == null)
        {
            noRewardsLabel.gameObject.SetActive(true);
        }
        else
        {
            noRewardsLabel.gameObject.SetActive(false);
        }


        int i = 0;

        if (rewards == null)
            return;

        // i advances for every reward, even one with neither a card nor an extra, so such a reward
        // leaves a gap.
        foreach(QuestRewardNewVO reward in rewards) {
            DeckItemVO card = reward.card;
            if(card != null) {
                Card newItem = UnityEngine.Object.Instantiate(cardPrefab) as Card;
                newItem.transform.parent = bottomTable;
                newItem.transform.localScale = Vector3.one * 0.84f;
                // Cards step 125 units from x 70, so the third sits at 320; extras step 100 units
                // from x 90 and sit lower.
                newItem.transform.localPosition = new Vector3(70 + i * 125, -56, -4);
                newItem.SetContent(card);

                if (newItem.lb_num != null)
                {
                    newItem.lb_num.text = "x" + reward.count;
                    newItem.lb_num.transform.localScale = new Vector3(40f, 40f, 1f);
                }
                newItem.lb_name.gameObject.SetActive(false);
            } else if(reward.extra != null) {
                CommonReward newItem = UnityEngine.Object.Instantiate(rewardPrefab) as CommonReward;
                newItem.transform.parent = bottomTable;
                newItem.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = bottomTable.GetComponent<UIDraggablePanel>();
                newItem.transform.localScale = Vector3.one;
                newItem.transform.localPosition = new Vector3(90 + i * 100, -80, -4);
                newItem.SetContentCustomly(reward.extra.type, reward.extra.subtype, reward.count);
                newItem.openCardProfile = false;
            }
            ++i;
        }
        // Scrolls the panel back to its start after the new items are added.
        bottomTable.GetComponent<UIDraggablePanel>().ResetPosition();
        
    }

    private void Close(GameObject obj)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(ACTION_CLOSE, null, this);
        }
    }

    /// <summary>
    /// The mediator calls this on switch-out, so the next SetContent starts with empty tables.
    /// </summary>
    public void Clear()
    {
        DestoryChild(leftTable);
        DestoryChild(rightTable);
        DestoryChild(bottomTable);
    }

    private void DestoryChild(Transform parent)
    {
        if (parent != null)
        {
            while (parent.childCount > 0)
            {
                // DestroyImmediate detaches the child at once. Destroy waits until the end of the
                // frame, so childCount would not drop and this loop would not end.
                DestroyImmediate(parent.GetChild(0).gameObject);
            }
        }
    }
}
