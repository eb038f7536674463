/*
 * Fills one row of the quest area list from a QuestAreaVO. Each call first hides all four content
 * roots, then shows only the root that matches questType (city event, world boss, normal or boss)
 * and fills its labels, icons and reward slots. The background follows the global quest mode in
 * PlayerPrefsProxy. The last vo and highlight are kept so that OnEnable can redraw the row when it
 * becomes active again. Clicks are passed on through clickHandler, except for boss rows that have
 * no limit data.
 */
using System;
using UnityEngine;

public class AreaListItemView : MonoBehaviour
{
    [Header("Background")]
    public GameObject normalBackground;
    public GameObject nightmareBackground;
    public GameObject normalHighlight;

    [Header("Roots")]
    public GameObject normalQuestRoot;
    public GameObject bossQuestRoot;
    public CityEventAreaItemView cityEventAreaItem;
    public GameObject worldBossRoot;

    [Header("World Boss")]
    public UILabel worldBossAreaName;
    public UILabel worldBossActionCost;
    public CommonReward[] worldBossDrops;
    public ABPPotionIcon worldBossIcon;

    [Header("Normal")]
    public UILabel areaName;
    public UILabel percent;
    public UISlider progress;
    public UILabel actionCost;
    public Card[] cards;
    public ABPPotionIcon icon;

    [Header("Boss")]
    public UILabel bossName;
    public UILabel bossDesc;
    public OTA_UITexture bossIcon;
    public CommonReward[] rewards;

    public event EventHandler<EventArgs> clickHandler;

    /// <summary>
    /// Last content passed to SetContent; together with highlight it lets OnEnable redraw the row
    /// without the caller supplying it again.
    /// </summary>
    public QuestAreaVO vo;
    public bool highlight;

    /// <summary>
    /// Re-runs SetContent on activation, so the row picks up the quest mode that is current at that
    /// moment.
    /// </summary>
    void OnEnable()
    {
        if (vo != null)
        {
            SetContent(vo, highlight);
        }
    }

    public void SetContent(QuestAreaVO obj, bool bHighlight = false)
    {
        vo = obj;
        highlight = bHighlight;
        normalBackground.SetActive(PlayerPrefsProxy.crtQuestMode != QuestMode.EQM_Nightmare);
        nightmareBackground.SetActive(PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare);
        // Every root is hidden before one is chosen, so a reused row never keeps the previous
        // type's root; a questType matching none of the branches leaves only the background
        // visible.
        normalQuestRoot.SetActive(false);
        bossQuestRoot.SetActive(false);
        cityEventAreaItem.gameObject.SetActive(false);
        worldBossRoot.SetActive(false);

        if (vo.questType == QuestType.cityEvent)
        {
            cityEventAreaItem.gameObject.SetActive(true);

            cityEventAreaItem.SetContent(obj);
        }
        else if (vo.questType == QuestType.worldBoss)
        {
            worldBossRoot.SetActive(true);
            worldBossIcon.SetContent(true);

            worldBossAreaName.text = vo.extraAreaInfo.name;
            worldBossActionCost.text =  "-" + vo.costAP;

            // Shows one drop per slot and hides the rest; with 3 slots and 2 drops the third is
            // hidden, and with null drops all slots are hidden.
            for (int i = 0; i < worldBossDrops.Length; i++)
            {
                if(vo.extraAreaInfo.drops != null && i < vo.extraAreaInfo.drops.Length)
                {
                    worldBossDrops[i].gameObject.SetActive(true);
                    worldBossDrops[i].SetContent(vo.extraAreaInfo.drops[i]);
                }
                else
                {
                    worldBossDrops[i].gameObject.SetActive(false);
                }
            }
        }
        else if (vo.questType == QuestType.NormalQuest)
        {
            normalQuestRoot.SetActive(true);
            normalHighlight.SetActive(highlight);
            icon.SetContent(true);

            // Takes the text after the last underscore as the area number; for an id of "2_5" the
            // label becomes "6 " plus the name. With no underscore, LastIndexOf returns -1 and the
            // whole id is parsed. If parsing fails, only the name is shown.
            string id = obj.id.Substring(obj.id.LastIndexOf("_") + 1);
            int index = 0;
            if (Int32.TryParse(id, out index))
            {
                areaName.text = (index + 1) + " " + DataStr.getString("quest.map.name." + obj.id);
            }
            else
            {
                areaName.text = DataStr.getString("quest.map.name." + obj.id);
            }
            percent.text = obj.progress + "%";
            // The slider takes progress divided by 100, so a progress of 50 gives 0.5.
            progress.sliderValue = obj.progress / 100f;
            actionCost.text = "-" + obj.costAP;
            // The first totalReward slots are shown. Those that have an entry in obj.card show
            // that card id, which int.Parse reads and throws on if it is not numeric. The
            // remaining shown slots get id 0 with false, and slots beyond totalReward are hidden.
            for (int i = 0; i < cards.Length; i++)
            {
                if (i < obj.totalReward)
                {
                    cards[i].gameObject.SetActive(true);
                    if (obj.card != null && i < obj.card.Length)
                    {
                        cards[i].setSmallCardId(int.Parse(obj.card[i]));
                    }
                    else
                    {
                        cards[i].setSmallCardId(0, false);
                    }
                }
                else
                {
                    cards[i].gameObject.SetActive(false);
                }
            }
        }
        else if (vo.questType == QuestType.boss)
        {
            bossQuestRoot.SetActive(true);
            normalHighlight.SetActive(highlight);
            // Without limit data the boss root is still shown, but its icon, labels and reward
            // slots are not updated by this call; the same applies to the reward slots when
            // newDrop is null.
            if (obj.limit != null)
            {
                // The OTA resource version is looked up by card image id, with "0" as the default,
                // and is passed to SetCardRes so the matching card texture is loaded.
                int otaVer = GDSProxy.Instance.GetOTAResVersion(obj.limit.cardImgID.ToString(), "0");
				bossIcon.SetCardRes(obj.limit.cardImgID.ToString(), Card.CardSizeT.SIZE_126_126, otaVer, AssetPoolId.CARD_126);
                bossName.text = DataStr.getString("boss.name." + obj.limit.bossId);
                bossDesc.text = DataStr.getString("boss.desc." + obj.limit.bossId);
                if (obj.limit.newDrop != null)
                {
                    int newDropNum = obj.limit.newDrop.Length;
                    for (int i = 0; i < rewards.Length; i++)
                    {
                        if (i < newDropNum)
                        {
                            rewards[i].gameObject.SetActive(true);
                            rewards[i].SetContent(obj.limit.newDrop[i]);
                        }
                        else
                        {
                            rewards[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    void OnClick()
    {
        // Boss rows without limit data ignore clicks. For every other row clickHandler must have a
        // subscriber, which AreaListView adds when it creates the row.
        if (vo.questType == QuestType.boss && vo.limit == null)
        {
            return;
        }

        clickHandler(this, new EventArgs());
    }
}
