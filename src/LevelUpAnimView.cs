using UnityEngine;

/**
 * The level-up screen: the new level, stamina and mana, and the points won; a tap closes it.
 */
public class LevelUpAnimView : MonoBehaviour
{
	public UIEventListener.VoidDelegate onClickHandler;

	public UILabel lb_level;
	public UILabel lb_ap;
	public UILabel lb_bp;
	public UILabel lb_points;

	public void SetContent(PlayerInfo info)
	{
		lb_level.text = info.level.ToString();
		lb_ap.text = info.maxAP.ToString();
		lb_bp.text = info.maxBP.ToString();
		lb_points.text = info.points.ToString();
	}

	void OnClick()
	{
		onClickHandler(gameObject);
	}
}
