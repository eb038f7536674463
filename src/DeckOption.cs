/*
 * One row in the deck profile selector. It shows a saved profile's name, totals, rank and hero
 * card, or, as a tip row, the price of buying the next profile slot. Clicks go to the DeckSelector
 * found among its parents. UpdateOption writes the edited name label back into the profile data
 * before the selector closes or saves.
 */
using UnityEngine;

public class DeckOption : MonoBehaviour {

    public int mIndex;
	public DeckEditMode mEditMode;

    public UILabel lb_name;
	public UILabel lb_rank;
    public UILabel lb_bp;
    public UILabel lb_atk;
    public UILabel lb_hp;
    public UISprite sp_array;
    public GameObject go_slot;
    public GameObject go_tip;
    public UISprite sp_gold;
    public UILabel lb_needs;
    public UILabel lb_index;

    public UIInput nameInput;
    
    public DeckProfileOption data;

    public Card cardPrefab;
    public GameObject go_learderRoot;
    
    Card card;

    public UIImageButton buttonEdit;

    void Awake()
    {
        // The leader card is created once and placed under go_learderRoot at z -1.
        card = (Instantiate(cardPrefab) as Card);
        card.transform.parent = go_learderRoot.transform;
        card.transform.localPosition = new Vector3(0, 0, -1);
        card.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Refresh()
    {
        SetContent(mIndex, mEditMode);
    }

    public void SetContent(int idx, DeckEditMode editMode)
    {
        // Any exception, such as an index past the saved options, is caught and ignored, and the
        // row stays as it was.
        try {
            mIndex = idx;
            mEditMode = editMode;
            DeckProfileOption profile = DeckProxy.deckProfile.profile.options[mIndex];
            SetContent(profile);
            // Editing is enabled only in Normal mode.
            buttonEdit.isEnabled = mEditMode == DeckEditMode.Normal;
        } catch {}
    }

    public void SetContent(DeckProfileOption deckOptionData)
    {
        data = deckOptionData;

        string deckName = data.name;
        if (string.IsNullOrEmpty(deckName))
        {
            // An unnamed profile gets a localized default using its one-based position, so index 0
            // shows as 1.
            deckName = DataStr.getString("common.button.party1", mIndex + 1);
        }

        PrideRo.Utils.SetLabel(lb_name, deckName);
        PrideRo.Utils.SetLabel(lb_bp, data.totalCost);
        PrideRo.Utils.SetLabel(lb_atk, data.totalATK);
        PrideRo.Utils.SetLabel(lb_hp, data.totalHP);
        PrideRo.Utils.SetLabel(lb_index, mIndex + 1);
		
		lb_rank.text = DeckRankUtil.GetDeckRank(data.rank);

        // The hero card is updated only for positive image ids; otherwise the previous card stays.
        if (data.heroImg > 0)
		{
            card.setSmallCardId(data.heroImg, false, data.isFoil);
        }

        ShowTip(false);
    }

    public void SetContentTip(int idx, DeckEditMode editMode)
    {
        mIndex = idx;
        mEditMode = editMode;

        ShowTip(true);

        // Reads the price for slot idx, which the selector passes as the current profile count.
        int costNum = DeckProxy.deckProfile.slotCost[idx].costNum;
        string costType = DeckProxy.deckProfile.slotCost[idx].costType;

        // NGUI color tags: red when the player's resource is below the price, green when equal or
        // above. For example, 500 gold owned against 500 needed shows green.
        string color = "[ff0000]";
        if (PlayerInfoProxy.Instance().GetResourceByName(costType) >= costNum)
        {
            color = "[00ff00]";
        }

        string txt = color + costNum + "[-]";

        PrideRo.Utils.SetLabel(lb_needs, txt);

        // Any cost type other than gold shows the gems icon.
        sp_gold.spriteName = costType == "gold" ? "common_icon_gold" : "common_icon_gems";
    }

    void ShowTip(bool bTrue)
    {
        go_slot.gameObject.SetActive(!bTrue);
        go_tip.gameObject.SetActive(bTrue);
    }

    public void MarkAsActive(bool bTrue)
    {
        sp_array.gameObject.SetActive(bTrue);

        // Deactivating a row also resets its name color to white.
        if (!bTrue)
        {
            lb_name.color = Color.white;
        }
    }

    public void OnClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        DeckSelector selector = NGUITools.FindInParents<DeckSelector>(gameObject);
        if(selector != null)
            selector.OnOptionClick(this);
    }

    public void OnEditClick()
    {
        OnClick();
        // Selects the row first, then gives input focus to the name field.
        UICamera.selectedObject = nameInput.gameObject;
    }

    public void OnSubmit()
    {
        lb_name.color = Color.white;
    }

    public void UpdateOption()
    {
        if(data != null)
        {
            // Copies the displayed name into the profile object so a rename is kept.
            data.name = lb_name.text;
        }
    }
}
