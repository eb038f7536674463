/** Constants shared by the game's modules. */
public static class Constants
{
	/** Bonus first-time-experience stages: their ids start at 100 (FTEProxy reads them from the fteEx flags). */
	public enum FTEStageBonus
	{
		/// <summary>
		/// Bonus ids start at 100, apart from regular stage ids such as FTEStageIndex's 10.
		/// </summary>
		CommandCenter = 100
	}
}
