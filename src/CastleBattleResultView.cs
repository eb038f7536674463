/*
 * Fills a siege-result panel from one CastleBattleResultVO. SetContent stores the value object and
 * then runs four steps in order: the header, whose win or lose text depends on which side the
 * player fought on; the top-three ranking column; the wall, guards and lord status column; and a
 * rebuilt row of reward objects. Each step reads only the stored data, except that the player's
 * own pvp comes from PlayerInfoProxy. SetContent must run before any step, because each one
 * dereferences data directly.
 */
using UnityEngine;

public class CastleBattleResultView : MonoBehaviour {
    public UISprite factionIcon;
    public UILabel castleLabel;
    public UILabel factionLabel;
    public UILabel wallTimeLabel;
    public UILabel guardsTimeLabel;
    public UILabel lordProcessLabel;
    public UILabel top3Label;
    public UILabel pvpLabel;
    public UILabel rankLabel;
    public Card[] top3Card;
    public UILabel[] top3Pvp;
    public UISprite[] top3Faction;
    public UILabel attackersNumLabel;
    public UILabel defendersNumLabel;
    public UILabel wallStatusLabel;
    public UILabel guardsStatusLabel;
    public UILabel lordStatusLabel;
    public UILabel combatTimeLabel;
    public Transform bottomParent;
    public Card cardPrefab;
    public ItemObj itemObjPrefab;

    public PrivetorLab.Core.IActionHandler actionHandler;

    /// <summary>
    /// The result being shown. Only SetContent assigns it, and every Show step below reads from it.
    /// </summary>
    private CastleBattleResultVO data;
    public void SetContent(CastleBattleResultVO vo) {
        data = vo;
        ShowTopInfo();
        ShowCenterLeftInfo();
        ShowCenterRight();
        ShowRewards();
    }

    private void ShowTopInfo() {
        // friendly picks the defender wording and anything else the attacker wording. success then
        // picks win or lose within that side, so there are four possible header texts.
        if (data.friendly) {
            if (data.success) {
                castleLabel.text = DataStr.getString("castle.result.defense_win");
            } else {
                castleLabel.text = DataStr.getString("castle.result.defense_lose");
            }
            // The format string receives the castle name, which is looked up by castleId converted
            // to a string.
            factionLabel.text = string.Format(DataStr.getString("caslte.result.combatName_defense"), CastleMarcher.GetCastleName(data.castleId.ToString()));
        } else {
            if (data.success) {
                castleLabel.text = DataStr.getString("castle.result.attacker_win");
            } else {
                castleLabel.text = DataStr.getString("castle.result.attacker_lose");
            }
            factionLabel.text = string.Format(DataStr.getString("caslte.result.combatName_attack"), CastleMarcher.GetCastleName(data.castleId.ToString()));
        }
        // After the sprite is swapped, MakePixelPerfect resizes the icon to the new sprite's
        // native size.
        factionIcon.spriteName = CastleMarcher.GetCastleClanSprite(data.ownClan);
        factionIcon.MakePixelPerfect();
        wallTimeLabel.text = data.wallTime;
        guardsTimeLabel.text = data.guardsTime;
        lordProcessLabel.text = data.lordProgress;
    }

    private void ShowCenterLeftInfo() {
        if (data.friendly) {
            top3Label.text = DataStr.getString("caslte.result.top3Defender");
        } else {
            top3Label.text = DataStr.getString("caslte.result.top3Attacker");
        }
        // Players beyond the number of card slots are skipped. top3Pvp and top3Faction are indexed
        // with the same i, so they need at least as many entries as top3Card.
        for (int i = 0; i < data.topPlayerInfo.Length; i++) {
            if (i < top3Card.Length) {
                top3Card[i].SetContent(data.topPlayerInfo[i].cardData, null, false);
                top3Pvp[i].text = data.topPlayerInfo[i].pvp.ToString();
                top3Faction[i].spriteName = CastleMarcher.GetCastleClanSprite(data.topPlayerInfo[i].ownClan, true);
                top3Pvp[i].transform.parent.gameObject.SetActive(true);
            }
        }
        // Hides the leftover slots by deactivating the parent of each pvp label. For example, one
        // player and three cards hides slots 1 and 2. If there are more players than slots, this
        // loop does not run.
        for (int i = data.topPlayerInfo.Length; i < top3Card.Length; i++) {
            top3Pvp[i].transform.parent.gameObject.SetActive(false);
        }
        // This is the current player's pvp from PlayerInfoProxy, not a value taken from the
        // result.
        pvpLabel.text = PlayerInfoProxy.GetPlayerInfo().pvp.ToString();
        rankLabel.text = string.Format(DataStr.getString("castle.result.yourRank"), data.rank);
    }

