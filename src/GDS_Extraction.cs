/**
 * Gold cost of extracting a card per evolve level (GDSVO.extraction, keyed by the card's original star).
 */
public class GDS_Extraction
{
	public int evolve_gold1;
	public int evolve_gold2;
	public int evolve_gold3;
	public int evolve_gold4;
}
