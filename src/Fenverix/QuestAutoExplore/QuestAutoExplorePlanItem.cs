/*
 * Shows one explore plan's duration and two cost values, and forwards clicks through OnPlanClick,
 * which QuestAutoExploreModule assigns. ShowCostItem swaps between sprite and texture cost icons.
 */
using System;
using UnityEngine;

namespace Fenverix.QuestAutoExplore
{
    public class QuestAutoExplorePlanItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel sweepTime;
        [SerializeField]
        private UILabel item1Num;
        [SerializeField]
        private UILabel item2Num;
        [SerializeField]
        private GameObject selectedFrame;
        [SerializeField]
        private UISprite spr_item1;
        [SerializeField]
        private UISprite spr_item2;
        [SerializeField]
        private UITexture uiTex_item1;
        [SerializeField]
        private UITexture uiTex_item2;

        public Action OnPlanClick;

        public void SetContent(ExplorePlanVO vo)
        {
            // duration is in seconds and is shown in hours with two decimals, e.g. 5400 gives
            // "1.50H".
            sweepTime.text = (vo.duration / 3600f).ToString("0.00") + "H";
            item1Num.text = vo.NeedsAP.ToString();
            item2Num.text = vo.maxBP.ToString();
        }

        public void ShowCostItem(bool isNightMare)
        {
            // true shows the texture icons and hides the sprite icons; false does the reverse.
            spr_item1.gameObject.SetActive(!isNightMare);
            spr_item2.gameObject.SetActive(!isNightMare);
            uiTex_item1.gameObject.SetActive(isNightMare);
            uiTex_item2.gameObject.SetActive(isNightMare);
        }

        private void OnClick()
        {
            // Does nothing until a handler has been assigned.
            if (OnPlanClick != null)
            {
                OnPlanClick();
            }
        }
    }
}
