/*
 * Copies a guild's name and its win and loss counts from the VO into three labels.
 */
using UnityEngine;

public class PGuildItem : MonoBehaviour {

    public UILabel l_name;
    public UILabel l_win;
    public UILabel l_lose;

    public void SetInfo(GuildWarSimpleInfoVO vo)
    {
        l_name.text = vo.name;
        l_win.text = vo.win.ToString();
        l_lose.text = vo.lose.ToString();
    }

}
