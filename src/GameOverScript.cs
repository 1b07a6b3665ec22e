using UnityEngine;
using QUADETRA.QUADETRAUtils;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using QUADETRA.QUADETRAExtendedPlayerPrefs;
using QUADETRA.QUADETRACockpit;

public class GameOverScript : MonoBehaviour {

	private int score;
	private Animator goAnimator;
	private Text scoreLabel;
	private Animator scoreAnimator;
	
	private Color startScoreColor;
	private Color endScoreColor;
	private float scoreLerpTimer = 1f;

	public GameObject Shop;
	public GameObject pleaseWait;
	public RemoveAdsDialogButton removeAdsDialogButton;

	public SettingsScript settingsScript;

	void Awake()
	{
		startScoreColor = new Color (0, 0, 0);
		endScoreColor = new Color (229.0f/255.0f, 199.0f/255.0f, 18.0f/255.0f);

		scoreLabel = GameObject.FindGameObjectWithTag("ScoreLabel").GetComponent<Text>();
		scoreAnimator = GameObject.FindGameObjectWithTag("ScoreLabel").GetComponent<Animator>();
		score = int.Parse(scoreLabel.text);
		goAnimator = GameObject.FindGameObjectWithTag("BGColor").GetComponent<Animator>();
	}

	void OnEnable()
	{
		ContinueButtonScript.ContinuePaidEvent +=ContinueUsed;
		ShopScript.BuyDiamondsClickedEvent += ShowPleaseWait;
		ShopScript.BuyDiamondsFinishedEvent += HidePleaseWait;
		PromotionAreaScript.StartPurchaseEvent += ShowPleaseWait;
		PromotionAreaScript.FinishedPurchaseEvent += HidePleaseWait;
		ShopScript.ShopClosedEvent += ShopClosed;
		DBarScript.ShopButtonClickedEvent +=ShowShop;
		RemoveAdsDialogButton.OnRemoveAdsStarted += ShowPleaseWait;
		RemoveAdsDialogButton.OnRemoveAdsPurchased += HandleRemoveAdsDialogPurchase;
		RemoveAdsButtonScript.OnRemoveAdsButtonClicked += ShowPleaseWait;		
		RemoveAdsButtonScript.OnRemoveAdsPurchased += HandleRemoveAdsDialogPurchase;
		RestoreIAPButtonScript.OnProductRestored += HandleOnProductRestoredEvent;

		GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().ShowShopButton();
	}

	void OnDisable()
	{
		ContinueButtonScript.ContinuePaidEvent -=ContinueUsed;
		ShopScript.BuyDiamondsClickedEvent -= ShowPleaseWait;
		ShopScript.BuyDiamondsFinishedEvent -= HidePleaseWait;
		PromotionAreaScript.StartPurchaseEvent -= ShowPleaseWait;
		PromotionAreaScript.FinishedPurchaseEvent -= HidePleaseWait;
		ShopScript.ShopClosedEvent -= ShopClosed;
		DBarScript.ShopButtonClickedEvent -=ShowShop;
		RemoveAdsDialogButton.OnRemoveAdsStarted -= ShowPleaseWait;
		RemoveAdsDialogButton.OnRemoveAdsPurchased -= HandleRemoveAdsDialogPurchase;
		RemoveAdsButtonScript.OnRemoveAdsButtonClicked -= ShowPleaseWait;		
		RemoveAdsButtonScript.OnRemoveAdsPurchased -= HandleRemoveAdsDialogPurchase;
		RestoreIAPButtonScript.OnProductRestored -= HandleOnProductRestoredEvent;
	}

	void HandleRemoveAdsDialogPurchase (bool purhcase)
	{
		HidePleaseWait ();
		if (purhcase) {
			removeAdsDialogButton.SetRemoveAdsXButton();

			settingsScript.DoRemoveAdsAnimation();
		}
	}	

	void ShowShop()
	{
		Shop.SetActive(true);
		scoreLabel.enabled = false;

		if(GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().bannerShown)
			AdsManager.Instance.HideBanner ();
	}

	void ShopClosed()
	{
		GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().ShowShopButton();
		scoreLabel.enabled = true;
		SetButtons(true);

		if(GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().bannerShown)
			AdsManager.Instance.ShowBanner ();
	}

	public void ShowSettings()
	{
		scoreLabel.enabled = false;
		GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().HideShopButton();
		settingsScript.ActivateSettings();
	}

	public void SettingsClosed()
	{
		scoreLabel.enabled = true;
		GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().ShowShopButton();
		settingsScript.DisableSettings();
	}

	void ShowPleaseWait()
	{
		pleaseWait.SetActive(true);
	}

	void HidePleaseWait()
	{
		pleaseWait.SetActive(false);
	}

	void Start () 
	{
		int highScore = ExtendedPlayerPrefs.GetInt("HighScore", 0);
		
		GameObject[] highScores = GameObject.FindGameObjectsWithTag("HighScoreLabel");
		
		foreach(GameObject hs in highScores)
		{
			hs.GetComponent<Text>().text = highScore.ToString();
		}
		
		if (highScore <= score && highScore > 0) 
		{
			//new high score
			scoreLerpTimer = 0f;
			scoreAnimator.SetTrigger("HSFade");
			goAnimator.SetTrigger ("HighScore");
			GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().hideNewRecord = true;
			Shop.GetComponent<ShopScript>().SetBackGroundToBlack (true);
		} 
		else 
		{
			goAnimator.SetTrigger ("NoHighScore");
			GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().hideNewRecord = false;
		}
		
		RateUs.Activate();

		GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().bannerShown = true;
		AdsManager.Instance.ShowBanner ();

		SBDXPrefsBackup.Backup ();

		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().revenantState = GameDataScript.RevenantState.None;

		//show promotion
		PromotionAreaManager.Instance.ShowPromotion();

		removeAdsDialogButton.SetRemoveAdsXButton();
		GetComponent<ContinueButtonScript> ().ShowContinueButton (score);
		
		//call show interstitial ad
		AdsManager.Instance.ShowInterstitial(POPs.G);
	}

