/**
 * A server answer that changes the player's items; ServerProxy applies its items_changed
 * (from BaseVO) to the item list.
 */
public class ItemChangedBaseVO : BaseVO
{
}
