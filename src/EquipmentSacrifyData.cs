/**
 * The torch attributes of the class played (PlayersEquipmentsVO.classAttr): torches lit, the
 * resistance and suppression they give, and the shards a clean-up returns.
 */
public class EquipmentSacrifyBaseVO
{
	public int torch;
	public int resist;
	public int suppress;
	public int RawMaterialA;
}

/**
 * What the sacrifice (torch lighting) view shows: the torch attributes and whether another torch
 * can be lit (EquipmentProxy.EquipSacrifydata).
 */
public class EquipmentSacrifyData
{
	public EquipmentSacrifyBaseVO vo;
	public bool mEnable;
}
