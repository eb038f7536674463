/**
 * Ids of the first-time-experience stages that introduce a module (FTEProxy.IsStageComplete).
 */
public enum ModuleFlowIndex
{
	/** the card foil tutorial */
	evolveFoil = 21
}
