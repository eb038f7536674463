/*
 * Drives the deck management screen: it fills the deck table from the static card slot list in
 * DeckProxy, builds the team buff entries for the combo table, refreshes the squad skin list and
 * shows the top bar that matches the edit mode. Drag reorders in the deck table come back through
 * the switch handler, which writes the new slot order into DeckProxy.cardSlots. OnEdit keeps the
 * current buff list and hands off to a deck editor by notification. OnEditBack later compares that
 * kept list with a rebuilt one and animates the buffs that changed. Saving turns the slot gids
 * into one string and passes it to the DeckProxy instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Edit contexts; each member's numeric value also indexes the tops array in DeckManagerPanelView,
/// so the order of members matters.
/// </summary>
public enum DeckEditMode
{
    Normal,
    WildBoss,
    Story,
    Dungeon,
    Arena,
    WidgetWorld,
    CrossServer,
    WheelWar,
    GodOfWar,
    WidgetArena,
    TeamWar,
    Brawl,
    Arena3v3,
    DuelChallenge,
    DuelFight,
    GvG,
    RandomArena,
    Hero
}

public class DeckManagerPanelView : MonoBehaviour {

    public ComboTableView comboTable;
    public DeckTableView deckTable;
    public SquadList squadList;

    /// <summary>
    /// Top bars indexed by DeckEditMode value; setting editMode activates at most one of them.
    /// </summary>
    public DeckTopBaseInfo[] tops;
    DeckTopBaseInfo topInfo;

    public SkillDialog teamBuffDlgPrefab;
    public SkillDialog teamBuffDlg;

    public DeckSelector deckSelectorPrefab;
    DeckSelector deckSelector;

    public DeckOptionPromote addPromotePrefab;
    DeckOptionPromote addPromote;

    /// <summary>
    /// Position given to OnEdit, passed on to the old deck editor.
    /// </summary>
    int editingIndex;

    DeckEditMode mEditMode;
    public DeckEditMode editMode
    {
        get
        {
            return mEditMode;
        }
        set
        {
            mEditMode = value;
            // Every top bar is hidden first, so at most one is visible afterwards.
            for (int i = 0; i < tops.Length; i++)
            {
                tops[i].gameObject.SetActive(false);
            }

            // A mode whose value is past the end of tops shows no bar, and topInfo keeps what it
            // held before (null if never set), which UpdateTop then uses. Example: with eight
            // tops, Arena (4) shows tops[4] while Hero (17) shows none.
            if (mEditMode < (DeckEditMode)tops.Length)
            {
                topInfo = tops[(int)mEditMode];
                topInfo.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// OnEdit makes mLastSkills refer to the current list, and UpdateTeamBuff replaces mSkills with
    /// a new list, so the two differ only after a rebuild.
    /// </summary>
    List<SkillVO> mSkills;
    List<SkillVO> mLastSkills;
    List<ComboItemVO> combos;

    /// <summary>
    /// Creates the buff dialog, deck selector and add-slot prompt as children of this panel; the
    /// selector and prompt start hidden, at z -500 and -600.
    /// </summary>
    void Awake()
    {
        //init team buff dialog
        teamBuffDlg = (GameObject.Instantiate(teamBuffDlgPrefab) as SkillDialog);
        teamBuffDlg.transform.parent = transform;

        //init deck selector
        deckSelector = GameObject.Instantiate(deckSelectorPrefab) as DeckSelector;
        deckSelector.transform.parent = transform;
        deckSelector.transform.localPosition = new Vector3(0, 0, -500);
        deckSelector.gameObject.SetActive(false);

        //init add promote
        addPromote = GameObject.Instantiate(addPromotePrefab) as DeckOptionPromote;
        addPromote.transform.parent = transform;
        addPromote.transform.localPosition = new Vector3(0, 0, -600);
        addPromote.gameObject.SetActive(false);
    }

    void Start()
    {
        // Start runs after every Awake, so the deck table has already built its columns when these
        // handlers are attached.
        deckTable.doubleClickHandler += ColumnDoubleClickHandler;
        deckTable.clickHandler += ColumnClickHandler;
        deckTable.switchHandler += ColumnSwitchHandler;

        comboTable.singleClickHandler += TeamBuffClickHandler;
    }

    void OnEnable()
    {
        // Each time the panel is shown, a buff dialog left open from before is hidden.
        teamBuffDlg.gameObject.SetActive(false);
    }

    #region event handlers

    /*
     * click handlers
     */

    void TeamBuffClickHandler(object sender, SimpleEventArgs args)
    {
        ComboItemView item = args.data as ComboItemView;
        if (item != null && item.data != null)
        {
            teamBuffDlg.gameObject.SetActive(true);
            teamBuffDlg.SetContent(item.data);
        }
    }

    // currentPos edit click handler
    void EditHandler(object sender, SimpleEventArgs args)
    {
        // args.data must be a boxed int; any other type makes this cast throw.
        int posIndex = (int)args.data;
        OnEdit(posIndex);
    }

    /*
     * deck slot handlers
     */
    void ColumnClickHandler(object sender, SimpleEventArgs args)
    {
        DeckColumnItemView item = args.data as DeckColumnItemView;
        if (item != null && item.data != null)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", item.data);
        }
    }

    /// <summary>
    /// A double click does the same as a single click: both open the card browser for the slot's
    /// card.
    /// </summary>
    void ColumnDoubleClickHandler(object sender, SimpleEventArgs args)
    {
        DeckColumnItemView item = args.data as DeckColumnItemView;
        if (item != null && item.data != null)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", item.data);
        }
    }

    void ColumnSwitchHandler(object sender, System.EventArgs args)
    {
        DeckTableView tableView = sender as DeckTableView;
        // GetSlots rebuilds the list in the current column order, so after a swap, position i here
        // is the new slot i.
        List<DeckColumnItemView> slots = tableView.GetSlots();

        for (int i = 0, imax = slots.Count; i < imax; i++)
        {
            // Slots beyond the length of cardSlots are not written; the list is never grown here.
            if (i < DeckProxy.cardSlots.Count)
            {
                DeckProxy.cardSlots[i] = slots[i].data;
            }

            // Only the first slot is marked as leader, so moving a column can change the leader.
            slots[i].ShowLeader(i == 0);
        }

        UpdateSquadSkin();
    }

    #endregion

    /// <summary>
    /// Cards first, then buffs, squad skin and the top bar; UpdateTop needs editMode to have picked
    /// a top bar.
    /// </summary>
    public void SetContent()
    {
        UpdateSquadCards();

        UpdateTeamBuff();
        UpdateSquadSkin();
        UpdateTop();
    }

    public void ShowSelector()
    {
        deckSelector.gameObject.SetActive(true);
        // The selector uses the mode to decide whether saving is offered.
        deckSelector.SetContent(mEditMode);
    }

    public void showAddPromote()
    {
        addPromote.gameObject.SetActive(true);
        addPromote.SetContent();
    }

    void UpdateSquadCards()
    {
        List<DeckColumnItemView> slots = deckTable.GetSlots();
        List<DeckItemVO> data = DeckProxy.cardSlots;

        for (int i = 0, imax = slots.Count; i < imax; i++)
        {
            // Slots past the end of the data list get null.
            DeckItemVO item = i < data.Count ? data[i] : null;

            // Four slots per unlocked squad: maxSquadIndex 1 gives (1+1)*4 = 8, so slots 0 to 7
            // are unlocked.
            bool isUnlocked = i < ((DeckProxy.maxSquadIndex + 1) * 4);
            slots[i].SetContent(item, isUnlocked);
            slots[i].ShowLeader(i == 0);
        }

        deckTable.SetUnlock(DeckProxy.maxSquadIndex);
    }


    void UpdateTeamBuff()
    {
        DeckProxy proxy = GetProxy();

        // Seven buffs are always built in a fixed order, so positions match between calls.
        mSkills = new List<SkillVO>();
        mSkills.Add(proxy.CaculateSkillByStar());
        mSkills.Add(proxy.CaculateSkillByLevel());
        mSkills.Add(proxy.CaculateSkillByHp());
        mSkills.Add(proxy.CaculateSkillByATK());
        mSkills.Add(proxy.CaculateSkillByTeamFull());
        mSkills.Add(proxy.CaculateSkillByFoil());
        mSkills.Add(proxy.CaculateSkillByEvolveLevel());

        combos = new List<ComboItemVO>();
        for(int i = 0, imax = mSkills.Count; i < imax; i++)
        {
            ComboItemVO vo = new ComboItemVO();
            // A null result gets a placeholder id of 10000 plus its position. For example, a null
            // HP buff (position 2) becomes 10002, so the combo table and OnEditBack always see an
            // id.
            if (mSkills[i] == null)
            {
                mSkills[i] = new SkillVO();
                mSkills[i].skillId = 10000 + i;
            }
            vo.skill = mSkills[i].skillId;
            combos.Add(vo);
        }

        ResetTeamBuff();
    }

    void UpdateSquadSkin()
    {
        squadList.SetConent();
    }

    void UpdateTop()
    {
        topInfo.SetContent();
    }

    /// <summary>
    /// Does nothing before UpdateTeamBuff has built combos.
    /// </summary>
    public void ResetTeamBuff()
    {
        if(combos != null)
        {
            comboTable.SetContent(combos);
        }
    }

    public void OnEdit(int index)
    {
        editingIndex = index;
        // Snapshot for OnEditBack; the list is not copied, but UpdateTeamBuff later gives mSkills
        // a new list.
        mLastSkills = mSkills;

        // The editor opens only when the sidebar callback passes control to ShowDeckEditor.
        MainContainer.MoveDownSidebar(ShowDeckEditor);
    }

    public void ShowDeckEditor(GameObject obj)
    {
            // The notification is sent after an FPSDisplay timeout of 1. The old editor gets the
            // edited position, and the new one gets a DeckEditVO carrying the edit mode.
            FPSDisplay.SetTimeout(1, () =>
            {
                if (NewDeckEditPanelMediator.useOldDeckEdit)
                {
                    ApplicationFacade.Instance.SendNotification("showDeckEditor", editingIndex);
                } else {
                    ApplicationFacade.Instance.SendNotification(
                        "module_new_deck_editor",
                        new DeckEditVO(editMode)
                    );
                }
                
            });
    }

    public void OnEditBack()
    {
        // Positions are compared only when both lists have the same length. If UpdateTeamBuff has
        // not run since OnEdit, both fields refer to the same list and nothing animates.
        if (mLastSkills != null && mLastSkills.Count == mSkills.Count)
        {
            for (int i = 0, imax = mSkills.Count; i < imax; i++)
            {
                if (mLastSkills[i].skillId != mSkills[i].skillId)
                {
                    // Each buff whose id changed plays its animation on the matching combo item.
                    ComboItemView item = comboTable.GetItem(i);
                    if (item != null)
                    {
                        item.PlayAni((int)SkillItemView.AniMode.ESM_PAH);
                    }
                }
            }
        }
    }

    public bool IsLeaderEmpty()
    {
        List<DeckItemVO> slots = DeckProxy.cardSlots;

        // An empty list, a null first slot or a negative gid all count as having no leader.
        return slots.Count == 0 || slots[0] == null || slots[0].gid < 0;
    }

    /// <summary>
    /// The slot gids become one string, which SaveDeck receives together with showModule (empty by
    /// default).
    /// </summary>
    public void OnSave(string showModule = "")
    {
        List<DeckItemVO> cards = DeckProxy.cardSlots;
        string deck = DeckProxy.ConvertSlotsGidToString(cards);

        DeckProxy proxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
        proxy.SaveDeck(deck, showModule);
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}
