/*
 * List row for one TArenaItem that shows its season name; its view click finds the
 * TournamentHistory parent and hands itself over, or does nothing when there is no such parent.
 */
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;

public class TournamentHistoryItem : MonoBehaviour {
	public UILabel l_name;
    public UIImageButton btn_view;
    public UISprite bg;
    public IActionHandler actionHander;
    public TArenaItem data;

    public virtual void SetContent(TArenaItem vo)
    {
        data = vo;
        Utils.SetLabel(l_name, vo.seasonname);
    }

    protected void onViewClick()
    {
        TournamentHistory thistory = NGUITools.FindInParents<TournamentHistory>(this.gameObject);
        if (thistory != null)
        {
            thistory.OnViewTournament(this);
        }
    }
}
