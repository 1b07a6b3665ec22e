/*
 * Shows a continue button whose price is the given score. On click it pays that price from the
 * SkrillexRules balance if enough is stored, and reports success or shortfall through its own
 * static ContinuePaidEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

public class ContinueButtonScript : MonoBehaviour {

    public static event Action<bool> ContinuePaidEvent;

    public Text diamondLabel;

    public RectTransform diamondImage;
    public RectTransform continueTextImage;

    public GameObject continueButton;

    /// <summary>
    /// Price remembered by ShowContinueButton for ButtonClicked to charge.
    /// </summary>
    private int currentScore;

    public void ShowContinueButton(int score) {
        currentScore = score;
        diamondLabel.text = score.ToString();
        // The label is set even when the button stays hidden; the button only appears for a price
        // of 10 or more while no continue has been used.
        if (score >= 10 && GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().continuesUsed < 1) {
            // Longer numbers pull the text and diamond images inward, e.g. 1500 uses ±160, 250
            // uses ±180 and 40 uses ±200.
            if (score.ToString().Length >= 4) {
                continueTextImage.anchoredPosition = new Vector2(160, 0);
                diamondImage.anchoredPosition = new Vector2(-160, 0);
            } else if (score.ToString().Length == 3) {
                continueTextImage.anchoredPosition = new Vector2(180, 0);
                diamondImage.anchoredPosition = new Vector2(-180, 0);
            } else {
                continueTextImage.anchoredPosition = new Vector2(200, 0);
                diamondImage.anchoredPosition = new Vector2(-200, 0);
            }
            continueButton.SetActive(true);
        }
    }

    public void ButtonClicked() {
        int skrillexRulesValue = ExtendedPlayerPrefs.GetInt("SkrillexRules", 0);
        // Listeners get false when the balance falls short, and nothing is deducted then.
        if (currentScore <= skrillexRulesValue) {
            skrillexRulesValue -= currentScore;
            ExtendedPlayerPrefs.SetInt("SkrillexRules", skrillexRulesValue);
            GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().UpdateDiamondAmount();
            if (ContinuePaidEvent != null) {
                ContinuePaidEvent(true);
            }
        } else {
            if (ContinuePaidEvent != null) {
                ContinuePaidEvent(false);
            }
        }
    }
		
}
