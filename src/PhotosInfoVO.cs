/**
 * The answer to AvatarService.getAvatarInfo: the player's avatar pictures, unlocked or not.
 */
public class PhotosInfoVO : BaseVO
{
	public PhotoInfo[] avatar;
}

/**
 * One avatar picture; status is true once it is unlocked.
 */
public class PhotoInfo
{
	public bool status;
}
