/**
 * The answer of CardService.toogleCardLockState, passed on as "toogleCardLockOk".
 */
public class CardLocklVO : BaseVO
{
	/// <summary>
	/// The card whose lock state was toggled.
	/// </summary>
	public int gid;
	/** 1 when the card is now locked */
	public int locked;
	/** seconds the unlocking takes (0: not unlocking) */
	public int unlock_countdown;
}
