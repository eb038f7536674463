/*
 * Modal list for loading and saving deck profiles. SetContent decides whether saving is possible,
 * rebuilds one DeckOption row per owned profile plus a tip row for the next slot, and selects the
 * first row. Each row calls OnOptionClick to become the active option, or, for the tip row, to
 * request a new profile. Load and Save act on the active option by notification, and a screen mask
 * shows while the list is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckSelector : MonoBehaviour {

    public DeckOption optionPrefab;

    public UIImageButton btn_load;
    public UIImageButton btn_save;
    public UILabel lb_slotInfo;

    public Transform root;
    DeckOption activeOption;
    public UIDraggablePanel dragPanel;

    List<DeckOption> options = new List<DeckOption>();

    /// <summary>
    /// Set in SetContent and combined with the selection in EnableButtons.
    /// </summary>
    bool bCanSave = true;
	
    void Awake()
    {
    }


    void OnEnable()
    {
        MainContainer.ShowScreenMask(true, false, false);
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false, false, false);
    }


    public void SetContent(DeckEditMode editMode)
    {
        // Must be set before InitOptions and SelectDefault, which call EnableButtons; saving needs
        // a deck that is not empty and not yet saved.
        bCanSave = !deckProxy.IsDeckEmpty() && !deckProxy.IsDeckSaved();

        InitOptions(editMode);

        SelectDefault();

        dragPanel.ResetPosition();

        // Save is offered only in Normal mode; without it, Load moves from x 450 to 325.
        btn_save.gameObject.SetActive(editMode == DeckEditMode.Normal);
        UnityEngine.Vector3 vec = btn_load.transform.localPosition;
        vec.x = (editMode == DeckEditMode.Normal) ? 450 : 325;
        btn_load.transform.localPosition = vec;
    }

    void InitOptions(DeckEditMode editMode)
    {
        Clear();

        DeckProxy.deckProfile.Check();

		int nProfile = DeckProxy.deckProfile.nProfile;
		for (int i = 0; i < nProfile; i++)
        {
            DeckOption option = Instantiate(optionPrefab) as DeckOption;

            option.transform.parent = root;

            option.transform.localScale = Vector3.one;
            // Rows stack downwards 125 units apart, so row 2 sits at y -250.
            option.transform.localPosition = new Vector3(0, -i * 125, 0);
            option.SetContent(i, editMode);

            options.Add(option);
        }

        // A tip row for buying the next slot is added only while the profile count is below
        // maxProfile; its index equals nProfile.
        if (DeckProxy.deckProfile.nProfile < DeckProxy.deckProfile.maxProfile)
        {
            DeckOption option = Instantiate(optionPrefab) as DeckOption;

            option.transform.parent = root;

            option.transform.localScale = Vector3.one;
            option.transform.localPosition = new Vector3(0, -nProfile * 125, 0);
            option.SetContentTip(nProfile, editMode);

            options.Add(option);
        }

        // Buttons stay off until a row is selected.
        EnableButtons(false);

        lb_slotInfo.text = DeckProxy.deckProfile.nProfile + " / " + DeckProxy.deckProfile.maxProfile;
    }

    void Clear()
    {
        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // runs.
        for (int i = 0, imax = root.childCount; i < imax; i++)
        {
            Transform trans = root.GetChild(i);
            GameObject.Destroy(trans.gameObject);
        }

        options.Clear();
    }

    void SelectDefault()
    {
        // With no rows, options[0] throws and the exception is ignored.
        try {
            OnOptionClick(options[0]);
        } catch {}
    }

    public void OnOptionClick(DeckOption target)
    {
        if (activeOption != null)
        {
            activeOption.MarkAsActive(false);
        }

        // Indices below nProfile are real profiles. The tip row's index equals nProfile, so
        // clicking it sends the add-profile command instead. The previous row is unmarked either
        // way, but on the tip path activeOption still points at it.
        if (target.mIndex < DeckProxy.deckProfile.nProfile)
        {
            target.MarkAsActive(true);
            activeOption = target;

            EnableButtons(true);
        }
        else
        {
            EnableButtons(false);
            ApplicationFacade.Instance.SendNotification("command_add_deck_profile");
        }
    }

    public void onCloseClick()
    {
        gameObject.SetActive(false);

        // Every row writes its edited name back into its profile data.
        for (int i = 0, imax = root.childCount; i < imax; i++)
        {
            Transform trans = root.GetChild(i);
            DeckOption option = trans.GetComponent<DeckOption>();
            if (option != null)
            {
                option.UpdateOption();
            }
        }
    }

    void OnLoadClick()
    {
        if (activeOption == null) return;

        onCloseClick();
        ApplicationFacade.Instance.SendNotification("command_load_deck_profile", activeOption.mIndex);
    }

    void OnSaveClick()
    {
        if (activeOption == null) return;

        // The name is stored before the save command so the saved profile carries it.
        activeOption.UpdateOption();
        ApplicationFacade.Instance.SendNotification("command_save_deck_profile", activeOption.mIndex);
        activeOption.Refresh();

        btn_save.isEnabled = false;

		// The selector closes after an FPSDisplay timeout of 300.
		FPSDisplay.SetTimeout(300, () => {
            onCloseClick();
        });
    }

    void EnableButtons(bool bTrue)
    {
        btn_load.isEnabled = bTrue;
        // Save needs both a selection and bCanSave.
        btn_save.isEnabled = bTrue && bCanSave;
    }

    DeckProxy deckProxy
    {
        get
        {
            return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
        }
    }

}
