/**
 * EquipmentService.upgradeEquip: the upgraded equipment and the materials left.
 */
public class EquipmentUpgradeVO : BaseVO
{
	public EquipmentData equ;
	public int commonMaterial;
	public int rareMaterial;
}
