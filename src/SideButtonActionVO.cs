/** Body of "enable_side_bar": turns the side tool bar button with this tag on or off. */
public class SideButtonActionVO
{
	public string tag;
	public bool enable;

	public SideButtonActionVO(string tag, bool enable)
	{
		this.tag = tag;
		this.enable = enable;
	}
}
