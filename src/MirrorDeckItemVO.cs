/**
 * A copy of a card placed in an edited party (wheel war / league) rather than the owned card itself:
 * mirrorId stands for the card in the party lists (negative slot numbers while editing).
 */
public class MirrorDeckItemVO : DeckItemVO
{
	public int mirrorId;
}
