/**
 * Answer of a duel bet, challenge or fight: the changed entries the player battle view refreshes.
 */
public class PlayerBattleRefreshVo : BaseVO
{
}
