/**
 * The number tip of the side tool bar button with the tag: points > 0 shows the number,
 * -1 shows "NEW", 0 hides it.
 */
public class SideButtonTipVO
{
	public string tag;
	public int points;

	public SideButtonTipVO(string tag, int points = -1)
	{
		this.tag = tag;
		this.points = points;
	}
}
