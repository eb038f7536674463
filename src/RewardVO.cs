/// <summary>
/// A group of rewards from the server: cards and items.
/// </summary>
public class RewardVO
{
	public DeckItemVO[] card;
	public RewardItemVO[] extra;

	public int CardCount()
	{
		return card == null ? 0 : card.Length;
	}

	public int ExctraCount()
	{
		return extra == null ? 0 : extra.Length;
	}

	public int RewardCount()
	{
		return CardCount() + ExctraCount();
	}
}
