/*
 * Toggles global audio between on (volume 1) and off (volume 0) and keeps the choice in stored
 * preferences across sessions.
 */
using UnityEngine;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

public class MuteScript : MonoBehaviour {

	public GameObject soundOnButton;
	public GameObject soundOffButton;

	// Use this for initialization
	void Start () {

		// by default this is soundOn (float 1)
		AudioListener.volume = ExtendedPlayerPrefs.GetFloat("SoundOn", AudioListener.volume);
        // Writes the value back so that the key exists in storage even on the first run.
        ExtendedPlayerPrefs.SetFloat("SoundOn", AudioListener.volume);

		// Any volume below 1 counts as muted, so the sound-on button is shown to let the player
		// turn sound back on.
		if (AudioListener.volume < 1.0f) {
			soundOffButton.SetActive (false);
			soundOnButton.SetActive (true);
		}
		else{
			soundOffButton.SetActive (true);
			soundOnButton.SetActive (false);
		}
	}
	
	public void Mute(){

		// now it's soundOff (1 - 1)
		AudioListener.volume = 1.0f - AudioListener.volume;

        //save value
        ExtendedPlayerPrefs.SetFloat("SoundOn", AudioListener.volume);
        ExtendedPlayerPrefs.Flush();
	}

}
