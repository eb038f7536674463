/**
 * One reward of a store offer: an item kind (ItemType), its id and count.
 */
public class OfferRewardItem
{
	public int ItemType;
	public int ItemId;
	public int count;

	public string GetItemName()
	{
		string name = string.Empty;
		string desc = string.Empty;
		string icon = string.Empty;
		ResourcePathConfig.ItemPathConfig(ItemType, ItemId, ref name, ref desc, ref icon);
		return name;
	}
}
