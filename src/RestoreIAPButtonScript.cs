/*
 * Restores earlier purchases. Offline it shows the no-connection dialog; online it raises
 * OnProductRestored with each product id the restore callback gives.
 */
using System;
using QUADETRA.QUADETRACockpit;
using UnityEngine;

public class RestoreIAPButtonScript : BaseInternetButtonScript
{
	public static event Action<string> OnProductRestored;

	protected override void ButtonClickAction ()
	{
		if (!QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			Cockpit.ShowNoConnectivityDialog (null);
			return;
		}
		QUADETRA.POAIAP.IAP.RestoreIAP (productId => {
			if (OnProductRestored != null) {
				OnProductRestored (productId);
			}
		});
	}
}
