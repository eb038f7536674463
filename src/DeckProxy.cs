using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// the player's cards and party (up to 3 squads of 4 slots), the saved deck profiles,
/// the card combos of the game data and the team buffs of a party.
/// </summary>
public class DeckProxy : Proxy
{
	public new const string NAME = "DeckProxy";

	private const int SQUAD_SIZE = 4;
	private const int PARTY_SIZE = 12;
	/** team buff skill ids: 10000 + category + 10 * tier; tier 0 is "no buff" */
	private const int TEAM_BUFF_BASE = 10000;

	/** skills by id, from the game data */
	public static Dictionary<string, SkillVO> skillGds;
	/** the party: SQUAD_SIZE slots per squad, null for an empty slot */
	public static List<DeckItemVO> cardSlots = new List<DeckItemVO>();
	/** the player's cards by gid */
	public static Dictionary<int, DeckItemVO> cardMap = new Dictionary<int, DeckItemVO>();
	/** index of the last unlocked squad */
	public static int maxSquadIndex;
	public static DeckProfileVO deckProfile = new DeckProfileVO();
	/** how many cards the player has of each base id */
	public static Dictionary<int, int> PlayerAllCardBaseIdCount = new Dictionary<int, int>();

	/** the combos each card (base id) takes part in */
	private static Dictionary<int, List<ComboItemVO>> comboByCard = new Dictionary<int, List<ComboItemVO>>();

	/** the squad being edited */
	public int CurrentSquadIndex;
	/** when set, saving the deck hands the deck string (SimpleEventArgs.data) to it instead of the server */
	public EventHandler SaveDeckEvent;

	private string savedDeck = string.Empty;
	private string getDeckNotification;

	public DeckProxy() : base(NAME)
	{
	}

	#region combos

	/**
	 * builds the combos from the game data: a combo is a skill of skillGds that the cards of
	 * two or more base ids carry (GDS_CardVO.SkillID); its cards are those base ids.
	 */
	public static void GenerateCardComboList()
	{
		comboByCard.Clear();
		GDSVO gds = GDSProxy.Instance.gdsVO;
		if (skillGds == null || gds == null || gds.card == null)
		{
			return;
		}
		Dictionary<int, List<int>> cardsBySkill = new Dictionary<int, List<int>>();
		foreach (GDS_CardVO card in gds.card.Values)
		{
			if (card == null || !skillGds.ContainsKey(card.SkillID.ToString()))
			{
				continue;
			}
			int baseId = card.baseId != 0 ? card.baseId : card.ID;
			List<int> cards;
			if (!cardsBySkill.TryGetValue(card.SkillID, out cards))
			{
				cards = new List<int>();
				cardsBySkill[card.SkillID] = cards;
			}
			if (!cards.Contains(baseId))
			{
				cards.Add(baseId);
			}
		}
		foreach (KeyValuePair<int, List<int>> kv in cardsBySkill)
		{
			if (kv.Value.Count < 2 || kv.Value.Count > SQUAD_SIZE)
			{
				continue;
			}
			ComboItemVO combo = new ComboItemVO();
			combo.skill = kv.Key;
			combo.cards = kv.Value;
			foreach (int baseId in combo.cards)
			{
				List<ComboItemVO> list;
				if (!comboByCard.TryGetValue(baseId, out list))
				{
					list = new List<ComboItemVO>();
					comboByCard[baseId] = list;
				}
				list.Add(combo);
			}
		}
	}

	/** the combos the card takes part in, their deckItems filled with the player's best card of each base id (withDeckItems) or else with the card data's cards (the card browser shows them) */
	public static List<ComboItemVO> GetComboListByCardID(int baseId, bool withDeckItems)
	{
		List<ComboItemVO> list;
		if (!comboByCard.TryGetValue(baseId, out list))
		{
			return new List<ComboItemVO>();
		}
		foreach (ComboItemVO combo in list)
		{
			combo.deckItems = new List<DeckItemVO>();
			foreach (int id in combo.cards)
			{
				combo.deckItems.Add(withDeckItems ? GetBestCard(id) : GDSProxy.Instance.gds_GetDeckItemVO(id));
			}
		}
		return new List<ComboItemVO>(list);
	}

	private static DeckItemVO GetBestCard(int baseId)
	{
		DeckItemVO best = null;
		foreach (DeckItemVO card in cardMap.Values)
		{
			if (card.baseId == baseId && (best == null || card.level > best.level))
			{
				best = card;
			}
		}
		return best;
	}

