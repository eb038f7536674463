/**
 * A card of a squad in a battle (ArmyVO.cards), shown by a Soldier.
 */
public class ArmyCardVO : DeckItemVO
{
}
