using UnityEngine;

/**
 * FestivalGameService.getGameInfo / refreshGame: the festival flip game (Halloween, Christmas).
 * The rewards in order (cardsInfo), the current position (step) and the 7-star slot (star7Pos),
 * the flip and refresh prices in gems or items (costItemId, itemLeft owned), the last round's
 * states, and for Christmas the burn gauge (burnScore out of score2Burn, running down by
 * costScorePerSec while burnState). FixData copies the state into the cur* fields that the
 * views and ChristmasMediator keep up to date between answers.
 */
public class FestivalInfoVO : BaseVO
{
	public string title;
	public FestivalRewardVO[] cardsInfo;
	public int step;
	public int star7Pos;
	public int[] lastStates;

	public int gemCost;
	public int itemCost;
	public int refreshCostGems;
	public int refreshItemCost;
	public int costItemId;
	public int itemLeft;

	public bool burnState;
	public int burnScore;
	public int score2Burn;
	public float costScorePerSec;

	public int curStep;
	public int curStar7Pos;
	public bool curBurnState;
	public float curBurnScore;
	/** Time.realtimeSinceStartup when curBurnScore was last set */
	public float fixTime;
	/** set while a flip is on its way, so the gauge does not end the burn meanwhile */
	public bool burnLock;

	public void FixData()
	{
		if (cardsInfo == null)
		{
			cardsInfo = new FestivalRewardVO[0];
		}
		foreach (FestivalRewardVO reward in cardsInfo)
		{
			if (reward != null && reward.card != null)
			{
				reward.card.fixData();
			}
		}
		curStep = step;
		curStar7Pos = star7Pos;
		curBurnState = burnState;
		curBurnScore = burnScore;
		fixTime = Time.realtimeSinceStartup;
		burnLock = false;
	}
}

/**
 * FestivalGameService.playGame: the card won (null for none), the position it was flipped at,
 * the states of the flipped group and the one selected (1-based), the items left and the burn
 * state after the flip; cardsInfo when the burn state changed.
 */
public class FestivalFlipVO : BaseVO
{
	public DeckItemVO card;
	public int step;
	public int[] states;
	public int select;
	public int itemLeft;
	public bool burnState;
	public int burnScore;
	public FestivalRewardVO[] cardsInfo;

	public void FixData()
	{
		if (card != null)
		{
			card.fixData();
		}
		if (cardsInfo != null)
		{
			foreach (FestivalRewardVO reward in cardsInfo)
			{
				if (reward != null && reward.card != null)
				{
					reward.card.fixData();
				}
			}
		}
	}
}

/**
 * A slot of the festival's reward line: the card already won there, or the star of the card
 * that can still be won (0 for none).
 */
public class FestivalRewardVO
{
	public DeckItemVO card;
	public int star;
}
