/** The value boxes of a TopStatusBar. */
public enum EStatusComponentID
{
	ESC_Gold = 0,
	ESC_CardNum = 1,
	ESC_FriendPoints = 2,
	ESC_InventoryStackNum = 3,
}
