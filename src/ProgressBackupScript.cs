/*
 * Keeps its game object alive across scene loads.
 */
using UnityEngine;

public class ProgressBackupScript : MonoBehaviour {

	void Awake(){
		DontDestroyOnLoad (this.gameObject);
	}

	void OnApplicationPause(bool pause) {
	}

	void OnApplicationQuit() {
	}
}
