/**
 * A card in the game data (GDSVO.card, keyed by ID): what every copy of the card starts with.
 */
public class GDS_CardVO
{
	/** the most evolve steps a card chain can have */
	private const int MAX_EVOLVE_CHAIN = 10;

	public int ID;
	public string Name;
	public int Star;
	public int Clan;
	public int BPCOST;
	public int SkillID;
	public int HP;
	public int ATK;
	public int MaxLevel;
	/** how HP and ATK grow per level: "multiple1".."multiple3", or "<hp>,<atk>" */
	public string GrowType;

	/** the id of the card's first evolve level */
	public int baseId;
	public int imgID;
	public int borderType;
	/** 1 for the first evolve level */
	public int evolveLevel;
	/** the card it evolves into, 0 for none */
	public int nextEvolve;
	/** not 0 when the card can be made foil */
	public int canFoil;

	/** the version of the card's OTA picture */
	public int OTAVersion
	{
		get { return GDSProxy.Instance.GetOTAResVersion(imgID.ToString(), "0"); }
	}

	public string GetCardName()
	{
		return DataStr.getString("card.name." + ID);
	}

	/**
	 * A new level-1 copy of this card, owned by nobody (gid 0).
	 */
	public DeckItemVO ToDeckItemVO()
	{
		DeckItemVO vo = new DeckItemVO();
		vo.id = ID;
		vo.baseId = baseId;
		vo.imgID = imgID;
		vo.name = Name;
		vo.borderType = borderType;
		vo.clan = Clan;
		vo.star = Star;
		vo.cost = BPCOST;
		vo.skillId = SkillID;
		vo.level = 1;
		vo.maxLevel = MaxLevel;
		vo.exp = 0;
		vo.EXP = MaxLevel > 1 ? GDSProxy.Instance.CalculateExpToLevel(1, 2, Star) : 1;
		vo.HP = HP;
		vo.ATK = ATK;
		vo.baseHP = HP;
		vo.baseATK = ATK;
		vo.evolveLevel = evolveLevel > 0 ? evolveLevel : 1;
		vo.maxEvolveLevel = vo.evolveLevel + CountNextEvolves();
		return vo;
	}

	private int CountNextEvolves()
	{
		int count = 0;
		GDS_CardVO card = this;
		while (count < MAX_EVOLVE_CHAIN && card.nextEvolve != 0)
		{
			card = GDSProxy.Instance.gds_GetCard(card.nextEvolve);
			if (card == null)
			{
				break;
			}
			count++;
		}
		return count;
	}
}
