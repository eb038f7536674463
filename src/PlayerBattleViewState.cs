/**
 * The tab of the player battle view an answer refreshes (sent by name as the notification type).
 */
public enum PlayerBattleViewState
{
	Match,
	KnightLevel,
	Challenge,
}
