/**
 * The rank rewards of a city event (CityEventService.getRankRewards), for players and for guilds.
 */
public class CityEventRankRewardsVO : BaseVO
{
	public bool hasSolo;
	public bool hasGuild;
	public ArenaRewardVO[] rewards;
	public ArenaRewardVO[] rewards_guild;
}
