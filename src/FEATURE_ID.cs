/// <summary>
/// 服务器功能开关的编号 (ApplicationVO.IsFeatureOn)
/// </summary>
public static class FEATURE_ID
{
	// the client code does not tell this id's value; the server's switch table does
	public const int FEATURE_ID_DAILY_REWARD = 101;
}
