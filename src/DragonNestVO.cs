/**
 * DragonService.enter: the dragon nest, shown by the module "module_dragon_nest".
 */
public class DragonNestVO : BaseVO
{
	public DragonNestItemVO[] dragons;
	/** most dragons killed in a row */
	public int highCnt;
}

/**
 * A dragon of the nest; battleId is the boss sent to VSService.getVSInfo.
 */
public class DragonNestItemVO
{
	public int battleId;
	public int bossId;
}
