namespace Fenverix.QuestAutoExplore
{
	/// <summary>
	/// 自动探索界面的面板状态 (0 与服务器的 status 0 "未探索" 一致)
	/// </summary>
	public enum StatusEnum
	{
		AreaSelected = 0,
		PlanSelected = 1,
		RewardsPreview = 2,
		RewardsShow = 3,
	}
}