	/** the combos whose cards are all among the given cards, at most maxCount of them */
	public List<ComboItemVO> CaculateCombos(List<DeckItemVO> decks, int maxCount)
	{
		List<ComboItemVO> result = new List<ComboItemVO>();
		List<int> baseIds = new List<int>();
		foreach (DeckItemVO card in decks)
		{
			if (card != null)
			{
				baseIds.Add(card.baseId);
			}
		}
		foreach (int baseId in baseIds)
		{
			List<ComboItemVO> list;
			if (!comboByCard.TryGetValue(baseId, out list))
			{
				continue;
			}
			foreach (ComboItemVO combo in list)
			{
				if (result.Count >= maxCount)
				{
					return result;
				}
				if (result.Exists(found => found.skill == combo.skill) || !combo.cards.TrueForAll(baseIds.Contains))
				{
					continue;
				}
				ComboItemVO active = new ComboItemVO();
				active.skill = combo.skill;
				active.cards = combo.cards;
				active.deckItems = decks.FindAll(card => card != null && combo.cards.Contains(card.baseId));
				result.Add(active);
			}
		}
		return result;
	}

	/** the combos active in a squad */
	public List<ComboItemVO> CaculateSquadCombo(int squadIndex)
	{
		return CaculateCombos(GetSquad(squadIndex), int.MaxValue);
	}

	/**
	 * each card's own skill in a squad, one entry per slot; empty slots and slots up to fillCount get fillVO.
	 */
	public List<ComboItemVO> GetSelfSigleCombo(int squadIndex, int fillCount, ComboItemVO fillVO)
	{
		List<ComboItemVO> result = new List<ComboItemVO>();
		foreach (DeckItemVO card in GetSquad(squadIndex))
		{
			if (card == null || card.skillId == 0)
			{
				result.Add(fillVO);
				continue;
			}
			ComboItemVO single = new ComboItemVO();
			single.skill = card.skillId;
			single.cards = new List<int>();
			single.cards.Add(card.baseId);
			single.deckItems = new List<DeckItemVO>();
			single.deckItems.Add(card);
			result.Add(single);
		}
		while (result.Count < fillCount)
		{
			result.Add(fillVO);
		}
		return result;
	}

	#endregion

	#region party

	private static List<DeckItemVO> GetSquad(int squadIndex)
	{
		List<DeckItemVO> squad = new List<DeckItemVO>();
		for (int i = squadIndex * SQUAD_SIZE; i < (squadIndex + 1) * SQUAD_SIZE; i++)
		{
			squad.Add(i >= 0 && i < cardSlots.Count ? cardSlots[i] : null);
		}
		return squad;
	}

	/** the slots' gids as the server takes a deck: a JSON array, 0 for an empty slot */
	public static string ConvertSlotsGidToString(List<DeckItemVO> slots)
	{
		string[] gids = new string[slots.Count];
		for (int i = 0; i < slots.Count; i++)
		{
			gids[i] = slots[i] == null ? "0" : slots[i].gid.ToString();
		}
		return "[" + string.Join(",", gids) + "]";
	}

	/** the party costs more BP than the player has */
	public static void HandleBpExceed()
	{
		ShowTip(DataStr.getString("deck.bp.exceed"));
	}

	/** the party costs more BP than the player has for the current quest mode (nightmare BP there) */
	public static void HandleXbpExceed()
	{
		ShowTip(DataStr.getString("deck.xbp.exceed"));
	}

