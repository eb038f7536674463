/// <summary>
/// Holds the string constant naming the random arena tournament type.
/// </summary>
public class TournamentType
{
	public const string RANDOM_ARENA = "RandomArena";
}
