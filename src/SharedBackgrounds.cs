/** Background pictures shared by several modules (MainContainer.SetBackground). */
public class SharedBackgrounds
{
	public const string BACKGROUND_DECK = "Bg/bg_deck";
}
