/// <summary>
/// One reward as the server sends it: a card, an item (extra) or an equipment, and how many.
/// </summary>
public class QuestRewardNewVO
{
	public DeckItemVO card;
	public RewardItemVO extra;
	public EquipmentData equip;
	public int count;

	/// <summary>
	/// Changes the count by delta (negative to take some away).
	/// </summary>
	public void Add(int delta)
	{
		count += delta;
	}

	public void SetCount(int value)
	{
		count = value;
	}
}
