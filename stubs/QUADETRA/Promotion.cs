// Stand-in for the vendor SDK's promotion area and rate-us prompt (global namespace):
// PromotionAreaManager shows or hides the promotion area; PromotionAreaScript buys a promoted
// product through IAP, with StartPurchaseEvent / FinishedPurchaseEvent around the purchase;
// RateUs records its activation. Each is logged.
using System;
using UnityEngine;
using QUADETRA.POAIAP;
using QUADETRA.QUADETRAUtils;

public class PromotionAreaManager
{
	public static PromotionAreaManager Instance {
		get { return Singleton<PromotionAreaManager>.Instance; }
	}

	public bool IsShowing { get; private set; }

	public void ShowPromotion()
	{
		IsShowing = true;
		Debug.Log("Promotion: shown");
	}

	public void DisablePromotion()
	{
		IsShowing = false;
		Debug.Log("Promotion: hidden");
	}
}

public class PromotionAreaScript
{
	public static event Action StartPurchaseEvent;
	public static event Action FinishedPurchaseEvent;

	static PromotionAreaScript()
	{
		Engine.Resetting += () => {
			StartPurchaseEvent = null;
			FinishedPurchaseEvent = null;
		};
	}

	public static void Purchase(IAPProductEnum product)
	{
		Debug.Log("Promotion: purchase " + product);
		if (StartPurchaseEvent != null) {
			StartPurchaseEvent();
		}
		IAP.Purchase(product, (success) => {
			if (FinishedPurchaseEvent != null) {
				FinishedPurchaseEvent();
			}
		});
	}
}

public static class RateUs
{
	public static void Activate()
	{
		Debug.Log("RateUs: activated");
	}
}
