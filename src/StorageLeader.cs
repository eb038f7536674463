/*
 * Leader storage whose first slot holds the hero card. Awake sets up the squads. IsEmpty and
 * GetData read slot 0, and AddCard fills an empty slot. Preview shows a card in slot 0 and in its
 * AniHeroInfo, optionally against the card's earlier version, and updates the experience slider.
 */
using UnityEngine;
using PrideRo;

public class StorageLeader : StorageTable {

    public UISlider slider_exp;
    public GameObject go_tip;
    public UILabel VIPTipsText;
    void Awake()
    {
        InitSquads();
    }

    public override bool IsEmpty()
    {
        // Only slot 0 counts; other slots are not checked.
        return slotList[0].data == null;
    }

    public DeckItemVO GetData()
    {
        return slotList[0].data as DeckItemVO;
    }

    public bool AddCard(DeckItemVO vo)
    {
        StorageItem slot = GetEmptySlot();
        if (vo == null || slot == null)
        {
            return false;
        }
        slot.DragIn(vo);
        return true;
    }

    public void Preview(DeckItemVO vo, DeckItemVO oldVO = null, bool preViewEnhance = false)
    {
        StorageItem slot = slotList[0];
        slot.SetContent(vo, oldVO);

        // AniHeroInfo is optional. preViewEnhance selects the single-argument preview, which
        // leaves out oldVO.
        AniHeroInfo stat = slot.GetComponentInChildren<AniHeroInfo>();
        if (stat != null)
        {
            DeckItemVO tempVO = vo;
         
            if (preViewEnhance)
            {
                slot.GetComponentInChildren<AniHeroInfo>().Preview(vo);
            }
            else
            {
                slot.GetComponentInChildren<AniHeroInfo>().Preview(vo, oldVO);
            }
           

            vo = tempVO;
        }

        if (slider_exp != null)
        {
            if (vo != null)
            {
                slider_exp.gameObject.SetActive(true);
                VIPTipsText.gameObject.SetActive(true);
                // A handler that is set takes over filling the slider from the default ratio.
                if (ExpProgressHandler != null)
                {
                    ExpProgressHandler(slider_exp);
                }
                else
                {
                    // Fill is exp divided by EXP, or zero when EXP is zero to avoid dividing by
                    // zero; for example, exp 30 of EXP 120 gives 0.25.
                    slider_exp.sliderValue = vo.EXP == 0 ? 0 : (float)vo.exp / vo.EXP;
                }
            }
            else
            {
                // With no card, the slider and the VIP text are hidden; both have to be assigned
                // when slider_exp is.
                slider_exp.gameObject.SetActive(false);
                VIPTipsText.gameObject.SetActive(false);
            }
        }
    }

    public void DragOut()
    {
        // Dragging out of an empty leader does nothing.
        if (IsEmpty())
        {
            return;
        }
        slotList[0].DragOut();
    }
  
    public System.Action<UISlider> ExpProgressHandler;
   
}