	private static void ShowTip(string tip)
	{
		ConfirmationVO confVO = new ConfirmationVO(tip, string.Empty, ConfirmationVO.BUTTON_OK, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation", confVO);
	}

	/** asks the server for the cards and party (key=value as an extra parameter when given), then sends notificationName with the GetCardsVO */
	public void GetDeck(string notificationName, string key, string value)
	{
		getDeckNotification = notificationName;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "CardService.getCards";
		if (!string.IsNullOrEmpty(key))
		{
			dic[key] = value;
		}
		DServerConnection.instance.Post<GetCardsVO>("gateway.php", dic, GetDeckCallBack);
	}

	private void GetDeckCallBack(GetCardsVO vo)
	{
		if (vo == null || !vo.success)
		{
			return;
		}
		SetDeckAndCards(vo);
		SendNotification(getDeckNotification, vo);
	}

	/** takes the cards, party, unlocked squads and profiles of a card answer */
	public void SetDeckAndCards(GetCardsVO vo)
	{
		cardMap.Clear();
		PlayerAllCardBaseIdCount.Clear();
		if (vo.cards != null)
		{
			foreach (DeckItemVO card in vo.cards)
			{
				if (card == null)
				{
					continue;
				}
				cardMap[card.gid] = card;
				int count;
				PlayerAllCardBaseIdCount.TryGetValue(card.baseId, out count);
				PlayerAllCardBaseIdCount[card.baseId] = count + 1;
			}
		}
		if (vo.unlocked != null)
		{
			maxSquadIndex = 0;
			for (int i = 0; i < vo.unlocked.Length; i++)
			{
				if (vo.unlocked[i] == 1)
				{
					maxSquadIndex = i;
				}
			}
		}
		if (vo.deck != null)
		{
			SetSlots(vo.deck);
			savedDeck = ConvertSlotsGidToString(cardSlots);
		}
		if (vo.profileObj != null)
		{
			deckProfile = vo.profileObj;
			deckProfile.Parse();
		}
	}

	/** the party from a deck of gids: the player's cards, an empty slot for 0 or a card no longer held */
	private void SetSlots(int[] deck)
	{
		cardSlots = new List<DeckItemVO>();
		for (int i = 0; i < PARTY_SIZE; i++)
		{
			DeckItemVO card = null;
			if (i < deck.Length)
			{
				cardMap.TryGetValue(deck[i], out card);
			}
			cardSlots.Add(card);
		}
	}

	/** all the player's cards */
	public List<DeckItemVO> getCardAll()
	{
		return new List<DeckItemVO>(cardMap.Values);
	}

	/** the player's cards that are not in the party */
	public List<DeckItemVO> GetCardInList()
	{
		List<DeckItemVO> list = new List<DeckItemVO>();
		foreach (DeckItemVO card in cardMap.Values)
		{
			if (!cardSlots.Exists(slot => slot != null && slot.gid == card.gid))
			{
				list.Add(card);
			}
		}
		return list;
	}

	/** a card of that base id is already in the party */
	public bool IsDuplicated(int baseId)
	{
		return cardSlots.Exists(slot => slot != null && slot.baseId == baseId);
	}

	/** BP cost of the party */
	public int CaculateTotalCost()
	{
		int cost = 0;
		foreach (DeckItemVO card in cardSlots)
		{
			if (card != null)
			{
				cost += card.cost;
			}
		}
		return cost;
	}

	/** sum of "ATK" or "HP" over a squad */
	public int CaculateSquadProperty(int squadIndex, string prop)
	{
		int sum = 0;
		foreach (DeckItemVO card in GetSquad(squadIndex))
		{
			if (card != null)
			{
				sum += prop == "ATK" ? card.ATK : card.HP;
			}
		}
		return sum;
	}

	/** sum of "ATK" or "HP" over the unlocked squads */
	public int GetSumByProperty(string prop)
	{
		int sum = 0;
		for (int i = 0; i <= maxSquadIndex; i++)
		{
			sum += CaculateSquadProperty(i, prop);
		}
		return sum;
	}

	/**
	 * the rank name of a deck (GDSVO.DeckRank, by rising score): the first rank whose score
	 * the deck's ATK + HP stays below, the last one above them all.
	 */
	public string GetDeckRank(List<DeckItemVO> deck)
	{
		GDSVO gds = GDSProxy.Instance.gdsVO;
		if (gds == null || gds.DeckRank == null || gds.DeckRank.Length == 0)
		{
			return string.Empty;
		}
		int score = 0;
		foreach (DeckItemVO card in deck)
		{
			if (card != null)
			{
				score += card.ATK + card.HP;
			}
		}
		foreach (GDS_DeckRank rank in gds.DeckRank)
		{
			if (score < rank.score)
			{
				return rank.name;
			}
		}
		return gds.DeckRank[gds.DeckRank.Length - 1].name;
	}

	public bool IsSquadLocked(int squadIndex)
	{
		return squadIndex > maxSquadIndex;
	}

	/** the player level that unlocks a squad (game data FuncUnlockLv "squad<index>") */
	public int GetUnlockLevel(int squadIndex)
	{
		GDSVO gds = GDSProxy.Instance.gdsVO;
		return gds == null ? 0 : gds.ParseFuncUnlockLv("squad" + squadIndex);
	}

	public bool IsDeckEmpty()
	{
		return !cardSlots.Exists(slot => slot != null);
	}

	/** the party is as the server has it */
	public bool IsDeckSaved()
	{
		return ConvertSlotsGidToString(cardSlots) == savedDeck;
	}

	/** saves the party (ConvertSlotsGidToString), then sends showModule when given */
	public void SaveDeck(string deck, string showModule)
	{
		if (SaveDeckEvent != null)
		{
			EventHandler handler = SaveDeckEvent;
			SaveDeckEvent = null;
			savedDeck = deck;
			handler(this, new SimpleEventArgs(deck));
			return;
		}
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "CardService.saveDeck";
		dic["deck"] = deck;
		DServerConnection.instance.Post<BaseVO>("gateway.php", dic, delegate(BaseVO vo)
		{
			if (vo == null || !vo.success)
			{
				return;
			}
			savedDeck = deck;
			SendNotification("saveDeckOk", vo);
			if (!string.IsNullOrEmpty(showModule))
			{
				SendNotification(showModule);
			}
		});
	}

	/** saves the party as the random arena's */
	public void SaveRandomArenaDeck()
	{
		Fenverix.RandomAreana.RandomArenaProxy proxy =
			Facade.RetrieveProxy(Fenverix.RandomAreana.RandomArenaProxy.NAME) as Fenverix.RandomAreana.RandomArenaProxy;
		string deck = ConvertSlotsGidToString(cardSlots);
		savedDeck = deck;
		proxy.SaveDeck(deck);
	}

	/** the saved party of that index (DeckSelector's load) becomes the party */
	public void LoadDeckProfile(int index)
	{
		SetSlots(deckProfile.profile.options[index].deck);
	}

	/** the party becomes the saved party of that index (DeckSelector's save), with its totals, rank and leader, and goes to the server */
	public void SaveDeckProfile(int index)
	{
		DeckProfileOption option = deckProfile.profile.options[index];
		option.deck = cardSlots.ConvertAll(card => card == null ? 0 : card.gid).ToArray();
		option.totalCost = CaculateTotalCost();
		option.totalATK = GetSumByProperty("ATK");
		option.totalHP = GetSumByProperty("HP");
		option.rank = GetDeckRank(cardSlots);
		option.heroImg = cardSlots.Count > 0 && cardSlots[0] != null ? cardSlots[0].imgID : 0;
		option.isFoil = cardSlots.Count > 0 && cardSlots[0] != null && cardSlots[0].IsFoil;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "CardService.saveDeckProfile";
		dic["index"] = index.ToString();
		dic["deck"] = ConvertSlotsGidToString(cardSlots);
		DServerConnection.instance.Post<BaseVO>("gateway.php", dic, vo => { });
	}

	/** unlocks the next saved party slot at its price (DeckOptionPromote's add); the answer's profiles come back as "deck_profile_bought" */
	public void BuyDeckProfile()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "CardService.buyDeckProfile";
		DServerConnection.instance.Post<GetCardsVO>("gateway.php", dic, delegate(GetCardsVO vo)
		{
			if (vo == null || !vo.success || vo.profileObj == null)
			{
				return;
			}
			deckProfile = vo.profileObj;
			deckProfile.Parse();
			SendNotification("deck_profile_bought");
		});
	}

