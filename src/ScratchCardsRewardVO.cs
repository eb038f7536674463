/**
 * Answer of ScratchCardsService.claim: the card won and the next card to scratch.
 */
public class ScratchCardsRewardVO : BaseVO
{
	public RewardBaseVO[] reward;
	/** the next card, 0 when none */
	public int nextCardId;
}
