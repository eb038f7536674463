/**
 * A card as a player's picture shows it (e.g. the leader card): its picture and its border.
 */
public class PlayerCardVO : StorageItemVO
{
	/// <summary>
	/// The id of the card's picture.
	/// </summary>
	public int imgID;
}
