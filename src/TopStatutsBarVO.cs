/// <summary>
/// Carries a top status bar title as both text and a key.
/// </summary>
public class TopStatutsBarVO
{
	public string titleName;
	public string titleKey;
}
