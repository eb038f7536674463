/**
 * The answer of CardService.toogleCardLockState, passed on as "toogleCardLockOk".
 */
public class CardLocklVO : BaseVO
{
}
