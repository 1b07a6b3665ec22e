using UnityEngine;

/// <summary>
/// A button whose action needs the internet; each action checks the connectivity itself.
/// </summary>
public class BaseInternetButtonScript : MonoBehaviour
{
	public virtual void ButtonClicked ()
	{
		ButtonClickAction ();
	}

	protected virtual void ButtonClickAction ()
	{
	}
}
