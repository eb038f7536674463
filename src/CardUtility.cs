/**
 * Card rules shared by the card screens.
 */
public static class CardUtility
{
	/**
	 * The card that evolving father with mother gives: father's next evolve form, with the HP and ATK both
	 * cards pass on added to its own. resetLevel: the new card starts at level 1 (as after a real evolve),
	 * else it keeps father's level. Returns father when it cannot evolve.
	 */
	public static DeckItemVO CalcEvolveValue(DeckItemVO father, DeckItemVO mother, bool resetLevel)
	{
		GDS_CardVO fatherGDS = GDSProxy.Instance.gds_GetCard(father.id);
		if (fatherGDS == null || fatherGDS.nextEvolve == 0)
		{
			return father;
		}
		DeckItemVO result = GDSProxy.Instance.GetCardDeckItemVO(fatherGDS.nextEvolve);
		if (result == null)
		{
			return father;
		}
		result.gid = father.gid;
		result.level = resetLevel ? 1 : father.level;
		result.exp = 0;
		result = GDSProxy.Instance._Update_HP_ATK(result);
		result.HP += (int)(father.getBonusHP() + (mother != null ? mother.getBonusHP() : 0f));
		result.ATK += (int)(father.getBonusATK() + (mother != null ? mother.getBonusATK() : 0f));
		return result;
	}
}
