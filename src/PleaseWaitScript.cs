/*
 * Exposes a single please-wait object through static methods. The object they toggle belongs to
 * the last instance that ran Awake, so they must not be called before any instance has woken.
 */
using UnityEngine;

public class PleaseWaitScript : MonoBehaviour {

    public static GameObject pleaseWaitGO;

    // Use this for initialization
	void Awake () {
        pleaseWaitGO = this.gameObject;
	}
	
	
	public static void ActivatePleaseWait(){
		pleaseWaitGO.SetActive (true);
	}

	public static void DisablePleaseWait(){
		pleaseWaitGO.SetActive(false);
	}


}
