/*
 * Forwards a ball unlock to the BallSelectionScript on a parent object and plays the unlock sound
 * from this object's AudioSource.
 */
using UnityEngine;

public class SelectionBallScript : MonoBehaviour {

	public void BallUnlocked()
	{
		this.GetComponentInParent<BallSelectionScript> ().BallUnlockNow ();
	}

    public void PlayUnlockSound()
    {
        this.GetComponent<AudioSource>().Play();
    }

}
