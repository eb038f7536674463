/**
 * A GvG building upgrade (GDSVO.buildUpgrades, keyed by id).
 */
public class GDS_GvGBuildingUpgrade
{
}
