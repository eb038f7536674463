/**
 * The answer of CardService.getCardDetail, passed on as "getCardDetailOk".
 */
public class CardDetailVO : BaseVO
{
}
