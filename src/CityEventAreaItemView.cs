/*
 * Fills a city event area row with the name, description, cost, a currency icon chosen by scoreId,
 * and either a percentage progress display or an infinity graph.
 */
using UnityEngine;

public class CityEventAreaItemView : MonoBehaviour
{
    public UILabel Name;
    public UILabel Description;
    public UILabel CostValue;
    public GameObject CurrencyIconRoot;
    public CommonReward CurrencyIconPrefab;
    /// <summary>
    /// Passed by ref to SetCurrencyIcon, so that call can store or replace the icon instance that
    /// is kept here between refreshes.
    /// </summary>
    CommonReward CurrencyIcon;
    public GameObject ProgressPercentageGraph;
    public GameObject InfinityProgressGraph;
    public UILabel ProgressPercentageValue;
    public UISlider ProgressPercentageSlider;

    public ABPPotionIcon APIcon;

    public void SetContent(QuestAreaVO vo)
    {
        Name.text = vo.extraAreaInfo.name;
        Description.text = vo.extraAreaInfo.des;
        CostValue.text = "-" + vo.costAP.ToString();

        CityEventCityDetailsView.SetCurrencyIcon(CurrencyIconRoot, CurrencyIconPrefab, vo.extraAreaInfo.scoreId, ref CurrencyIcon);

        // A negative progress selects the infinity graph. For example, -1 shows infinity, while 40
        // sets the slider to 0.4 and the label to "40".
        ProgressPercentageGraph.SetActive(vo.progress >= 0);
        InfinityProgressGraph.SetActive(vo.progress < 0);
        APIcon.SetContent(true);
        if(vo.progress >= 0)
        {
            ProgressPercentageSlider.sliderValue = (vo.progress * 1f) / 100f; ;
            ProgressPercentageValue.text = vo.progress.ToString();
        }
    }
}
