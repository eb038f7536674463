/*
 * Shows one combo's details: its skill name and effect text, its icon, and one card per deck item
 * in a repositioned table. The dark backdrop material is built once on wake. The background
 * texture is loaded on enable and unloaded on disable, so it is held only while the panel is
 * visible.
 */
using UnityEngine;
using PrideRo;

public class ComboDetailView : MonoBehaviour
{
    public UITexture bgBlack;
    public EXT_UITexture comboBG;
    public UITable comboCardList;
    public UILabel comboName;
    public UILabel comboDesc;
    public UILabel lb_tip;
    public UILabel lb_tip_single;
    public OTA_UITexture comboIcon;
    public Card[] comboCards;
    void Awake()
    {
        Shader mShader = Shader.Find("Unlit/Transparent Colored");
        bgBlack.material = new Material(mShader);
        bgBlack.color = new Color(0,0,0,0.85882354f);
    }
    void OnEnable()
    {
        comboBG.setTexturePath("UI/combo_bg");
    }
    void OnDisable()
    {
        TextureHelper.UnloadTexture(comboBG);
    }

    public void SetContent(ComboItemVO combo)
    {
        comboName.text  = DataStr.getString("skill.name." + combo.skill);
        comboDesc.text = DataStr.getString("skill.effect." + combo.skill);

        comboIcon.SetComboIcon(combo.skill.ToString());
        // The single-card tip shows when the combo has zero or one deck item; with 3 items lb_tip
        // shows instead.
        bool isSingle = combo.deckItems.Count <= 1;
        lb_tip.gameObject.SetActive(!isSingle);
        lb_tip_single.gameObject.SetActive(isSingle);
        // Slots past the deck item count are hidden, and deck items past comboCards.Length are not
        // shown.
        for (int idx = 0; idx < comboCards.Length; idx++)
        {
            if(idx < combo.deckItems.Count){
                comboCards[idx].setSmallCardId(combo.deckItems[idx].id, true, combo.deckItems[idx].IsFoil);
            }
            comboCards[idx].gameObject.SetActive(idx < combo.deckItems.Count);
        }
        // Runs after the active flags change so the table lays out only the visible cards.
        comboCardList.Reposition();
    }
    public void CloseComboDetail()
    {
        this.gameObject.SetActive(false);
    }
}
