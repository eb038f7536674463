/*
 * One combo slot inside a ComboTableView. It shows either a combo icon set through SetContent or a
 * skill icon with a round counter set through SetSkillIcon. Clicks, long presses and animation
 * ends go to the parent table found on Start. Skill counters tick down on each ClearSkillIcon call
 * until the icon is removed, and PlayAni bounces a scale tween back and forth a set number of
 * times before telling the table.
 */
using UnityEngine;
using PrideRo;


public class ComboItemView : UIClicker
{

    public GameObject go_bg;
    public UILabel number_label;
    public OTA_UITexture ut_icon;
    public UITexture ut;

    public TweenScale aniScale;

    public ComboItemVO data;

    private ComboTableView table;


    private int nCount ;
    private int nMaxCount = 2;

    public string mSkillType = null;
    private int mContinueRound = 1;
    private int mFixedRound = 0;

    private void Start()
    {
        // Until Start has run, table stays null and the event forwards below do nothing.
        table = NGUITools.FindInParents<ComboTableView>(gameObject);
    }
    public void SetSkillIcon(string skillType, int round=1, int fixedRound=0)
    {
        mSkillType = skillType;
        Utils.SetTexture(ut, "Skill/" + skillType);
        ut.gameObject.SetActive(true);

        go_bg.gameObject.SetActive(false);
        mContinueRound = round;
        mFixedRound = fixedRound;
        // A fixed round count takes priority over the continue count; with round=1 and
        // fixedRound=0 neither branch runs and the label is left as it was.
        if(mFixedRound > 0)
        {
            number_label.gameObject.SetActive(true);
            Utils.SetLabel(number_label, mFixedRound);
        }
        else if(mContinueRound > 1)
        {
            number_label.gameObject.SetActive(true);
            Utils.SetLabel(number_label, mContinueRound);
        }
    }

    /// <summary>
    /// With force false, a fixed count only rewrites its label, a continue count above 1 drops by
    /// one (3 becomes 2), and only a count of 1 clears the icon; force true clears it at once.
    /// </summary>
    public void ClearSkillIcon(bool force=false)
    {
        if (!force && mFixedRound > 0)
        {
            Utils.SetLabel(number_label, mFixedRound);
        }
        else if (!force && mContinueRound > 1)
        {
            mContinueRound--;
            Utils.SetLabel(number_label, mContinueRound); 
        }
        else
        {
            mSkillType = null;
            Utils.SetTexture(ut, null, true);
            go_bg.gameObject.SetActive(false);
            number_label.gameObject.SetActive(false);
        }
    }

    public void SetContent(ComboItemVO vo, bool showBoarder=true)
    {
        // Resets the scale so a tween stopped mid-play does not leave the slot resized.
        aniScale.transform.localScale = new Vector3(1, 1, 1);
        data = vo;
        if (data != null)
        {
            SetOtaTexture(vo.skill.ToString());
        }
        else
        {
            SetOtaTexture(null);
        }
        go_bg.gameObject.SetActive(showBoarder);
        number_label.gameObject.SetActive(false);
    }

    void SetOtaTexture(string skillType)
    {
        ut_icon.Release(true);
        if (!string.IsNullOrEmpty(skillType))
        {
            ut_icon.SetComboIcon(skillType);
        }
    }


    public void PlayAni(int times)
    {
        if (aniScale != null && times > 0)
        {
            nCount = 0;
            // Each forward pass and each backward pass counts once, so times=1 needs two tween
            // ends.
            nMaxCount = 2 * times;
            aniScale.Reset();
            aniScale.Play(true);
        }
    }
    


    //---------------------------------事件---------------------------------
    public override void OnSingleClick()
    {
        base.OnSingleClick();
        if (table != null)
        {
            table.OnComboClick(this);
        }
    }
    public override void OnLongPressed()
    {
        base.OnLongPressed();
        if (table != null)
        {
            table.OnComboLongPress(this);
        }
    }
    public override void OnLongPressOver()
    {
        base.OnLongPressOver();
        if (table != null)
        {
            table.OnComboLongPressOver(this);
        }
    }   
    /// <summary>
    /// Trace for times=1: the first end sets nCount to 1 and plays in reverse; the second end
    /// reaches 2 and notifies the table.
    /// </summary>
    public void OnAniEnd()
    {
        nCount++;
        if (nCount == nMaxCount)
        {
            if (table != null)
            {
                table.OnComboAniEnd(this);
            }
        }
        else
        {
            aniScale.Play(nCount % 2 == 0);
        }
    }

}
