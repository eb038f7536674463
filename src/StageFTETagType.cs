/**
 * The tutorial's progress flags (FTEProxy.currFteFlag): bit n is set once stage n is complete.
 */
public enum StageFTETagType
{
	/** only the first stage, getting the hero, is done */
	k_Hero_Get_Done = 1
}
