using System;

/**
 * Replaces the click handler of the side tool bar button with the tag (until the tool bar resets it).
 */
public class SideButtonClickHandlerVO
{
	public string tag;
	public EventHandler<EventArgs> clickHandler;
}
