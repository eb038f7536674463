using System.Collections.Generic;

/**
 * Answer of GVGService.getMyDeployedParty: the cards and party of a stronghold's defence.
 * result is the party to save (card gids per slot, 0 for an empty slot), built by IsModified.
 */
public class GvGPartyEditVO : GetCardsVO
{
	public string buildingId;
	/** the party deployed now, one entry per slot */
	public DeckItemVO[] slots;
	/** true: the defence party may be left empty */
	public bool canEmpty;

	/** client side: the card gids to save */
	public int[] result;

	/**
	 * True when no slot holds a card.
	 */
	public bool isEmpty(List<DeckItemVO> cardSlots)
	{
		for (int i = 0; cardSlots != null && i < cardSlots.Count; i++)
		{
			if (cardSlots[i] != null)
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * Builds result from cardSlots and tells whether it differs from the deployed party.
	 */
	public bool IsModified(List<DeckItemVO> cardSlots)
	{
		int count = cardSlots == null ? 0 : cardSlots.Count;
		int slotCount = slots == null ? 0 : slots.Length;
		result = new int[count > slotCount ? count : slotCount];
		bool modified = false;
		for (int i = 0; i < result.Length; i++)
		{
			DeckItemVO card = i < count ? cardSlots[i] : null;
			DeckItemVO old = i < slotCount ? slots[i] : null;
			result[i] = card == null ? 0 : card.gid;
			int oldGid = old == null ? 0 : old.gid;
			if (result[i] != oldGid)
			{
				modified = true;
			}
		}
		return modified;
	}
}
