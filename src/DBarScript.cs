/*
 * Drives the diamond bar, whose DiamondLabel child shows the SkrillexRules balance. AddDiamonds
 * raises and saves that balance. Both the shop button and NoPapelimos raise the shared
 * ShopButtonClickedEvent, the latter after playing the label's sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

public class DBarScript : MonoBehaviour {
	
	public GameObject shopButton;
	
	public static event Action ShopButtonClickedEvent;
	
	void Awake() {
		// Shows the stored balance as soon as the bar loads.
		UpdateDiamondAmount();
	}
	
	public void UpdateDiamondAmount() {
		transform.FindChild("DiamondLabel").GetComponent<Text>().text = ExtendedPlayerPrefs.GetInt("SkrillexRules", 0).ToString();
	}
	
	public void HideShopButton() {
		shopButton.SetActive(false);
	}
	
	public void ShowShopButton() {
		shopButton.SetActive(true);
	}
	
	public void AddDiamonds(int amount) {
		int skrillexRulesValue = ExtendedPlayerPrefs.GetInt("SkrillexRules", 0);
		skrillexRulesValue += amount;
		ExtendedPlayerPrefs.SetInt("SkrillexRules", skrillexRulesValue);
        // Flushed right away so the credit survives if the app closes.
        ExtendedPlayerPrefs.Flush();
		UpdateDiamondAmount();
		GetComponent<AudioSource>().Play();
	}
	
	public void NoPapelimos() {
		transform.FindChild("DiamondLabel").GetComponent<AudioSource>().Play();
		if (ShopButtonClickedEvent != null) {
			ShopButtonClickedEvent();
		}
	}
	
	public void ShopButtonClicked() {
		if (ShopButtonClickedEvent != null) {
			ShopButtonClickedEvent();
		}
	}
}
