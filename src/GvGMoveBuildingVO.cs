/**
 * A building moved in the guild base, sent to GuildBaseService.saveBase as text (ToString), comma separated.
 */
public class GvGMoveBuildingVO
{
}
