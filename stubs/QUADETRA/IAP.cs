// Stand-in for the vendor SDK's billing (QUADETRA.POAIAP): a purchase answers unpaid, on a later
// frame (after the store's own screen), and a restore reports nothing, unless a test's own call
// sets TestPurchaseResult or TestRestoredProducts (both cleared on Engine.Reset). Each purchase
// and restore is logged.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADETRA.QUADETRAUtils;

namespace QUADETRA.POAIAP
{
	public static class IAP
	{
		/// <summary>What Purchase answers; set only by tests.</summary>
		public static bool TestPurchaseResult;
		/// <summary>The store product ids (see ProductId) owned, which RestoreIAP reports; set only by tests.</summary>
		public static List<string> TestRestoredProducts = new List<string>();

		static IAP()
		{
			Engine.Resetting += () => {
				TestPurchaseResult = false;
				TestRestoredProducts = new List<string>();
			};
		}

		/// <summary>
		/// The Android store id of a product, as the game's restore handlers compare them
		/// (e.g. RemoveAds is "sbdxremoveads", Diamonds1000 is "sbdx_diamonds1000").
		/// </summary>
		public static string ProductId(IAPProductEnum product)
		{
			switch (product) {
			case IAPProductEnum.DiamondDoubler:
				return "sbdxdoubler";
			case IAPProductEnum.RemoveAds:
				return "sbdxremoveads";
			default:
				return "sbdx_" + product.ToString().ToLowerInvariant();
			}
		}

		public static void Purchase(IAPProductEnum product, Action<bool> callback)
		{
			SingletonGO<PurchaseScreen>.Instance.StartCoroutine(Answer(product, callback));
		}

		static IEnumerator Answer(IAPProductEnum product, Action<bool> callback)
		{
			yield return null;
			bool paid = TestPurchaseResult;
			Debug.Log("IAP: purchase " + product + " (" + ProductId(product) + "): " + (paid ? "paid" : "not paid"));
			if (callback != null) {
				callback(paid);
			}
		}

		/// <summary>A consumed product is no longer owned, so no later restore reports it.</summary>
		public static void Consume(string productId)
		{
			TestRestoredProducts.Remove(productId);
		}

		public static void RestoreIAP(Action<string> onProductRestored)
		{
			if (TestRestoredProducts.Count == 0) {
				Debug.Log("IAP: restore: nothing to restore");
			}
			foreach (string productId in TestRestoredProducts.ToArray()) {
				Debug.Log("IAP: restore: " + productId);
				if (onProductRestored != null) {
					onProductRestored(productId);
				}
			}
		}
	}

	/// <summary>The store's purchase screen: it stays across scenes until it answers.</summary>
	public class PurchaseScreen : MonoBehaviour
	{
	}
}
