/*
 * Switches the claim panel between three states from a CastleInfoVO. A claimed castle shows the
 * table of claims, an unclaimed castle the player may claim shows the claim button, and otherwise
 * an info panel is shown.
 */
using UnityEngine;

public class CastleClaimView : CastleBaseView {
    public GameObject claimButton;
    public GameObject claimTable;
    public CastleClaimItem[] items;
    public GameObject claimInfo;

    public override void ShowView(CastleInfoVO vo) {
        base.ShowView(vo);
        if (vo.isClaimed) {
            claimButton.SetActive(false);
            claimTable.SetActive(true);
            SetItems(vo);
            claimInfo.SetActive(false);
        } else {
            if (vo.canClaim) {
                claimButton.SetActive(true);
                claimInfo.SetActive(false);
            } else {
                claimButton.SetActive(false);
                claimInfo.SetActive(true);
            }
            claimTable.SetActive(false);
        }
    }

	/// <summary>
	/// Fills the fixed row components in the order of vo.claimItems. Entries beyond the row count
	/// are ignored and unused rows are hidden. When claimItems is null, the rows keep whatever they
	/// showed before.
	/// </summary>
	private void SetItems(CastleInfoVO vo){
		CastleClaimItemVO[] ilist = vo.claimItems;
		if(ilist != null)
		{
			for(int i=0;i<ilist.Length;i++)
			{
				if(i < items.Length)
				{
					items[i].SetContent(ilist[i]);
				}
			}
			for(int i=ilist.Length;i<items.Length;i++)
			{
				items[i].gameObject.SetActive(false);
			}
		}
	}
}