	#endregion

	#region team buffs

	/** star buff: tier = the lowest star of a full current squad */
	public SkillVO CaculateSkillByStar()
	{
		return TeamBuff(0, card => card.star);
	}

	/** level buff: tier = the lowest level of a full current squad / 10 */
	public SkillVO CaculateSkillByLevel()
	{
		return TeamBuff(1, card => card.level / 10);
	}

	/** HP buff: tier = the lowest HP of a full current squad / 1000 */
	public SkillVO CaculateSkillByHp()
	{
		return TeamBuff(2, card => card.HP / 1000);
	}

	/** ATK buff: tier = the lowest ATK of a full current squad / 1000 */
	public SkillVO CaculateSkillByATK()
	{
		return TeamBuff(3, card => card.ATK / 1000);
	}

	/** full team buff: tier 1 when the current squad is full */
	public SkillVO CaculateSkillByTeamFull()
	{
		return TeamBuff(4, card => 1);
	}

	/** foil buff: tier 1 when the current squad is full of foil cards */
	public SkillVO CaculateSkillByFoil()
	{
		return TeamBuff(5, card => card.IsFoil ? 1 : 0);
	}

	/** evolve buff: tier = the lowest evolve level of a full current squad */
	public SkillVO CaculateSkillByEvolveLevel()
	{
		return TeamBuff(6, card => card.evolveLevel);
	}

	/** the skillGds buff of a category at the tier the current squad reaches (the lowest tier of its cards); null for none */
	private SkillVO TeamBuff(int category, Func<DeckItemVO, int> tierOf)
	{
		if (skillGds == null)
		{
			return null;
		}
		int tier = int.MaxValue;
		foreach (DeckItemVO card in GetSquad(CurrentSquadIndex))
		{
			if (card == null)
			{
				return null;
			}
			tier = Math.Min(tier, tierOf(card));
		}
		if (tier <= 0)
		{
			return null;
		}
		SkillVO skill;
		skillGds.TryGetValue((TEAM_BUFF_BASE + category + 10 * tier).ToString(), out skill);
		return skill;
	}

	#endregion
}
