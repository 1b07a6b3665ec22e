/*
 * Keeps this object alive across scene loads from its first Awake.
 */
using UnityEngine;

public class DontDestroyScript : MonoBehaviour {
	
	void Awake() {
    	DontDestroyOnLoad(this.gameObject);
	}
}
