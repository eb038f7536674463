/// <summary>
/// Extends GachaEventVO with an item id and an item count that defaults to 1.
/// </summary>
public class VipGachaEventVO : GachaEventVO
{
        public int itemId;
        public int itemCount = 1;
}
