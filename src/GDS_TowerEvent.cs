/**
 * An event of a boss tower cell (GDSVO.towerEvent, keyed by event id): its image (a card id for
 * monsters and bosses, a misc image for treasures) and the endurance it costs.
 */
public class GDS_TowerEvent
{
	public string imageId;
	public int cost;
}
