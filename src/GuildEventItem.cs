/*
 * Renders one line of the guild event feed. SetContent picks a localized text key from the event
 * type, replaces some actor entries with localized names, and puts the time since the event in
 * front of the text. Some event types store a card id in keyData, and clicking the item then opens
 * the card browser for that deck item. Static helpers map title, join-rule and event-type codes to
 * text keys.
 */
using UnityEngine;

public class GuildEventItem : MonoBehaviour
{
    public UILabel eventLabel;

    public enum ForwardType
    {
        Card,
        TypeCount
    }

    /// <summary>
    /// Never assigned anything other than Card, which is also the enum's default value. The click
    /// check therefore depends on keyData alone.
    /// </summary>
    private ForwardType eType;
    private string keyData;


    public static int indexInList = 0;

    // Use this for initialization
    void Start ()
    {
        UIEventListener.Get (gameObject).onClick = new UIEventListener.VoidDelegate (OnItemClicked);
    }

    void OnItemClicked (GameObject go)
    {
        // Only acts when an event has stored a card id. keyData must parse as an int, or
        // Convert.ToInt32 throws.
        if (eType == ForwardType.Card && keyData != null && keyData.Length > 0) {
            DeckItemVO deck = GDSProxy.Instance.gds_GetDeckItemVO (System.Convert.ToInt32 (keyData));
            ApplicationFacade.Instance.SendNotification ("showCardBrowser", deck);
        }
    }

    /// <summary>
    /// Code "1" is leader and "2" is officer. Any other value, including null, falls back to
    /// member.
    /// </summary>
    public static string GetTitleByType (string type)
    {
        if (type == "1") {
            return DataStr.getString ("guild.title.leader");
        } else if (type == "2") {
            return DataStr.getString ("guild.title.officer");
        } else {
            return DataStr.getString ("guild.title.member");
        }
    }

    /// <summary>
    /// Code "1" lets anyone join and "2" needs approval. Every other value is treated as
    /// invite-only.
    /// </summary>
    public static string GetJoinRuleByType (string type)
    {
        if (type == "1") {
            return DataStr.getString ("guild.rule.anyone");
        } else if (type == "2") {
            return DataStr.getString ("guild.rule.approval");
        } else {
            return DataStr.getString ("guild.rule.invite");
        }
    }

    public void SetDate (string date)
    {
        if (date != null && date.Length > 0) {
            // The date is wrapped in angle brackets between blank lines. Null or empty dates leave
            // the label unchanged.
            PrideRo.Utils.SetLabel (eventLabel, string.Format ("\n\n<{0}>\n ", date));
        }
    }

    private string GetCardNameByID (string id)
    {
        string cardName = string.Empty;
        cardName = "card.name." + id; 
        return DataStr.getString (cardName);
    }

    /// <summary>
    /// An age of a day or more is shown as whole days, rounded down: 2.7 days becomes 2. A shorter
    /// age shows the event's local clock time instead.
    /// </summary>
    public string GetDateSpan (int create)
    {
        System.DateTime dtnow = System.DateTime.UtcNow;
        System.DateTime dt = PrideRo.Utils.fromUnixTime_UTC (create);
        System.TimeSpan ts = dtnow - dt;
        int dayCount = 0;
        string result = string.Empty;

        if (ts.TotalDays >= 1) {
            dayCount = Mathf.FloorToInt ((float)ts.TotalDays);
            result = DataStr.getString ("guild.members.lastLogin_ago", dayCount);
        } else {
            string t = PrideRo.Utils.FromUnixTime (create).ToLocalTime ().ToShortTimeString ();
            result = t;
        }
        return (result);

    }

    /// <summary>
    /// Types not listed here, such as 13 to 15 or 17 and above, return an empty key.
    /// </summary>
    public static string GetKeyByEventType (int type)
    {
        string key = string.Empty;
        switch (type) {
        case 1:
                key = "guild.feeds.create";
                break;
        case 2:
                key = "guild.feeds.join";
                break;
        case 3:
                key = "guild.feeds.left";
                break;
        case 4:
                key = "guild.feeds.kick";
                break;
        case 5:
                key = "guild.feeds.promote";
                break;
        case 6:
                key = "guild.feeds.demote";
                break;
        case 7:
                key = "guild.feeds.joinRuleChange";
                break;
        case 8:
                key = "guild.feeds.editAnnounce";
                break;
        case 9:
                key = "guild.feeds.summon";
                break;
        case 11:
                key = "guild.feeds.disband";
                break;
        case 12:
                key = "guild.feeds.unDisband";
                break;
        case 10:
                key = "guild.feeds.find";
                break;
        case 16:
                key = "guild.feeds.editDescription";
                break;
        }
        return (key);
    }

