using System.Collections.Generic;

/**
 * The player's saved parties (GetCardsVO.profileObj): nProfile unlocked slots out of maxProfile,
 * the price of each further slot, and the saved options.
 */
public class DeckProfileVO
{
	public ProfileVO profile;
	/** unlocked party slots */
	public int nProfile;
	public int maxProfile;
	/** price of unlocking slot i (indexed by the slot) */
	public SlotCostVO[] slotCost;

	/**
	 * Makes the received profile safe to read: a missing profile, option list or option deck
	 * becomes an empty one.
	 */
	public void Parse()
	{
		if (profile == null)
		{
			profile = new ProfileVO();
		}
		if (profile.options == null)
		{
			profile.options = new DeckProfileOption[0];
		}
		for (int i = 0; i < profile.options.Length; i++)
		{
			if (profile.options[i] == null)
			{
				profile.options[i] = new DeckProfileOption();
			}
			if (profile.options[i].deck == null)
			{
				profile.options[i].deck = new int[0];
			}
		}
	}

	/**
	 * Makes sure every unlocked slot has an option: slots unlocked since the profile was received
	 * get empty ones.
	 */
	public void Check()
	{
		Parse();
		if (profile.options.Length < nProfile)
		{
			List<DeckProfileOption> options = new List<DeckProfileOption>(profile.options);
			while (options.Count < nProfile)
			{
				DeckProfileOption option = new DeckProfileOption();
				option.deck = new int[0];
				options.Add(option);
			}
			profile.options = options.ToArray();
		}
	}

	public class ProfileVO
	{
		public DeckProfileOption[] options;
	}

	public class SlotCostVO
	{
		public int costNum;
		/** "gold" or "gems" */
		public string costType;
	}
}

/**
 * One saved party: its name, totals, rank, leader image and the gids of its cards (leader first).
 */
public class DeckProfileOption
{
	public string name;
	public int totalCost;
	public int totalATK;
	public int totalHP;
	public string rank;
	/** card id of the leader's image; 0 for none */
	public int heroImg;
	public bool isFoil;
	public int[] deck;
}
