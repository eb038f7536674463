/**
 * The answer to AvatarService.getAvatarInfo: the player's avatar pictures, unlocked or not.
 */
public class PhotosInfoVO : BaseVO
{
	public PhotoInfo[] avatar;
}

/**
 * One avatar picture (a card's picture); status is true once it is unlocked.
 */
public class PhotoInfo
{
	/** the avatar's card id, sent to AvatarService.setAvatarCard */
	public int id;
	public bool status;
}
