/*
 * Loads the game over scene synchronously when GoToGameOver is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tester : MonoBehaviour {

	public void GoToGameOver(){

		SceneManager.LoadScene ("GameOverScene");

	}
}
