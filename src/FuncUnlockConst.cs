/** Feature names of the game data's FuncUnlockLv (GDSVO.ParseFuncUnlockLv). */
public static class FuncUnlockConst
{
	public const string EQUIP = "equip";
}
