/**
 * A reward as the server sends it: cards and items.
 */
public class QuestRewardVO
{
	/// <summary>
	/// The cards given; the non-card items come in extra.
	/// </summary>
	public DeckItemVO[] card;
	public RewardItemVO[] extra;
}
