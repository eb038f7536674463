/**
 * Embedding a speed stone in a card (GDSVO.cardSpeedUp, keyed by the speed level reached):
 * the stone, how many of it and the gold it costs.
 */
public class GDS_SpeedUp
{
	public int stone_id;
	public int stone_cost;
	public int gold_cost;
}
