using System.Collections.Generic;

/**
 * Answer of PayService.payouts: the gem packages and the offers on them.
 */
public class PayoutVO : BaseVO
{
	public ResultVO result;
	public Offer[] offers;

	public class ResultVO
	{
		public List<Payout> packages;
		/** the tracking id passed to the store with each purchase */
		public string externalTrkid;
	}

	public Payout PayoutByProductId(string productId)
	{
		if (result == null || result.packages == null)
			return null;
		return result.packages.Find(p => p.itunes_productid == productId);
	}

	/** the store product ids of all packages */
	public string[] ProductIds()
	{
		List<string> ids = new List<string>();
		if (result != null && result.packages != null)
		{
			foreach (Payout payout in result.packages)
			{
				if (!string.IsNullOrEmpty(payout.itunes_productid) && !ids.Contains(payout.itunes_productid))
					ids.Add(payout.itunes_productid);
			}
		}
		return ids.ToArray();
	}
}
