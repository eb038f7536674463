// Stand-in for the maker's shared SDK, PrivetorLab.ADS: advertising networks and their tracking. No ad is shown, nothing is sent or recorded.
using System.Collections.Generic;

namespace PrivetorLab.ADS
{
	public static class KADS
	{
		public static void InitMAT(bool firstLaunch)
		{
		}

		public static void InitFacebook()
		{
		}

		// Chartboost interstitial: no ad is shown.
		public static void Chartboost()
		{
		}

		public static void MatLogPurchase(string price, string currencyCode, int quantity)
		{
		}

		public static void TrackNanigansEvent(string userId, string type, string name, Dictionary<string, string> extra)
		{
		}
	}
}
