/*
 * Buys the ad removal on a click. Offline it shows the no-connection dialog; online it raises the
 * click event and, on a successful purchase, marks the game ads-free.
 */
using System;
using QUADETRA.QUADETRACockpit;
using UnityEngine;

public class RemoveAdsButtonScript : BaseInternetButtonScript
{
	public static event Action OnRemoveAdsButtonClicked;
	public static event Action<bool> OnRemoveAdsPurchased;

	protected override void ButtonClickAction ()
	{
		// This runs before the connectivity check, so it also happens offline.
		Cockpit.WillLeaveForActions ();
		if (!QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			Cockpit.ShowNoConnectivityDialog (null);
			return;
		}
		if (OnRemoveAdsButtonClicked != null) {
			OnRemoveAdsButtonClicked ();
		}
		// OnRemoveAdsPurchased fires with the result either way, pairing with the click event.
		QUADETRA.POAIAP.IAP.Purchase (IAPProductEnum.RemoveAds, (bool success) => {
			if (success) {
				Cockpit.AdsFreeAcquired ();
			}
			if (OnRemoveAdsPurchased != null) {
				OnRemoveAdsPurchased (success);
			}
		});
	}
}
