/*
 * Shows a skill combo popup with its name, effect, condition, level-up condition and description,
 * plus previews of up to four member cards. Awake builds the four previews once, at offsets from
 * xArr and yArr, and Start lets a tap on dlg or close hide the popup. OnEnable blanks every label
 * and loads the background texture, OnDisable unloads it, and SetContent fills the labels from
 * "skill.*" string keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillDialog : MonoBehaviour
{
	public GameObject dlg;
    public GameObject close;
	public OTA_UITexture icon;
    public UILabel lb_name;
    public UILabel lb_effect;
    public UILabel lb_condition;
    public UILabel lb_levelup_condition;
    public UILabel lb_character;
	public Card cardPrefab;
    public GameObject go_cardList;
    private List<Card> mComboCards;
    public UITexture ut_bg;
	/// <summary>
	/// Awake reads index 0 to 3 of both arrays, so each needs at least four entries.
	/// </summary>
	public int[] xArr = new int[]{-100,100,100,-100}; 
	public int[] yArr = new int[]{50,50,-50,-50};

    void Awake()
    {
        mComboCards = new List<Card>();
        // With no card container or prefab the list stays empty, and SetContent skips the card
        // previews.
        if (go_cardList != null && cardPrefab != null)
        {
            for (int i = 0; i < 4; i++)
            {
                Card c = Instantiate(cardPrefab) as Card;
                c.transform.parent = go_cardList.transform;
                c.transform.localPosition = new Vector3(xArr[i], yArr[i], -1);
                c.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                mComboCards.Add(c);
            }
        }
    }

    void Start()
    {
        PrideRo.Utils.BindButtonClickEvent(dlg, "OnDlgTap", gameObject);
        PrideRo.Utils.BindButtonClickEvent(close, "OnDlgTap", gameObject);
    }

    /* 確保清理 current text */
    void OnEnable(){
        SetLable (lb_name,string.Empty);
        SetLable (lb_effect,string.Empty);
        SetLable (lb_condition,string.Empty);
        SetLable (lb_character,string.Empty);
        SetLable (lb_levelup_condition, string.Empty);
        // The texture is loaded on every enable and released in OnDisable, so it is held only
        // while the popup is visible.
        TextureHelper.SetTexture(ut_bg,TextureManager.Instance.GetTexture("UI/deck_combo_bg"), false);
    }

    void OnDisable(){
        TextureHelper.UnloadTexture(ut_bg);
    }

    void OnDlgTap()
    {
        gameObject.SetActive(false);
    }

    public void SetContent(ComboItemVO vo)
    {
        if (icon != null) icon.SetComboIcon(vo.skill.ToString());
        // Each label key is a fixed prefix plus the skill value, e.g. "skill.name." followed by
        // the skill.
        SetLable(lb_name, DataStr.getString("skill.name." + vo.skill));
        SetLable(lb_effect, DataStr.getString("skill.effect." + vo.skill));							// 卡牌激活標題
        SetLable(lb_condition, DataStr.getString("skill.condition." + vo.skill));					// 各項說明
        SetLable(lb_character, DataStr.getString("skill.desc." + vo.skill));
        SetLable(lb_levelup_condition, DataStr.getString("skill.lvcondition." + vo.skill));
        if (vo.deckItems != null && mComboCards.Count > 0)
        {
            // Card i shows deckItems[i] or is cleared and hidden; with 2 items, cards 0 and 1 show
            // and 2 and 3 hide, and items past the fourth are ignored.
            for (int i = 0, l = mComboCards.Count; i < l; i++)
            {
                mComboCards[i].SetContent(i < vo.deckItems.Count ? vo.deckItems[i] : null, null);
                mComboCards[i].gameObject.SetActive(i < vo.deckItems.Count);
            }
        }
    }

    public void SetLable(UILabel lb, string ctx) {
        // Missing labels are skipped, so prefabs may leave any label out.
        if (lb != null){ lb.text = ctx; }
    }

    private DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}
