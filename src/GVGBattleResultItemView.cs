/*
 * Fills one reward row: bLastDefend picks the capture title and description, otherwise the defeat
 * ones, and featNum is always shown next to the feat icon.
 */
using UnityEngine;

public class GVGBattleResultItemView : MonoBehaviour {
    public UILabel mResultTxt;
    public UILabel mResultDesc;
    public UILabel mScore;
    public UISprite mScoreIcon;

    public void SetContent(int featNum, bool bLastDefend) {
        if (bLastDefend) {
            mResultTxt.text = DataStr.getString("gvg.result.capture.title");
            mResultDesc.text = DataStr.getString("gvg.result.Capture.desc");
        } else {
            mResultTxt.text = DataStr.getString("gvg.result.defeat.title");
            mResultDesc.text = DataStr.getString("gvg.result.defeat.desc");
        }
        mScore.text = featNum.ToString();
        mScoreIcon.spriteName = "common_icon_feat";
    }

}
