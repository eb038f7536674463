using System.Collections.Generic;

/**
 * The answer to ReplayService.getReplays: the saved battle replays, each in its slot (index),
 * and how many slots the player has. editMode is set by the client.
 */
public class GetBattleReplayListVO : BaseVO
{
	public List<BattleReplayItemVO> replays = new List<BattleReplayItemVO>();
	public int maxCount;
	public BattleReplayEditMode editMode;

	/**
	 * The replay in a slot, or null when the slot is empty.
	 */
	public BattleReplayItemVO Get(int index)
	{
		return replays.Find(r => r.index == index);
	}

	/**
	 * Puts a replay in its slot, in place of the one there.
	 */
	public void Replace(BattleReplayItemVO replay)
	{
		Remove(replay.index);
		replays.Add(replay);
	}

	/**
	 * Empties a slot.
	 */
	public void Remove(int index)
	{
		replays.RemoveAll(r => r.index == index);
	}
}
