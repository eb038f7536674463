/**
 * A side tool bar menu, read from Resources/Menu/<name> (JSON): its buttons, whether the "buy more"
 * button shows, and the top status bar (none when null).
 */
public class MenuVO
{
	public ToolBarItemVO[] menu;
	public bool hasBuyMore;
	public TopStatutsBarVO topBar;
}
