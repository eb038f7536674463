/**
 * A class talent (GDSVO.TalentLevel); talents are listed by falling index.
 */
public class GDS_Talent
{
	public int id;
	public int index;
}