	void ContinueUsed(bool finished)
	{
		if (finished) 
		{
			GetComponent<GameOverExitScript>().ButtonClicked(3);

		} 
		else 
		{
			SetButtons(true);
			ShowShop();
		}
	}

	public void SetButtons(bool enabled)
	{
		GameObject.FindGameObjectWithTag ("GOLeaderboardButton").GetComponent<Button> ().enabled = enabled;
		GameObject.FindGameObjectWithTag ("GOShareButton").GetComponent<Button> ().enabled = enabled;
		GameObject.FindGameObjectWithTag ("GOPlayButton").GetComponent<Button> ().enabled = enabled;
	}
	// Update is called once per frame
	void Update ()
	{
		if (scoreLerpTimer < 1f) 
		{
			scoreLerpTimer += Time.deltaTime * 2f;
			scoreLabel.color = Color.Lerp (startScoreColor, endScoreColor, scoreLerpTimer);
		}
		
	}


	public void GameContinued()
	{
		Destroy(GameObject.FindGameObjectWithTag ("ScoreCanvas"));
		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().isFromContinue = true;
		SceneManager.LoadScene ("GamePlayScene");
		
	}
	
	public void ReplayPressed()
	{
		Destroy(GameObject.FindGameObjectWithTag ("ScoreCanvas"));
		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().ResetGameData ();
		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().SetIsFromGameOver (true);
		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().hideNewRecord = false;
		SceneManager.LoadSceneAsync ("GamePlayScene");
	}
	
	public void HomePressed()
	{
		Destroy(GameObject.FindGameObjectWithTag ("ScoreCanvas"));
		SceneManager.LoadSceneAsync ("MainMenuScene");
	}

	private void HandleOnProductRestoredEvent (string productId)
	{
#if UNITY_IOS
		HandleOnProductRestoredEventiOS (productId);
#endif
		
#if UNITY_ANDROID
		HandleOnProductRestoredEventAndroid (productId);
#endif
	}
	
	private void HandleOnProductRestoredEventiOS (string productId)
	{
		if (productId.Equals ("sbd_imrich")) {
			//Unlock ImRich
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("sbd_revenant")) {
			//Unlock Revenant
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("sbd_specialmusic")) {
			//Unlock SpecialMusic
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("sbd_doubler")) {
			//Unlock Doubler
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("SBItem.1")) {
			//Remove Ads
			Cockpit.AdsFreeAcquired ();
			
			
			settingsScript.DoRemoveAdsAnimation();
		}
		
		if (productId.Equals ("sbd_unlockall")) {
			ExtendedPlayerPrefs.SetBool ("AllUnlocked", true);
			
			//Unlock CoinDoubler
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			
			//Unlock Revenant
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			
			//Unlock SpecialMusic
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			
			//Unlock ImRich
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
			
			//Remove Ads
			Cockpit.AdsFreeAcquired ();
			
			settingsScript.DoRemoveAdsAnimation();
		}
	}
	
	private void HandleOnProductRestoredEventAndroid (string productId)
	{
		if (productId.Equals ("sbdx_imrich")) {
			//Unlock ImRich
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("sbdx_revenant")) {
			//Unlock Revenant
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("sbdx_specialmusic")) {
			//Unlock SpecialMusic
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("sbdxdoubler")) {
			//Unlock Doubler
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		
		if (productId.Equals ("sbdxremoveads")) {
			//Remove Ads
			Cockpit.AdsFreeAcquired ();
			
			settingsScript.DoRemoveAdsAnimation ();
		}
		
		if (productId.Equals ("sbdx_unlockall")) {
			ExtendedPlayerPrefs.SetBool ("AllUnlocked", true);
			//Unlock CoinDoubler
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			
			//Unlock Revenant
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			
			//Unlock SpecialMusic
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			
			//Unlock ImRich
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
			
			//Remove Ads
			Cockpit.AdsFreeAcquired ();
			
			settingsScript.DoRemoveAdsAnimation ();
		}
		
		HandleConsumption (productId);
	}
	
	private void HandleConsumption (string productId)
	{
		if (productId.Equals ("sbdx_diamonds1000")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (1000);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}
		
		if (productId.Equals ("sbdx_diamonds10000")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (10000);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}
		
		if (productId.Equals ("sbdx_diamonds10000more")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (10000);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}
		
		if (productId.Equals ("sbdx_diamonds1500")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (1500);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}
		
		if (productId.Equals ("sbdx_diamonds3000")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (3000);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}
		
		if (productId.Equals ("sbdx_diamonds5000")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (5000);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}
		
		if (productId.Equals ("sbdx_diamonds4000")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (4000);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}

		if (productId.Equals ("sbdx_diamonds20000")) {
			GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (20000);
			
			Prime31.GoogleIAB.consumeProduct (productId);
		}
	}

}
