/*
 * The game's store: the products on sale, bought through the app store's billing service; a paid
 * purchase is announced by OnPurchaseSuccess, an unpaid one is told to the player.
 */
using System;
using System.Collections.Generic;
using Billing;
using UnityEngine;

public class UnityStoreKit : MonoSingleton<UnityStoreKit>
{
	public static event Action<Product> OnPurchaseSuccess;

	public List<Product> products = new List<Product>();

	void Awake()
	{
		OverrideSingletonGrouping();
	}

	public void Buy(string productId)
	{
		Product product = products.Find(p => p.productId == productId);
		BillingService.Purchase(productId, paid => {
			if (paid && OnPurchaseSuccess != null)
				OnPurchaseSuccess(product);
			else if (!paid)
				UIPopUpController.Instance.ShowPopUp("PURCHASE FAILED", "The purchase was not completed.", ButtonType.ONE, PopUpType.WARNING);
		});
	}
}
