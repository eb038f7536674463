/*
 * Edits one squad shown by the shared StorageDeck and keeps its totals, combo table and hero
 * marker in step. SetContent records the squad index both here and in DeckProxy.CurrentSquadIndex
 * before loading the storage. Each storage update calls OnStorageUpdate, which recomputes combos
 * and ATK/HP and refreshes the header of whichever parent panel
 * NewDeckEditPanelMediator.useOldDeckEdit selects. Combo clicks open that panel's combo dialog,
 * and a long press highlights the combo's cards until it ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class SquadEditor : MonoBehaviour
{
	public UILabel squadIndex;
	public UILabel totalATK;
	public UILabel totalHP;
	public StorageDeck storage;
	public ComboTableView comboTable;
	public GameObject hero;
	/// <summary>
	/// -1 until the first SetContent; GetSquadIndex reports it as 0.
	/// </summary>
	private int nIndex = -1;

	void Awake()
	{
		BindEvents();
    }

	void OnEnable()
	{
        //refresh head character
        UpdateHero();
		//OnEnd change
		UpdateCombo();
    }

    private void BindEvents()
	{
		storage.StorageUpdateHandler += OnStorageUpdate;
		comboTable.singleClickHandler += OnComboClick;
		comboTable.longPressStartHandler += OnComboLongPress;
		comboTable.longPressOverHandler += OnComboLongPressOver;

	}

	public void SetContent(int index = 0)
	{
		nIndex = index;
        DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
        // Writes the index to the proxy so other readers of CurrentSquadIndex follow this editor.
        deckProxy.CurrentSquadIndex = nIndex;
        storage.SetContent(index);
        UpdateHero();
    }

	public int GetSquadIndex()
	{
		return nIndex == -1 ? 0 : nIndex;
	}

	public void SwitchSquad()
	{
		// Cycles through the squads, wrapping after maxSquadIndex, e.g. with maxSquadIndex 2 the
		// order runs 0, 1, 2, 0.
		SetContent((nIndex + 1) % (DeckProxy.maxSquadIndex + 1));
    }

	void UpdateHero()
	{
		// The hero marker is shown only on squad 0 and hidden on other squads by scaling it to
		// zero.
		if(nIndex == 0)
		{
			hero.transform.localScale = new Vector3(144f, 38f, 1f);
		}
		else
		{
			hero.transform.localScale = new Vector3(0, 0f, 0f);
		}
	}	
	
	void OnClickSquad1()
	{
		SetContent(0);
	}

	void OnClickSquad2()
	{
		SetContent(1);
	}

	void OnClickSquad3()
	{
		SetContent(2);
    }

	void UpdateCombo()
	{
		// Single combos are requested with a fill count of 4, and the squad combos are appended
		// after them; when the single list is null the squad list is used alone, and the table is
		// left unchanged when both are null.
		List<ComboItemVO> list = storage.GetSelfSigleCombos(4);
		if (list == null)
		{
			list = storage.GetSquadCombos();
		} else
			list.AddRange(storage.GetSquadCombos());
		
		if (list == null)
			return;
		comboTable.SetContent(list, true);
	}

	void OnStorageUpdate(object sender, SimpleEventArgs args)
	{
		UpdateCombo();
        // The storage index is 0-based and is shown 1-based.
        squadIndex.text = (storage.GetIndex() + 1).ToString();

        totalATK.text = storage.GetSquadProperty("ATK").ToString();
		totalHP.text = storage.GetSquadProperty("HP").ToString();
        
        if (NewDeckEditPanelMediator.useOldDeckEdit)
        {
            DeckEditPanelView deckEditor = NGUITools.FindInParents<DeckEditPanelView>(gameObject);
            if (deckEditor != null)
                deckEditor.UpdateTop();
        }
        else 
        {
            NewDeckEditPanelView deckEditor = NGUITools.FindInParents<NewDeckEditPanelView>(gameObject);
            if (deckEditor != null)
                deckEditor.UpdateTop();
        }
	}

	void OnComboClick(object sender, SimpleEventArgs args)
	{
		ComboItemView vo = args.data as ComboItemView;
        if (NewDeckEditPanelMediator.useOldDeckEdit)
        {
            DeckEditPanelView deckEditor = NGUITools.FindInParents<DeckEditPanelView>(gameObject);
            if (deckEditor != null && vo.data != null)
                deckEditor.ShowCombo(vo.data);
        }
        else 
        {
            NewDeckEditPanelView deckEditor = NGUITools.FindInParents<NewDeckEditPanelView>(gameObject);
            if (deckEditor != null && vo.data != null)
                deckEditor.ShowCombo(vo.data);
        }
	}

	void OnComboLongPress(object sender, SimpleEventArgs args)
	{
		ComboItemView vo = args.data as ComboItemView;
		// Highlights only when the combo lists its cards; OnComboLongPressOver clears the
		// highlight.
		if (vo != null && vo.data != null && vo.data.cards != null)
		{
			storage.HighLight(vo.data.cards);
		}
	}

	void OnComboLongPressOver(object sender, SimpleEventArgs args)
	{
		storage.TurnOffHighLight();
	}
}
