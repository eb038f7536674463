/*
 * Shows one arena entry in a lobby list: its name, countdown and player count, plus a selection
 * marker, and it forwards clicks to subscribers of itemClickHandler. SetContent fills the labels
 * and, when the countdown is non-zero, schedules doExpire after that many seconds, which marks the
 * arena expired and tells the lobby to refresh.
 */
using System;
using PrideRo;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 相当于PVEMapEntry 和 EventMapEntry结合：但组件全都参数化了
/// </summary>
public class ArenaEntrance : MonoBehaviour
{
    public event EventHandler<SimpleEventArgs> itemClickHandler;

    public UILabel lb_name;
    public UILabel lb_downcount;
    public UILabel lb_playerCount;
    public UISprite sp_array;

    public SmallArenaVO data;


    private void OnClick()
    {
        if (itemClickHandler != null)
        {
            // Raised with null event args, so listeners identify the entry by the sender.
            itemClickHandler(this, null);
        }
    }

    public void MarkAsSelected(bool flag)
    {
        sp_array.gameObject.SetActive(flag);
    }

    public void doExpire()
    {
        // Status 2 and a zero countdown are written before the notification, so listeners read the
        // updated data.
        data.arenaStatus = 2;
        data.downCount = 0;
        ApplicationFacade.Instance.SendNotification("pvp_lobby_entrance_expire_update");
    }


    public void SetContent(SmallArenaVO vo)
    {
        data = vo;

        Utils.SetLabel(lb_name, vo.name);
        // Global arenas get a larger yellow name with a localized suffix.
        if (vo.isGlobal)
        {
            lb_name.color = Color.yellow;
            lb_name.transform.localScale = new Vector3(28f, 28f, 1);
            lb_name.text += " (" + DataStr.getString("GlobalArena.name") + ")";
        }
        else
        {
            lb_name.color = Color.white;
            lb_name.transform.localScale = new Vector3(24f, 24f, 1);
        }

        int count = vo.downCount;

        Utils.SetLabel(lb_downcount, Utils.FormatDowncount(count, false));
        Utils.SetLabel(lb_playerCount, vo.playerCount);
        if (count != 0)
        {
            // Invoke counts in seconds, so a countdown of 120 calls doExpire two minutes later.
            Invoke("doExpire", count);
        }
    }

    void OnDestory()
    {
        CancelInvoke("doExpire");
    }

    private string _getFormatString(int t)
    {
        string str = t < 10 ? "0" + t : "" + t;
        return str;
    }
}
