/*
 * Runs the paid-continue offer after a run ends, either starting the game-over fade or showing a
 * strip with a randomized price. The strip animates in, pulses its text three times and, with no
 * answer, fades out and ends the scene. A purchase click charges the SkrillexRules balance and
 * raises ContinuePaidEvent with the outcome, while a skip-area click fades out at once. Both stop
 * the pulses through StopContinue, which also disables the buttons so they take input only while
 * the offer is live.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class ContinueStripScript : MonoBehaviour {
	
	private static Color CONTINUE_COLOR = new Color32(255, 222, 23, 255);
	
	// Sprites
    [SerializeField]
    private RawImage strip;
	[SerializeField]
	private Text continueText;
	
	[SerializeField]
	private Text priceText;
	
	[SerializeField]
	private Button continueButton;
    [SerializeField]
    private Button[] skipAreas;
	
	// Events
	public static event Action<bool> ContinuePaidEvent;
	
	// Animation
	private Sequence continueAppearSeq;
	private Sequence continueFadeSeq;
	private Sequence continueTickSeq;
	
	// Helpers
	private int currContinuePrice;
	/// <summary>
	/// Counts pulses of the current offer; StopContinue resets it so a later offer gets its full
	/// three.
	/// </summary>
	private int continueTickCounter;
	
	// Handlers
	private GameDataScript gameData;
	private LineMovementScript releaseManager;
    private AudioSource continueAudioSource;
	
	void Awake() {
        continueAudioSource = GetComponent<AudioSource>();
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>();
		releaseManager = GameObject.FindGameObjectWithTag("ReleaseManager").GetComponent<LineMovementScript>();
		
		// Buttons stay off until the appear animation ends, and the strip stays hidden until
		// PopContinue reactivates it.
		continueButton.enabled = false;
        foreach (Button skipArea in skipAreas) {
            skipArea.enabled = false;
        }
		gameObject.SetActive(false);
	}
	
	private void StopContinue() {
		// Killing without completing keeps OnComplete from firing, so the tick chain does not
		// restart.
		continueTickSeq.Kill(false);
		continueTickCounter = 0;
		continueButton.enabled = false;
        foreach (Button skipArea in skipAreas) {
            skipArea.enabled = false;
        }
	}
	
	public void DisableContinue() {
		gameObject.SetActive(false);
	}
	
	public void ShowContinue(int currScore, bool revenantSecondRevive = false) {
        // Show Continue only for scores of at least 25 points
		if (currScore >= 25) {
            // revenantSecondRevive lets the offer appear even when a continue was already used.
            if (revenantSecondRevive || gameData.continuesUsed < 1) {
                PopContinue(currScore);
            } else {
				LoadGameOver();
			}
		} else {
			LoadGameOver();
		}
	}
	
	private void LoadGameOver() {
		releaseManager.SetFadeOut();
		// The delay gives SetFadeOut time to play before EndScene runs.
		releaseManager.Invoke("EndScene", 1.5f); // End Scene
	}
	
	private void PopContinue(int currScore) {
		gameObject.SetActive(true);
		currContinuePrice = GetContinuePrice(currScore);
		priceText.text = currContinuePrice.ToString();
		
		ContinueAppearanceAnimation();
	}
	
	private void ContinueAppearanceAnimation() {
		continueAppearSeq = DOTween.Sequence();
        continueAppearSeq.Append(strip.DOFade(0.8F, 0.37F).SetEase(Ease.OutQuad))
						.Append(continueText.transform.DOScale(1.0F, 0.37F).SetEase(Ease.OutBounce))
						.Join(continueButton.transform.DOScale(1.0F, 0.37F).SetEase(Ease.OutBounce)).OnComplete(() => {
							// Input is enabled only once the strip is fully shown, and then the
							// first pulse starts after 0.5 s.
							continueButton.enabled = true;
                            foreach (Button skipArea in skipAreas) {
                                skipArea.enabled = true;
                            }
							ContinueTickAnimation(0.5F);
						});
	}
	
	private void ContinueFadeAnimation() {
		continueFadeSeq = DOTween.Sequence();
		continueFadeSeq.AppendCallback(() => {
			releaseManager.SetFadeOut();
		})
						.Append(continueText.transform.DOScale(0.0F, 0.37F).SetEase(Ease.OutQuad))
						.Join(continueButton.transform.DOScale(0.0F, 0.37F).SetEase(Ease.OutQuad))
						.Append(strip.DOFade(0.0F, 0.37F).SetEase(Ease.OutQuad)).OnComplete(() => {
							releaseManager.EndScene();
						});
	}
	
	private void ContinueTickAnimation(float delayTime) {
		// The counter runs 0, 1, 2, 3 over three pulses; the fourth call sees 3 and fades out
		// instead.
		if (continueTickCounter > 2) {
			StopContinue();
			ContinueFadeAnimation();
		} else {
			continueTickCounter++;
			continueTickSeq = DOTween.Sequence();
			continueTickSeq.SetDelay(delayTime)
				.AppendCallback(() => {
					continueAudioSource.Play();
				})
				.Append(continueText.transform.DOScale(1.2F, 0.25F).SetEase(Ease.Linear))
				.Join(continueText.DOColor(Color.white, 0.25F)).SetEase(Ease.Linear)
				.Append(continueText.transform.DOScale(1, 0.25F).SetEase(Ease.Linear))
				.Join(continueText.DOColor(CONTINUE_COLOR, 0.25F)).SetEase(Ease.Linear)
				.OnComplete(() => {
					ContinueTickAnimation(0.5F);
				});
		}
	}
	
	private int GetContinuePrice(int currScore) {
		// Calculating the Continue price
		// currPrice = ( currScore * Random(1.45, 1.55) )
		// This price is displayes in multiplications of 5
        // A maximum cost of 200 is in place

		float priceCoef = UnityEngine.Random.Range(1.45F, 1.55F);
		
		float temp = currScore * priceCoef;
		// Rounds up to a multiple of 5, then drops one step: 100 × 1.5 = 150 gives 145, and 25 ×
		// 1.45 = 36.25 gives 35. 150 × 1.5 = 225 gives 220, which is then capped to 200.
		int price = Mathf.CeilToInt(temp / 5) * 5 - 5;
		
		if (price > 200) {
			return 200;
		}
		// A computed price of 0 is raised to 5 so the continue is not free.
		if (price == 0) {
			return 5;
		}
		
		return price;
	}
	
	public void ButtonClicked() {
		int skrillexRulesValue = QUADETRA.QUADETRAExtendedPlayerPrefs.ExtendedPlayerPrefs.GetInt("SkrillexRules", 0);
		if (currContinuePrice <= skrillexRulesValue) {
			skrillexRulesValue -= currContinuePrice;
			QUADETRA.QUADETRAExtendedPlayerPrefs.ExtendedPlayerPrefs.SetInt("SkrillexRules", skrillexRulesValue);
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().UpdateDiamondAmount();

			if (ContinuePaidEvent != null) {
				ContinuePaidEvent(true);
			}
		} else {
			if (ContinuePaidEvent != null) {
				ContinuePaidEvent(false);
			}	
		}
		// Only the ticking stops here; the strip stays up and the event listener decides what
		// follows.
		StopContinue();
	}

    public void SkipAreaClicked() {
        StopContinue();
        ContinueFadeAnimation();
    }
	
	public int GetCurrContinuePrice() {
		return currContinuePrice;
	}
}
