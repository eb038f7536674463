/**
 * The classes of both sides of a GvG battle (VersusVO.classInfo, BattleInfoVO.classInfo / gvgBattle).
 */
public class GvGVersusVO
{
	public int selfClass;
	public int rivalClass;
}
