/**
 * Answer of UserService.getNewOfferInfo: the offers the offer tool pages through.
 */
public class MultiOfferToolVO : BaseVO
{
	public OfferToolVONew[] offers;
}