    private void ShowCenterRight() {
        attackersNumLabel.text = data.attackers.ToString();
        defendersNumLabel.text = data.defenders.ToString();
        combatTimeLabel.text = data.combatTime;
        // Each status is read as a percentage. Zero or less shows the destroyed text, 100 or more
        // shows safe, and anything between shows the damaged text with the number; for example, 45
        // is formatted into the damaged string. Guards and lord follow the same three-way rule.
        if (data.wallStatus <= 0) {
            wallStatusLabel.text = DataStr.getString("castle.result.defense_dead_wall");
        } else {
            if (data.wallStatus >= 100) {
                wallStatusLabel.text = DataStr.getString("castle.result.defense_safe");
            } else {
                wallStatusLabel.text = string.Format(DataStr.getString("castle.result.defense_damaged"), data.wallStatus);
            }
        }
        if (data.guardsStatus <= 0) {
            guardsStatusLabel.text = DataStr.getString("castle.result.defense_dead_guards");
        } else {
            if (data.guardsStatus >= 100) {
                guardsStatusLabel.text = DataStr.getString("castle.result.defense_safe");
            } else {
                guardsStatusLabel.text = string.Format(DataStr.getString("castle.result.defense_damaged"), data.guardsStatus);
            }
        }
        if (data.lordStatus <= 0) {
            lordStatusLabel.text = DataStr.getString("castle.result.defense_dead_lord");
        } else {
            if (data.lordStatus >= 100) {
                lordStatusLabel.text = DataStr.getString("castle.result.defense_safe");
            } else {
                lordStatusLabel.text = string.Format(DataStr.getString("castle.result.defense_damaged"), data.lordStatus);
            }
        }
    }
    private void ShowRewards() {
        // Layout constants in the parent's local units: each item is 80 wide, the row sits at y
        // -70, and items are scaled to 0.8.
        int itemWidth = 80;
        int startY = -70;
        Vector3 scale = new Vector3(0.8f, 0.8f, 1f);
        // Declared as float so that the spacing division below is done in floating point.
        float allItemsNum = data.card.Length + data.extra.Length;
        // Shares the room left in a 766-unit row evenly among the items. With 3 items, (766 - 240)
        // / 3 ≈ 175.3, so each step is ≈ 255.3. With no rewards the float division yields infinity
        // without throwing, and neither loop uses the value.
        float itemSpace = (766 - itemWidth * allItemsNum) / allItemsNum;
        int itemOrder = 0;
        // There is no increment. DestroyImmediate removes the child at once, so index 0 always
        // points at the next remaining child until none are left.
        for (int i = 0; i < bottomParent.childCount; ) {
            DestroyImmediate(bottomParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < data.card.Length; i++) {
            // The counter is incremented before use, so the first item sits one full step from x =
            // 0. Extras continue the same counter after the cards.
            itemOrder++;
            Card cardObj = Instantiate(cardPrefab) as Card;
            // Assigning transform.parent keeps the world position, which is why localPosition and
            // scale are set afterwards.
            cardObj.transform.parent = bottomParent;
            cardObj.transform.localPosition = new Vector3(itemOrder * (itemSpace + itemWidth), startY);
            cardObj.transform.localScale = scale;
            cardObj.SetContent(data.card[i], null, false);
        }
        for (int i = 0; i < data.extra.Length; i++) {
            itemOrder++;
            ItemObj itemObj = Instantiate(itemObjPrefab) as ItemObj;
            itemObj.transform.parent = bottomParent;
            itemObj.transform.localPosition = new Vector3(itemOrder * (itemSpace + itemWidth), startY);
            itemObj.transform.localScale = scale;
            itemObj.SetContent(data.extra[i]);
        }
    }
}
