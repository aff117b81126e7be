// Stand-in for the app store's billing service (in-app purchases). Nothing can be paid here: every
// purchase is answered unpaid. Only test code may put its own answer in place of this one.
using System;
using UnityEngine;

namespace Billing
{
	public static class BillingService
	{
		static Func<string, bool> answer = productId => false;

		/// <summary>Asks the store to charge for the product; the callback gets whether it was paid.</summary>
		public static void Purchase(string productId, Action<bool> onResult)
		{
			bool paid = answer(productId);
			Debug.Log("Billing: " + productId + (paid ? " paid" : " not paid"));
			onResult(paid);
		}

		/// <summary>For tests only: replaces the store's answer.</summary>
		internal static void Answer(Func<string, bool> storeAnswer) { answer = storeAnswer; }
	}
}
