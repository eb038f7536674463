/**
 * New look of the side tool bar button with the tag: its icon sprite, and its text as a
 * localization key (contextKey) or, without one, as plain text (dirextText). Empty values keep the old ones.
 */
public class SideButtonDataVO
{
	public string tag;
	public string sprite;
	public string contextKey;
	public string dirextText;

	public SideButtonDataVO(string tag, string sprite, string contextKey, string dirextText)
	{
		this.tag = tag;
		this.sprite = sprite;
		this.contextKey = contextKey;
		this.dirextText = dirextText;
	}
}
