/*
 * Spawns a burst of pooled diamond sprites that fly from below the screen to the diamond bar, one
 * every 0.05 s.
 */
using UnityEngine;
using DG.Tweening;

public class DiamondCollectAnimationScript : MonoBehaviour {

    private Vector3 startPosition;
    private Vector3 endPosition;
    public GameObject diamond;
    private int invokeCounter;

	void Start () {
        startPosition = new Vector3(0, -600, 0);
        // StartAnimation relies on this target being set, so it must run after Start.
        endPosition = GameObject.FindGameObjectWithTag("DBar").transform.position;
	}

    public void StartAnimation() {
        invokeCounter = 0;
        InvokeRepeating("ReleaseDiamond", 0.0f, 0.05f);
    }

    private void ReleaseDiamond() {
        invokeCounter++;
        // Calls 1 to 25 spawn a sprite, about 1.25 s in all, and the 26th call cancels the repeat.
        if (invokeCounter > 25) {
            if (IsInvoking("ReleaseDiamond")) {
                CancelInvoke("ReleaseDiamond");
            }
            return;
        }

        GameObject temp = SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.DiamondCollectSprite);
        temp.GetComponent<DiamondCollectScript>().StartTween(startPosition, endPosition);
    }
}
