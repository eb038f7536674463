/*
 * Manages the squad being edited in the team editor. GetCurrentSquad cuts the active four-card
 * window out of the flat DeckProxy.cardSlots list. FindSquadAllTeamCombos and its helper
 * predicates find combos the squad could still complete. FindCombosNeededCards flattens those
 * combos into card ids, and ShowCardsDeck sends the player's matching cards to the deck panel.
 */
namespace Fenverix.Model
{
    using System.Collections.Generic;
    using System.Linq;

    public class TeamEditorProxy : BaseModuleProxy
    {
        public TeamEditorProxy() : base(null)
        {
        }

        /// <summary>
        /// Squads are stored back to back in cardSlots, four per squad, so squad index 2 reads
        /// slots 8 to 11. Empty slots come back as null entries.
        /// </summary>
        public DeckItemVO[] GetCurrentSquad()
        {
            List<DeckItemVO> allCards = DeckProxy.cardSlots;
            int squadLength = 4;
            DeckProxy deckProxy = FacadeUtils.RetrieveProxy<DeckProxy>(ApplicationFacade.Instance, "DeckProxy");
            int currentSquad = deckProxy.CurrentSquadIndex;
            DeckItemVO[] successItems = new DeckItemVO[squadLength];
            for (int idx = 0, offset = currentSquad * squadLength; idx < squadLength; idx++)
            {
                successItems[idx] = allCards[offset + idx];
            }
            return successItems;
        }

        /// <summary>
        /// Empty slots are skipped. Each remaining base id pulls in its combos, and a combo is kept
        /// only when the player owns every card, it still needs at least one card not in the squad,
        /// and the missing cards fit into the empty slots. The hash set merges combos reached from
        /// more than one squad card.
        /// </summary>
        public ComboItemVO[] FindSquadAllTeamCombos(IList<DeckItemVO> _squadVo)
        {
            HashSet<ComboItemVO> comboList = new HashSet<ComboItemVO>();
            // This is a lazy query, so every predicate call below enumerates the squad again.
            var _squadBaseId = _squadVo.Where(_card => _card != null).Select(_card => _card.baseId);

            foreach (int _baseId in _squadBaseId) {
                var allCombos = DeckProxy.GetComboListByCardID(_baseId, true).Where(combo => IsComboLegal(combo) && RemoveAlreadyExistCombo(combo.cards, _squadBaseId) && EmptySlotEnough(combo.cards, _squadBaseId));
                comboList.UnionWith(allCombos);
            }

            return comboList.ToArray();

        }

        bool RemoveAlreadyExistCombo(IEnumerable<int> _combos, IEnumerable<int> _squadVo)
        {
            return _combos.Except(_squadVo).Any();
        }

        /// <summary>
        /// The squad count here is of non-null cards. With three cards in the squad and a combo
        /// needing two cards not yet in it, two are missing and only one slot is empty, so the
        /// combo is rejected.
        /// </summary>
        bool EmptySlotEnough(IEnumerable<int> _combos, IEnumerable<int> _squadVo)
        {
            var emptySlotInReality = _combos.Except(_squadVo).Count();
            var emptySlotInSquad = 4 - _squadVo.Count();
            return emptySlotInReality <= emptySlotInSquad;
        }

        /// <summary>
        /// Squad cards are included in the result, and each id appears once even if several combos
        /// share it.
        /// </summary>
        public int[] FindCombosNeededCards(IList<ComboItemVO> _allCombos)
        {
            HashSet<int> cards = new HashSet<int>();
            foreach (var combo in _allCombos)
            {
                cards.UnionWith(combo.cards);
            }

            return cards.ToArray();
        }

        public bool IsComboLegal(ComboItemVO _combo)
        {

            List<int> cards = _combo.cards;
            //Check if player has those cards
            var allCardIds = DeckProxy.PlayerAllCardBaseIdCount.Keys;
            var playerSquad = DeckProxy.cardSlots;

            // The combo is legal only when none of its card ids is missing from the player's
            // collection.
            return !cards.Except(allCardIds).Any();
        }

        /// <summary>
        /// Counts the null entries, which are the empty slots.
        /// </summary>
        public int CalculateCurrentTeamEmptySlots(IList<DeckItemVO> _teamVo)
        {
            int backupCount = 0;
            foreach (DeckItemVO card in _teamVo)
            {
                backupCount = card == null ? ++backupCount : backupCount;
            }
            return backupCount;
        }



        /// <summary>
        /// Keeps the player's cards whose baseId appears in _cards and sends them for the deck
        /// panel to show. Duplicate ids in _cards do not duplicate the output.
        /// </summary>
        public void ShowCardsDeck(IList<int> _cards)
        {
            HashSet<int> _cardSet = new HashSet<int>(_cards);
            DeckProxy deckProxy = FacadeUtils.RetrieveProxy<DeckProxy>(Facade, "DeckProxy");
            List<DeckItemVO> playerCard = deckProxy.getCardAll();     
            var matchedCards = playerCard.Where(card => _cardSet.Contains(card.baseId));
            SendNotification("update_deck_panel_data", new List<DeckItemVO>(matchedCards));
        }
    }
}
