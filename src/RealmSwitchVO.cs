/**
 * Answer of UserService.changeLoginServer (the realm the player signs in to next).
 */
public class RealmSwitchVO : BaseVO
{
}
