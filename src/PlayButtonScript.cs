/*
 * Fires the menu's PlayPressed animation trigger on click; the Animator is fetched on each click.
 */
using UnityEngine;

public class PlayButtonScript : MonoBehaviour {

	public GameObject Menu;

	public void ButtonClicked(){
		Menu.GetComponent <Animator>().SetTrigger("PlayPressed");
	}
}
