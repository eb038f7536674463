/**
 * A building moved in the guild base, sent to GuildBaseService.saveBase as text (ToString), comma separated.
 */
public class GvGMoveBuildingVO
{
	public int index;
	public int xPosition;
	public int yPosition;

	/** "index:x:y" */
	public override string ToString()
	{
		return index + ":" + xPosition + ":" + yPosition;
	}
}
