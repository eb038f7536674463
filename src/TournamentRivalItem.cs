/*
 * Tournament rival row built on ArenaRivalListItem. SetContent runs the base setup, then shows the
 * rank in the might label, switches between cost and free challenge, forces the easy frame and a
 * plain battle state, and fills either one deck rank or several. The battle button is enabled only
 * for status 0 when the caller allows it, and a click posts the rival data once CheckBattleLegal
 * passes.
 */
using UnityEngine;

public class TournamentRivalItem : ArenaRivalListItem
{
    public GameObject nodeDeckRank;
    public UILabel lbDeckRank;

    public GameObject nodeDeckRanks;
    public UILabel[] lbDeckRanks;

    public GameObject nodeChallenge;
    public GameObject go_rank;

    private void OnClickBattle()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        if (!CheckBattleLegal())
        {
            return;
        }
        ApplicationFacade.Instance.SendNotification("tournament_vs_player", data);
    }

    public override void SetContent(ArenaRivalItemVO vo, bool isglobal)
    {
        base.SetContent(vo, isglobal);
        lb_might.text = vo.rank.ToString();

        // A costType of zero or below, or exactly 4, counts as free and shows the challenge node
        // instead of the cost.
        bool bFree = vo.costType <= 0 || vo.costType == 4;
        buttonBg.SetActive(!bFree);
        lb_cost.gameObject.SetActive(!bFree);
        nodeChallenge.SetActive(bFree);
        go_rank.SetActive(vo.rank >= 0);
        go_battle.SetActive(true);
        go_win.SetActive(false);
        go_lost.SetActive(false);
        go_frame_easy.SetActive(true);
        go_frame_normal.SetActive(false);
        go_frame_hard.SetActive(false);
        go_winMask.SetActive(false);

        SetCanBattle();

        // A non-empty defDeckRanks shows one label per entry, blank past the end of the array;
        // otherwise the single deck rank label is used.
        bool bDeckRanks = vo.defDeckRanks != null && vo.defDeckRanks.Length > 0;

        if (bDeckRanks)
        {
            for (int i = 0; i < lbDeckRanks.Length; i++)
            {
                lbDeckRanks[i].text = i < data.defDeckRanks.Length ? data.defDeckRanks[i] : string.Empty;
            }
        }
        else
        {
            lbDeckRank.text = DeckRankUtil.GetDeckRank(vo.deckRank);
        }

        nodeDeckRank.SetActive(!bDeckRanks);
        nodeDeckRanks.SetActive(bDeckRanks);
    }

    /// <summary>
    /// Called with the default true after setup, and by the arena view with its battles-left and
    /// cooldown test.
    /// </summary>
    public void SetCanBattle(bool enable = true)
    {
        go_battle.GetComponent<UIImageButton>().isEnabled = data != null && data.status == 0 && enable;
    }
}
