using UnityEngine;

/**
 * The card evolve screen.
 */
public class CardEvolveView : MonoBehaviour
{
	/** the share of its HP and ATK the card passes on when evolved (e.g. 0.05 for 5%) */
	public static float GetEvolveAdditionValue(DeckItemVO card)
	{
		if (card == null || card.HP <= 0)
		{
			return 0f;
		}
		return card.getBonusHP() / card.HP;
	}
}
