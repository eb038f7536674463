/**
 * Answer of DuelService.getUserNew: whether the duel side button shows its "new" tip.
 */
public class PlayerBattleToolBarStatus : BaseVO
{
	/// <summary>
	/// True shows the tip; false hides it.
	/// </summary>
	public bool duelNew;
}
