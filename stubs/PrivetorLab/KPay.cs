// Stand-in for the maker's shared SDK, PrivetorLab.KPay: in-app billing. The store offers the products that its store file (StoreFile) lists and sells none: every purchase fails.
using System.Collections.Generic;
using System.IO;

namespace PrivetorLab.KPay
{
	public class KPayProduct
	{
		public string productIdentifier;
		/** Price as the store shows it, with the currency sign. */
		public string formattedPrice;
		/** Price as a plain number. */
		public string price;
		public string localPrice;
		/** Price in the local currency's cents. */
		public string localCents;
		public string currencyCode;
	}

	/** A purchase the store reports on. */
	public class KPayTransaction
	{
		public string transactionIdentifier;
		public string productIdentifier;
		public string biTransactionId;
		public string purchaseData;
		public string dataSignature;
		public string externalTrkid;
		public string payoutid;
		public int quantity;
		public int error_code;

		public override string ToString()
		{
			return string.Format("[KPayTransaction {0} {1} error {2}]", transactionIdentifier, productIdentifier, error_code);
		}
	}

	/** Receives the store's answers. */
	public interface IKPayObserver
	{
		void productListReceived(KPayProduct[] products);
		void purchaseFailedError(string error);
	}

	public static class KPayMgr
	{
		/** The store file: a JSON list of the products the store offers (none when there is no file). */
		public static string StoreFile;

		/** Every product the game asked to buy, in order: each purchase failed. */
		public static readonly List<string> Purchases = new List<string>();

		static IKPayObserver observer;

		public static void InitWithObserver(IKPayObserver storeObserver, bool debug)
		{
			observer = storeObserver;
		}

		/** Starts listening to purchases the store reports; none arrive here. */
		public static void AddNativePaymentObserver()
		{
		}

		/** Forgets the observer. */
		public static void DestoryAll()
		{
			observer = null;
		}

		/** Asks the store to buy a product: the store sells nothing, so the observer hears the purchase failed. */
		public static void AddPayment(string productId, int quantity, string externalTrkid, string payoutid, string naid)
		{
			Purchases.Add(productId);
			UnityEngine.Debug.Log("store: the purchase of " + productId + " failed (the store sells nothing)");
			if (observer != null)
			{
				observer.purchaseFailedError("The store sells nothing: " + productId);
			}
		}

		/** Closes a transaction; none is ever open here. */
		public static void FinishTransaction(string transactionIdentifier)
		{
		}

		/** Asks the store for these products: the observer receives those of them that the store file lists. */
		public static void RequestProducts(IEnumerable<string> productIds)
		{
			HashSet<string> wanted = new HashSet<string>(productIds ?? new string[0]);
			List<KPayProduct> offered = StoreFile != null && File.Exists(StoreFile) ? Newtonsoft.Json.JsonConvert.DeserializeObject<List<KPayProduct>>(File.ReadAllText(StoreFile)) : new List<KPayProduct>();
			List<KPayProduct> found = offered.FindAll(p => p != null && wanted.Contains(p.productIdentifier));
			if (observer != null)
			{
				observer.productListReceived(found.ToArray());
			}
		}
	}
}
