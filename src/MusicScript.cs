/*
 * Crossfades between the regular and infinity music tracks over one second. StartInfinity or
 * EndInfinity starts the other track and sets the fade endpoints. Update then lerps both volumes
 * between 0 and 0.3 and, when the fade finishes, stops whichever track faded to zero.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour {
	public AudioSource regularMusic;
	public AudioSource infinityMusic;

	private float infinityStartVolume;
	private float regularStartVolume;
	/// <summary>
	/// Starts at 1 so that Update does nothing until a fade is requested.
	/// </summary>
	private float timeForLerp = 1;
	private float infinityEndVolume = 0.3f;
	private float regularEndVolume = 0.3f;

	private bool infinityPlaying;

	public void StartInfinity(){
		if (!infinityPlaying) {
			infinityPlaying = true;
			infinityMusic.Play ();
			infinityStartVolume = 0;
			regularStartVolume = 0.3f;
			regularEndVolume = 0;
			infinityEndVolume = 0.3f;
			timeForLerp = 0;
		}
	}

	public void EndInfinity(){
		if (infinityPlaying) {
			infinityPlaying = false;
			regularMusic.Play ();
			infinityStartVolume = 0.3f;
			regularStartVolume = 0;
			regularEndVolume = 0.3f;
			infinityEndVolume = 0;
			timeForLerp = 0;
		}
	}

	void Update(){
		if(timeForLerp < 1){
			// Uses unscaled time, so the fade still runs when the time scale is slowed or set to
			// 0.
			timeForLerp+=Time.unscaledDeltaTime;
			regularMusic.volume = Mathf.Lerp (regularStartVolume, regularEndVolume, timeForLerp);
			infinityMusic.volume = Mathf.Lerp (infinityStartVolume, infinityEndVolume, timeForLerp);
			if(timeForLerp >= 1){
				if (infinityEndVolume == 0)
					infinityMusic.Stop ();
				if (regularEndVolume == 0)
					regularMusic.Stop ();
			}
		}
	}
}
