using UnityEngine;
using PrivetorLab.Core;

/**
 * The gacha screen: one gacha of the list at a time (previous / next), its cost and target card;
 * the summon and target buttons go to actionHandler ("gacha_summon", "gacha_target" with the GachaItemVO), the recent
 * button asks the recent summons ("gacha_recent"), which show in recentView.
 */
public class GachaPanelView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public UILabel gachaLabel;
	public UILabel costLabel;
	public UILabel targetLabel;
	public GachaSummonButton summonButton;
	public GameObject targetButton;
	public GameObject prevButton;
	public GameObject nextButton;
	public GameObject recentButton;
	public GachaRecentView recentView;

	private GachaListVO data;
	private int index;

	void Awake()
	{
		UIEventListener.Get(targetButton).onClick = OnTargetClick;
		UIEventListener.Get(prevButton).onClick = delegate(GameObject go) { ShowGacha(index - 1); };
		UIEventListener.Get(nextButton).onClick = delegate(GameObject go) { ShowGacha(index + 1); };
		summonButton.clickHandler = OnSummon;
		UIEventListener.Get(recentButton).onClick = delegate(GameObject go) { actionHandler.handleAction("gacha_recent", null, this); };
		recentView.gameObject.SetActive(false);
	}

	public void ShowRecent(GachaEventsVO vo)
	{
		recentView.gameObject.SetActive(true);
		recentView.SetContent(vo);
	}

	/** shows the gachas, starting with the one of gachaId (or the first) */
	public void SetContent(GachaListVO vo, string gachaId)
	{
		data = vo;
		int start = 0;
		for (int i = 0; i < vo.gachas.Length; i++)
		{
			if (vo.gachas[i].gachaId == gachaId)
			{
				start = i;
			}
		}
		ShowGacha(start);
	}

	public GachaItemVO CurrentGacha
	{
		get { return data != null && index < data.gachas.Length ? data.gachas[index] : null; }
	}

	public void ShowGacha(int i)
	{
		if (data == null || i < 0 || i >= data.gachas.Length)
		{
			return;
		}
		index = i;
		GachaItemVO item = data.gachas[i];
		gachaLabel.text = item.gachaId;
		costLabel.text = (item.cost != null && item.cost.Length > 0) ? item.cost[0].costCount + " " + item.cost[0].costType : string.Empty;
		summonButton.SetContent(item);
		targetButton.SetActive(item.targetable);
		targetLabel.text = item.targetCardVO != null ? DataStr.getString("card.name." + item.targetCardVO.id) : string.Empty;
		prevButton.SetActive(i > 0);
		nextButton.SetActive(i < data.gachas.Length - 1);
	}

	void OnSummon(GachaItemVO item)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("gacha_summon", item, this);
		}
	}

	void OnTargetClick(GameObject go)
	{
		if (actionHandler != null && CurrentGacha != null)
		{
			actionHandler.handleAction("gacha_target", CurrentGacha, this);
		}
	}
}
