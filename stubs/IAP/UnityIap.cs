// Stand-in for the in-house in-app purchase service (Sydelio.Common.IAP over the store).
// There is no store here: Buy logs the request and the purchase is never paid, and prices are
// unknown, so GetLocalPrice gives back the default price the caller passes in. Only tests may
// answer a purchase as paid, by setting PaidForTests; the game never sets it.
using System;
using Sydelio.Common.IAP;
using UnityEngine;

namespace Sydelio.Common
{
	public class UnityIap : MonoService<UnityIap>
	{
		/// <summary>
		/// Set by tests only: returns true for a product key the store should report as paid.
		/// </summary>
		public static Func<string, bool> PaidForTests;

		public void Preload()
		{
			Debug.Log("[IAP] store not available, no products loaded");
		}

		public void Buy(string key, Action onSuccess)
		{
			Debug.Log("[IAP] buy " + key);
			if (PaidForTests != null && PaidForTests(key))
			{
				Debug.Log("[IAP] paid " + key);
				onSuccess();
				return;
			}

			Debug.Log("[IAP] " + key + " not paid");
		}

		/// <summary>
		/// The store knows no product, so the price is the caller's default. Without a default
		/// price (0) the price text is unknown (null).
		/// </summary>
		public LocalPrice GetLocalPrice(string key, decimal defaultPrice = 0m, string defaultSymbol = "$", string isoCurrencyCode = "USD")
		{
			var price = new LocalPrice();
			price.localizedPrice = defaultPrice;
			price.symbol = defaultSymbol[0];
			price.isoCurrencyCode = isoCurrencyCode;
			price.localizedPriceString = defaultPrice > 0 ? defaultSymbol + " " + defaultPrice.ToString("###,##0.##") : null;
			return price;
		}
	}
}

namespace Sydelio.Common.IAP
{
	public class LocalPrice
	{
		public string localizedPriceString;
		public decimal localizedPrice;
		public char symbol;
		public string isoCurrencyCode;
	}
}
