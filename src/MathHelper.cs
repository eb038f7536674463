public static class MathHelper
{
	/// <summary>
	/// 除法 保留 ‘上’ 的整数
	/// </summary>
	/// <returns></returns>
	public static int CeillingDivision(int a,int b)
	{
		// Rounds up only for positive a and b, e.g. (7, 3) gives 3; b must not be zero.
		return (a + b - 1) / b;
	}
}
