/**
 * A boss the player found or met in battle: who it is, who found it, its HP and how long it stays.
 */
public class BossItemVO
{
	/** the battle to join to fight it */
	public int battleId;
	public int bossId;
	/** uid of the player who found it */
	public int finder;
	/** where it was found, sent back when fighting it */
	public string source;
	/** the quest area it belongs to, e.g. "0_1_2" ("2_..." for nightmare mode) */
	public string quest;
	/** e.g. "raid", "city" */
	public string type;
	public int cardId;
	public int cardImgID;
	/** OTA image id of the boss picture */
	public int imgID;
	public int level;
	public int ATK;
	public int HP;
	public int maxHP;
	/** the boss's strength multiplier (below 2: normal); ATK and HP include it */
	public int mutate;
	/** number of battles fought against it */
	public int battles;
	public string createTime;
	/** time left as text, "-1" when it never leaves */
	public string downCount;
	/** seconds left */
	public int downCountInt;
	/** seconds left of a guild or castle boss */
	public int leftTime;
	/** server time (seconds) when it leaves */
	public long dieTime;
	public bool isDead;
}
