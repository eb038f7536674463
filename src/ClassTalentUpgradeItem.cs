/*
 * Shows one talent whose upgrade is running: SetContent fills name, caption, picture and a first
 * bar from a TalentVO, and ClassView then calls UpdateProgress each frame with a formatted
 * remaining time. ClearData detaches the talent so those per-frame calls no longer match it.
 */
using UnityEngine;

public class ClassTalentUpgradeItem : MonoBehaviour
{

    public UILabel talentName;
    public UILabel progressTip;
    public UILabel leftTime;
    public UISprite progress;
    public OTA_UITexture talentPic;
    public TalentVO talentInfo;

    void Start()
    {

    }

    public void UpdateProgress(int talentId, string formatTime)
    {
        // Reset first, so an item whose talent differs or has no time left shows an empty bar.
        progress.fillAmount = 0;
        if(talentInfo != null)
        {
            if(talentInfo.leftTime > 0 && talentInfo.talentId == talentId)
            {
                leftTime.text = formatTime;
                // The bar shows the elapsed share of the required time: timeRequire 100 and
                // leftTime 25 give 0.75.
                progress.fillAmount = (talentInfo.timeRequire - talentInfo.leftTime)/talentInfo.timeRequire;
            }
        }
    }

    public void SetContent(TalentVO vo1)
    {
        talentInfo = vo1;
        talentName.text = DataStr.getString("Class.talent.name." + talentInfo.talentId);
        progressTip.text = DataStr.getString("class.talent.text.progressBar");
        progressTip.color = Color.yellow + Color.red;
        leftTime.text = talentInfo.leftTime.ToString ();
        progress.fillAmount = (talentInfo.timeRequire - talentInfo.leftTime)/talentInfo.timeRequire;
        // A talent at level 0 takes the picture of its level 1 entry; keys of the talentLevel
        // table are strings.
        if(talentInfo.level == 0)
        {
            talentPic.SetMiscRes(GDSProxy.Instance.gdsVO.talentLevel[talentInfo.talentId.ToString()][(talentInfo.level + 1).ToString()].picId, true, AssetPoolId.GVG_OTHERS, true);
        }else
        {
            talentPic.SetMiscRes(GDSProxy.Instance.gdsVO.talentLevel[talentInfo.talentId.ToString()][talentInfo.level.ToString()].picId, true, AssetPoolId.GVG_OTHERS, true);
        }
    }
    public void ClearData()
    {
        talentInfo = null;
    }
}
