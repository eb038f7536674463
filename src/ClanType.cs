/**
 * The two clans a player (and a card) belongs to, as PlayerInfo.clan and DeckItemVO.clan hold them.
 */
public enum ClanType
{
	ClanType_Camelot = 1,
	ClanType_Druid = 2,
}
