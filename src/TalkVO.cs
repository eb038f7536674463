/*
 * Defines chat entries with string id, type, speaker icon, reward and battle id.
 */
using JsonFx.Json;

//chat data prototype
public class TalkVO
{
	public string stringId;
    public int talkType;
    public TalkHeadIcon who;
    public ArenaRewardVO reward;
    public string battleId;
}
