using System.Collections.Generic;

/** Shows cards got outside a gacha (e.g. with a store offer) in the gacha summary. */
public static class GachaSummaryExtersion
{
	/** cardIds: one entry per card got (a card got twice is listed twice). */
	public static void ShowGachaSummary(int[] cardIds)
	{
		if (cardIds == null || cardIds.Length == 0)
		{
			return;
		}
		List<DeckItemVO> cards = new List<DeckItemVO>();
		foreach (int id in cardIds)
		{
			GDS_CardVO gds = GDSProxy.Instance.gds_GetCard(id);
			if (gds != null)
			{
				cards.Add(gds.ToDeckItemVO());
			}
		}
		if (cards.Count == 0)
		{
			return;
		}
		GachaResultVO vo = new GachaResultVO();
		vo.drop = new DropVO();
		vo.drop.cardList = cards.ToArray();
		ApplicationFacade.Instance.SendNotification("module_gacha_summary_onlyshow", vo);
	}
}