    void OnDistory ()
    {
        indexInList = 0;
    }

    /// <summary>
    /// The e.actor array is changed in place, so the caller's event object keeps the localized
    /// values afterwards. Any exception, for example from a short actor array or a failed
    /// int.Parse, is caught. The label then keeps whatever was assigned before the throw, which is
    /// empty if the first assignment failed.
    /// </summary>
    public void SetContent (GuildEvent e)
    {
        string label = string.Empty;
        try {
            string key = string.Empty;
            switch (e.type) {
            case 1:
                    key = "guild.feeds.create";
                    break;
            case 2:
                    key = "guild.feeds.join";
                    break;
            case 3:
                    key = "guild.feeds.left";
                    break;
            case 4:
                    key = "guild.feeds.kick";
                    break;
            case 5:
                    key = "guild.feeds.promote";
                    e.actor [2] = GetTitleByType (e.actor [2]);
                    break;
            case 6:
                    key = "guild.feeds.demote";
                    e.actor [2] = GetTitleByType (e.actor [2]);
                    break;
            case 7:
                    key = "guild.feeds.joinRuleChange";
                    e.actor [1] = GetJoinRuleByType (e.actor [1]);
                    break;
            case 8:
                    // Type 8 returns before the label is set, so the item keeps its previous text.
                    return;
                case 9:
                    // The card link is set only when the card id is non-empty. Type 10 below sets
                    // it without that check.
                    if (e.actor [1] != null && e.actor [1].Length > 0) {
                        eType = ForwardType.Card;
                        keyData = e.actor [1];
                    }
				key = "guild.feeds.summon";
				e.actor [1] = DataStr.getString ("card.name." + e.actor [1]);
                    break;
            case 11:
                    key = "guild.feeds.disband";
                    break;
            case 12:
                    key = "guild.feeds.unDisband";
                    break;
            case 10:
                    key = "guild.feeds.find";
                    eType = ForwardType.Card;
                    keyData = e.actor [1];
                e.actor [1] = DataStr.getString ("card.name." + e.actor [1]);
                    break;
                case 13:
                key = "guild.feeds.scrollFound";
				e.actor [1] = DataStr.getString ("item.name." + e.actor [1]);
                break;
            case 14:
                    key = "guild.feeds.bossStart";
                    // For type 14 the linked card is actor[2], while actor[1] holds the boss name.
                    if (e.actor [2] != null && e.actor [2].Length > 0) {
                        eType = ForwardType.Card;
                        keyData = e.actor [2];
                    }
                    e.actor [1] = DataStr.getString ("boss.name." + e.actor [1]);
                    break;
            case 15:
                    key = "mail.bossEnd.body";
                    e.actor [0] = DataStr.getString ("boss.name." + e.actor [0]);
                    e.actor [1] = DataStr.getString ("guild.boss.result_" + e.actor [1]);
                    break;
            case 16:
				key = "guild.feeds.editDescriptions";
				break;
            case 17:
				key = "guild.feeds.editDescriptions";
				break;
            case 18:
                // The two values are compared as integers: 3 to 5 reads as league up, while 5 to 3
                // or an equal pair reads as league down.
                if (int.Parse (e.actor [0]) < int.Parse (e.actor [1])) {
                    key = "guild.feeds.leagueUp";
                } else {
                    key = "guild.feeds.leagueDown";
                }
                e.actor [0] = DataStr.getString ("guild.leaguepreseason.leaguename" + e.actor [0]);
                e.actor [1] = DataStr.getString ("guild.leaguepreseason.leaguename" + e.actor [1]);
                break;
            default:
                    break;
            }

            // The key is formatted with the rewritten actor array, and the date span is then put
            // in front with two spaces between them.
            label = DataStr.getString (key, e.actor);
            label = GetDateSpan (e.create) + "  " + label;
        } catch (System.Exception) {
        }
        PrideRo.Utils.SetLabel (eventLabel, label);
    }
}
