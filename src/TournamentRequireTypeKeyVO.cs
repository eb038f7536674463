/*
 * Maps requirement type names to key items; FixData fills keysArray by splitting the
 * comma-separated keys string.
 */
using System;
using System.Collections.Generic;

public class TournamentRequireTypeKeyItem
{
	public int type;
	public string requireKey;
	public string requireTypes;
	public string[] keysArray;
	public string keys;
	public void FixData()
	{
		// A null keys string leaves keysArray as it was.
		if (keys != null)
		{
			keysArray = keys.Split(',');
		}
	}
	
}

public class TournamentRequireTypeKeyVO
{
	public Dictionary<string, TournamentRequireTypeKeyItem> requireTypes = new Dictionary<string, TournamentRequireTypeKeyItem>();
}
