using System;
using UnityEngine;

public class RestoreIAPButtonScript : BaseInternetButtonScript
{
	public static event Action<string> OnProductRestored;

	protected override void ButtonClickAction ()
	{
		QUADETRA.POAIAP.IAP.RestoreIAP (productId => {
			if (OnProductRestored != null) {
				OnProductRestored (productId);
			}
		});
	}
}
