using UnityEngine;

/**
 * One achievement of the list: its name, what it asks and how far the player got; once reached, its claim button
 * claims the reward.
 */
public class AchievementItemView : MonoBehaviour
{
	public UILabel lb_name;
	public UILabel lb_desc;
	public UILabel lb_progress;
	public GameObject btn_claim;

	private AchievementItemVO vo;

	void Awake()
	{
		UIEventListener.Get(btn_claim).onClick = (GameObject go) =>
		{
			AchievementProxy proxy = ApplicationFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
			proxy.ClaimAchievement(vo.ID);
		};
	}

	public void SetContent(AchievementItemVO vo)
	{
		this.vo = vo;
		lb_name.text = vo.name;
		lb_desc.text = vo.desc;
		lb_progress.text = vo.count + "/" + vo.total;
		btn_claim.SetActive(vo.count >= vo.total && !vo.claimed);
	}

	public int ID
	{
		get { return vo.ID; }
	}

	public void Claimed()
	{
		vo.claimed = true;
		btn_claim.SetActive(false);
	}
}
