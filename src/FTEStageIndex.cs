/** Ids of the first-time-experience (tutorial) stages that the code checks with FTEProxy.IsStageComplete. */
public static class FTEStageIndex
{
	/// <summary>
	/// The tutorial stage that shows the VIP intro.
	/// </summary>
	public const int STEP_TEN_SHOW_VIP_INTRO = 10;
}
