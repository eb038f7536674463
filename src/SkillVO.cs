/// <summary>
/// A skill (team buff) as the game data and DeckProxy describe it.
/// </summary>
public class SkillVO
{
	public int skillId;
}
