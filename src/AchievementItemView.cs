using UnityEngine;

/**
 * One achievement of the list: its name, what it asks and how far the player got.
 */
public class AchievementItemView : MonoBehaviour
{
	public UILabel lb_name;
	public UILabel lb_desc;
	public UILabel lb_progress;

	public void SetContent(AchievementItemVO vo)
	{
		lb_name.text = vo.name;
		lb_desc.text = vo.desc;
		lb_progress.text = vo.count + "/" + vo.total;
	}
}
