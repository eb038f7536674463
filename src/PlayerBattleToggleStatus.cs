/**
 * Tab of the player's own duel records (sent as the notification type): matches, bets, reports.
 */
public enum PlayerBattleToggleStatus
{
	One = 0,
	Two = 1,
	Three = 2,
}
