/** First-time-experience (tutorial) stages by number, as FTEProxy.IsStageComplete takes them. */
public enum STAGE
{
	STAGE_0 = 0,
	STAGE_19 = 19,
}
