using System.Collections.Generic;

/**
 * What a FoldableTab shows: the leaderboard type it opens, its label's string key, its corner tag
 * (State 0: none, 1: new, 2: hot) and the tabs folded under it.
 */
public class FoldableTabConfig
{
	public int Type;
	public string Key;
	public int State;
	public List<FoldableTabConfig> Children;
}
