/*
 * Leaves the game-over screen by disabling promotion, hiding the shop button and triggering the
 * score, background and menu exit animations.
 */
using UnityEngine;
using QUADETRA.POAIAP;
using UnityEngine.SceneManagement;

public class GameOverExitScript : MonoBehaviour {

    public GameObject Menu;
	
	public void ButtonClicked(int home) {
		PromotionAreaManager.Instance.DisablePromotion();

		GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().HideShopButton();

		GameObject.FindGameObjectWithTag("ScoreLabel").GetComponent<Animator>().SetTrigger("FadeOut");
		GameObject.FindGameObjectWithTag("BGColor").GetComponent<Animator>().SetTrigger("ReplayPressed");
		// The home value goes into the menu Animator before the ReplayPressed trigger fires.
		Menu.GetComponent<Animator>().SetInteger("HomePressed", home);
		Menu.GetComponent<Animator>().SetTrigger("ReplayPressed");
	}
}
