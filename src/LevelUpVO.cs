/**
 * Set in the player info (PlayerInfo.levelup) when the player has just risen a level: the level-up
 * animation is then played.
 */
public class LevelUpVO
{
}
