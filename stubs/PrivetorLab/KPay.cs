// Stand-in for the maker's shared SDK, PrivetorLab.KPay: in-app billing. The store sells nothing here: a product request is answered with the products a test put in StoreProducts (none by default).
using System.Collections.Generic;

namespace PrivetorLab.KPay
{
	public class KPayProduct
	{
		public string productIdentifier;
	}

	/** Receives the store's answers. */
	public interface IKPayObserver
	{
		void productListReceived(KPayProduct[] products);
	}

	public static class KPayMgr
	{
		/** What the store offers; empty, only a test would add to it. */
		public static readonly List<KPayProduct> StoreProducts = new List<KPayProduct>();

		static IKPayObserver observer;

		public static void InitWithObserver(IKPayObserver storeObserver, bool debug)
		{
			observer = storeObserver;
		}

		/** Asks the store for these products: the observer receives those it offers (none by default). */
		public static void RequestProducts(IEnumerable<string> productIds)
		{
			HashSet<string> wanted = new HashSet<string>(productIds ?? new string[0]);
			List<KPayProduct> found = StoreProducts.FindAll(p => p != null && wanted.Contains(p.productIdentifier));
			if (observer != null)
			{
				observer.productListReceived(found.ToArray());
			}
		}
	}
}
