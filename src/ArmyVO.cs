/**
 * One squad in a battle: its cards (up to four soldiers) and its status at the start of the fight.
 */
public class ArmyVO
{
	public ArmyCardVO[] cards;
	public ArmyStatusVO status;

	public class ArmyStatusVO
	{
		public int ATK;
		public int HP;
		public int maxHP;
	}
}
