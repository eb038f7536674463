/// <summary>
/// Item IDs for the BP and AP items, with their nightmare variants.
/// </summary>
public class CommonItemConstans
{
    public const int ID_ITEM_BP = 1;
    public const int ID_ITEM_AP = 2;
	public const int ID_ITEM_BP_NIGHTMARE = 33;
	public const int ID_ITEM_AP_NIGHTMARE = 34;
}
