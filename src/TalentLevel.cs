/**
 * One level of a class talent (GDSVO.talentLevel[talent id][level]).
 */
public class TalentLevel
{
	public int id;
	public int level;
	/** class level required */
	public int levelRequire;
	public int classCoinCost;
	/** seconds the upgrade takes */
	public float timeRequire;
	/** the bonus in percent (above 100: minus 100) */
	public int num1;
	public string picId;
}
