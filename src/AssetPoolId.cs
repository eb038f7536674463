/**
 * The pools AssetPool keeps loaded OTA assets in, so that a screen can release its own kind at once.
 * MAXID is no pool: it marks "none chosen" (see Card.AssetPoolId).
 */
public enum AssetPoolId
{
	DEFAULT = 0,
	CARD_126,
	CARD_195,
	CARD_640,
	BOSS,
	EQUIPMENT,
	SHOP,
	FLAG,
	SMALL_CREST,
	CREST_STYLE,
	CREST_EMBLEM,
	EVENT_CENTER,
	GVG_BUILDING,
	GVG_BUILDING_SKILL,
	GVG_OTHERS,
	SWAP,
	MAXID
}
