/// <summary>
/// Names of the atlas sprites that frame a small card picture. borderType 1 is the golden frame, anything else the normal one.
/// The "1" sprites are the square item frames (StorageItem, CommonReward...), the "2" sprites the avatar frames (Card.simpleBorder).
/// </summary>
public static class BorderSpriteName
{
	public const string normal1 = "common_icon_bg_1";
	const string normal2 = "common_icon_bg_2";
	const string golden1 = "common_icon_bg_1g";
	const string golden2 = "common_icon_bg_2g";

	public static string getSpriteByBorderType1(int borderType)
	{
		return borderType == 1 ? golden1 : normal1;
	}

	public static string getSpriteByBorderType2(int borderType)
	{
		return borderType == 1 ? golden2 : normal2;
	}
}
