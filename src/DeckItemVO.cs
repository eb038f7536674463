using System.Reflection;
using UnityEngine;

/**
 * A card: one the player owns (gid > 0, as the server sends it) or one made from the card data
 * (GDS_CardVO.ToDeckItemVO, gid 0). id is the card-data id (with the evolve suffix), baseId the id
 * of its first evolve level, imgID (PlayerCardVO) its picture.
 */
public class DeckItemVO : PlayerCardVO
{
	/** share of HP / ATK a card passes on when it is evolved into another: more at max level */
	private const float EVOLVE_BONUS_RATE = 0.05f;
	private const float EVOLVE_BONUS_RATE_MAX_LEVEL = 0.1f;

	/** the highest "normal" star; above it the card shows one numbered star */
	private const int MAX_NORMAL_STAR = 5;

	public int id;
	public int baseId;
	public string name;
	/** 0: a normal picture, 1: a picture of its own kind (shown by another card view) */
	public int resType;
	public int clan;
	public int star;
	public int cost;
	public int skillId;

	public int level;
	public int maxLevel;
	/** experience in this level, and experience this level needs */
	public int exp;
	public int EXP;
	public int evolveLevel;
	public int maxEvolveLevel;
	public int speedlv;
	public int speed;

	public int HP;
	public int ATK;
	/** HP / ATK before growing: each level multiplies them by the card's grow type (see GDSProxy._Update_HP_ATK) */
	public int baseHP;
	public int baseATK;
	/** HP / ATK at max level, for previews */
	public int previewMaxHP;
	public int previewMaxATK;

	/** foil: set for foil cards; the percent added to HP / ATK, and what that adds */
	public bool isFoil;
	public int foilBonus;
	public int foilExtraHP;
	public int foilExtraATK;

	/** sell price */
	public int gold;
	public int count;
	/** 1 when the card is in the party */
	public int parted;
	/** 1 when the card is already in the collection */
	public int collected;
	/** not 0 when collecting the card may go past the card box's limit */
	public int canExceed;
	/** 1 when the player has locked the card */
	public int locked;
	/** seconds the unlocking still took when the card arrived (0: not unlocking) */
	public int unlock_countdown;
	/** Time.realtimeSinceStartup when this card arrived */
	public float fixed_time = Time.realtimeSinceStartup;

	public string Name
	{
		get { return DataStr.getString("card.name." + id); }
	}

	public bool isSuperStar
	{
		get { return star > MAX_NORMAL_STAR; }
	}

	public bool IsFoil
	{
		get { return isFoil || foilBonus != 0; }
	}

	public bool IsParted
	{
		get { return parted != 0; }
	}

	/** being unlocked: the unlock time has not run out yet */
	public bool IsUnlocking
	{
		get { return unlock_countdown > 0 && unlock_countdown - (Time.realtimeSinceStartup - fixed_time) > 0; }
	}

	/** locked, or still being unlocked */
	public bool IsLocked
	{
		get { return locked != 0 || IsUnlocking; }
	}

	public bool IsEvolved()
	{
		return evolveLevel > 1;
	}

	/** foil cards are the ones worth much */
	public bool IsHighPrice()
	{
		return IsFoil;
	}

	public bool IsHighRare()
	{
		return star >= MAX_NORMAL_STAR;
	}

	/** a "golden" card: one that only serves to enhance others (it has a special-enhance entry) */
	public bool IsArse()
	{
		return GDSProxy.Instance.gds_getSpecialEnhanceVO(id) != null;
	}

	/** HP this card passes on when evolved */
	public float getBonusHP()
	{
		return HP * GetEvolveBonusRate();
	}

	/** ATK this card passes on when evolved */
	public float getBonusATK()
	{
		return ATK * GetEvolveBonusRate();
	}

	private float GetEvolveBonusRate()
	{
		return level >= maxLevel ? EVOLVE_BONUS_RATE_MAX_LEVEL : EVOLVE_BONUS_RATE;
	}

	/**
	 * The text for the card's speed level, offset from its own (e.g. 1: after the next speed-up, -1: before the last).
	 */
	public string GetSpeedDesc(int offset = 0)
	{
		int lv = speedlv + offset;
		return lv < 0 ? "-" : DataStr.getString("card.speed." + lv);
	}

	/**
	 * Takes over all of card's values; returns this.
	 */
	public DeckItemVO CopyFrom(DeckItemVO card)
	{
		foreach (FieldInfo field in typeof(DeckItemVO).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			field.SetValue(this, field.GetValue(card));
		}
		return this;
	}
}
