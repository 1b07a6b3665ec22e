using UnityEngine;
using QUADETRA.QUADETRACockpit;

/// <summary>
/// A button whose action needs the internet: offline, the no-connectivity dialog shows instead.
/// </summary>
public class BaseInternetButtonScript : MonoBehaviour
{
	public virtual void ButtonClicked ()
	{
		if (QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			ButtonClickAction ();
		} else {
			Cockpit.ShowNoConnectivityDialog (null);
		}
	}

	protected virtual void ButtonClickAction ()
	{
	}
}
