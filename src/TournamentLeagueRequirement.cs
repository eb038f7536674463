/// <summary>
/// A requirement: a type string and its string parameters.
/// </summary>
public class TournamentLeagueRequirement
{
	public string requireType;
	public string[] requireParam;
}
