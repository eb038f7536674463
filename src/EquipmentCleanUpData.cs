/**
 * What the clean-up view shows: the torch attributes and whether there is a blessing to clean up
 * (EquipmentProxy.EquipCleanUpdata).
 */
public class EquipmentCleanUpData
{
	public EquipmentSacrifyBaseVO vo;
	public bool mEnable;
}

/**
 * EquipmentService.decomposeEquip: whether the clean-up worked.
 */
public class EquipmentCleanUpVO : BaseVO
{
}
