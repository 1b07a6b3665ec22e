/*
 * Drives the main menu: while enabled it routes menu, shop and purchase events to handlers, on
 * start it restores backed-up progress and in-app purchases, and it keeps the diamond bar, high
 * score labels, banner ad and animator state in step. Purchase and restore results arrive as
 * product id strings, which are mapped to stored preference flags, diamond grants or the ad-free
 * state. Removing ads then plays the menu and settings animations. A please-wait overlay is shown
 * when a purchase begins and hidden when it finishes, fails or removes ads. The diamond bar and
 * game data objects are looked up by tag on each call rather than cached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using QUADETRA.QUADETRACockpit;
using QUADETRA.POAIAP;
using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRAObjectPooling;
using QUADETRA.QUADETRAProductUtils;
using Prime31;
using UnityEngine.UI;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

public class MainMenuScript : MonoBehaviour {

	/// <summary>
	/// Cached in Awake so that Start and the purchase handlers can fire triggers without looking
	/// the Animator up again.
	/// </summary>
	private Animator _mmAnimator;
	public GameObject _peaseWaitImage;
	public GameObject Shop;
	public SettingsScript settingsScript;
	public NewVersionPopup newVersionPopup;
	// Use this for initialization
	void Awake () {
		_mmAnimator = GetComponent <Animator>();
	}

	void OnEnable(){

		// Each subscription here is to a static event and has a matching removal in OnDisable.
		// Without that removal, a disabled or destroyed menu would still receive these callbacks.
		RemoveAdsButtonScript.OnRemoveAdsPurchased += HandleOnRemoveAdsPurchasedEvent;
		RestoreIAPButtonScript.OnProductRestored += HandleOnProductRestoredEvent;
		RemoveAdsButtonScript.OnRemoveAdsButtonClicked += ShowPleaseWait;
		ShopScript.BuyDiamondsClickedEvent += ShowPleaseWait;
		ShopScript.BuyDiamondsFinishedEvent += HidePleaseWait;
		ShopScript.ShopClosedEvent += ShopClosed;
		DBarScript.ShopButtonClickedEvent += ShowShop;

		// Refreshes the diamond count and the high score labels when the backup restore reports
		// back.
		SBDXPrefsBackup.OnRestoreCallback += UpdateMenuUI; 
	}

	void UpdateMenuUI()
	{
		GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().UpdateDiamondAmount ();

		GameObject[] highScoreLabels = GameObject.FindGameObjectsWithTag ("HighScoreLabel");

		foreach( GameObject label in highScoreLabels  ) {
			// Every tagged label gets the same stored high score, which defaults to 0 when none
			// was saved.
			label.GetComponent<Text> ().text = ExtendedPlayerPrefs.GetInt ("HighScore", 0).ToString();
		}
	}

	void ShowShop(){
		Shop.SetActive (true);
		//hide AD banner
		if (GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().bannerShown) {
			QUADETRA.QUADETRAUtils.SyncObject<QUADETRA.QUADETRACockpit.AdsManager>.Instance.HideBanner ();
		}
	}

	void ShopClosed(){
		// Mirrors ShowShop: the shop button comes back, and the banner is shown again only when it
		// was marked as shown.
		GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().ShowShopButton ();
		if (GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().bannerShown) {
			QUADETRA.QUADETRAUtils.SyncObject<QUADETRA.QUADETRACockpit.AdsManager>.Instance.ShowBanner ();
		}
	}

	public void ShowSettings(){
		// The shop button is hidden while settings are open, and SettingsClosed shows it again, so
		// the two calls go in pairs.
		GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().HideShopButton ();
		settingsScript.ActivateSettings ();
	}

	public void SettingsClosed(){
		GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().ShowShopButton ();
		settingsScript.DisableSettings ();
	}

	void ShowPleaseWait(){
		setPleaseWaitToActive (true);
	}

	void HidePleaseWait(){
		setPleaseWaitToActive (false);
	}

	void Start(){
		// Starts restoring backed-up progress; UpdateMenuUI redraws the menu once
		// OnRestoreCallback fires.
		SBDXPrefsBackup.Restore ();
		// Each restored product id goes through the same handler used for RestoreIAPButtonScript
		// restores, so flags and diamonds are granted by a single mapping.
		QUADETRA.POAIAP.IAP.RestoreIAP (productId => {
				HandleOnProductRestoredEvent (productId);
		});
		GameObject.FindGameObjectWithTag("MMMoreGamesButton").GetComponent<MoreGamesFeaturing>().Generate();
		GameObject[] highScoreLabels = GameObject.FindGameObjectsWithTag ("HighScoreLabel");

		foreach( GameObject label in highScoreLabels  ) {
			label.GetComponent<Text> ().text = ExtendedPlayerPrefs.GetInt ("HighScore", 0).ToString();
		}

		// Picks the animator branch from the ad-free state: the NoAds trigger or the Ads trigger.
		if (Cockpit.AdsFree) {
			_mmAnimator.SetTrigger ("NoAds");
		} else {
			_mmAnimator.SetTrigger ("Ads");
		}

		GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().ShowShopButton ();
	}

	void HandleOnProductRestoredEvent (string productId)
	{
		// Every restored id is routed to the Android mapping.
		HandleOnProductRestoredEventAndroid (productId);
	}

	void HandleOnProductRestoredEventiOS (string productId)
	{
		if (productId.Equals ("sbd_imrich")) {
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("sbd_revenant")) {
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("sbd_specialmusic")) {
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("sbd_doubler")) {
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("SBItem.1")) {
			Cockpit.AdsFreeAcquired ();
			RemoveAds ();
		}

		if (productId.Equals ("sbd_unlockall")) {
			ExtendedPlayerPrefs.SetBool ("AllUnlocked", true);
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
			Cockpit.AdsFreeAcquired ();
			RemoveAds ();
		}
	}
	/// <summary>
	/// Maps each non-consumable id to its preference flag and flushes it to storage. The unlock-all
	/// id sets every one of these flags and also marks the game ad-free. The checks are independent
	/// ifs, so an id that matches none of them changes nothing here.
	/// </summary>
	void HandleOnProductRestoredEventAndroid(string productId)
	{
		if (productId.Equals ("sbdx_imrich")) {
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("sbdx_revenant")) {
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("sbdx_specialmusic") ) {
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("sbdxdoubler")) {
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			ExtendedPlayerPrefs.Flush ();
		}
		if (productId.Equals ("sbdxremoveads")) {
			Cockpit.AdsFreeAcquired ();
			RemoveAds ();
		}
		if (productId.Equals ("sbdx_unlockall")) {
			ExtendedPlayerPrefs.SetBool ("AllUnlocked", true);
			ExtendedPlayerPrefs.SetInt ("CoinDoubler", 1);
			ExtendedPlayerPrefs.SetInt ("Revenant", 1);
			ExtendedPlayerPrefs.SetInt ("SpecialMusic", 1);
			ExtendedPlayerPrefs.SetInt ("ImRich", 1);
			ExtendedPlayerPrefs.Flush ();
			Cockpit.AdsFreeAcquired ();
			RemoveAds ();
		}
		// Called for every id, so consumable diamond packs take the same path as restored
		// products.
		HandleConsumption (productId);
	}

	/// <summary>
	/// Adds the pack's diamonds to the diamond bar, then consumes the purchase so that it can be
	/// bought again. An id that matches no pack does nothing. For example, the 1500 pack adds 1500
	/// diamonds. Two different ids each grant 10000.
	/// </summary>
	void HandleConsumption(string productId)
	{
		if (productId.Equals ("sbdx_diamonds1000")) {
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(1000);
			GoogleIAB.consumeProduct (productId);
		}
		if(productId.Equals("sbdx_diamonds10000")){
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(10000);
			GoogleIAB.consumeProduct (productId);
		}
		if(productId.Equals("sbdx_diamonds10000more")){
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(10000);
			GoogleIAB.consumeProduct (productId);
		}
		if (productId.Equals ("sbdx_diamonds1500")) {
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(1500);
			GoogleIAB.consumeProduct (productId);
		}
		if(productId.Equals("sbdx_diamonds3000")){
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(3000);
			GoogleIAB.consumeProduct (productId);
		}
		if(productId.Equals("sbdx_diamonds5000")){
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(5000);
			GoogleIAB.consumeProduct (productId);
		}
		if(productId.Equals("sbdx_diamonds4000")){
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(4000);
			GoogleIAB.consumeProduct (productId);
		}

		if(productId.Equals("sbdx_diamonds20000")){
			GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(20000);
			GoogleIAB.consumeProduct (productId);
		}
	}

	/// <summary>
	/// When success is true, the game is marked ad-free and RemoveAds runs. When it is false, the
	/// only effect is hiding the please-wait overlay that the remove-ads click showed.
	/// </summary>
	void HandleOnRemoveAdsPurchasedEvent(bool success){
		if (success) {
			Cockpit.AdsFreeAcquired ();
			RemoveAds ();
		} else {
			PurchaseFailed ();
		}
	}

	void RemoveAds(){
		// Hides the overlay first, because the remove-ads click showed it before the purchase
		// began.
		setPleaseWaitToActive (false);
		_mmAnimator.SetTrigger ("AdsRemoved");
		settingsScript.DoRemoveAdsAnimation ();
	}

	void PurchaseFailed(){
		setPleaseWaitToActive (false);
	}

	// Play was pressed. Start Gameplay.
	public void PlayPressed(){
		// The game data is reset and flagged as not coming from game over before the gameplay
		// scene loads, so the new run starts fresh.
		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().ResetGameData ();
		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().SetIsFromGameOver (false);
		GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ().hideNewRecord = false;
		SceneManager.LoadSceneAsync("GamePlayScene");
	}

	/// <summary>
	/// Public so that other scripts can toggle the overlay; _peaseWaitImage has to be set on the
	/// component for this to work.
	/// </summary>
	public void setPleaseWaitToActive(bool active){
		_peaseWaitImage.SetActive (active);
	}

	void OnDisable(){
		RemoveAdsButtonScript.OnRemoveAdsPurchased -= HandleOnRemoveAdsPurchasedEvent;
		RestoreIAPButtonScript.OnProductRestored -= HandleOnProductRestoredEvent;
		RemoveAdsButtonScript.OnRemoveAdsButtonClicked -= ShowPleaseWait;
		ShopScript.BuyDiamondsClickedEvent -= ShowPleaseWait;
		ShopScript.BuyDiamondsFinishedEvent -= HidePleaseWait;
		ShopScript.ShopClosedEvent -= ShopClosed;
		DBarScript.ShopButtonClickedEvent -= ShowShop;
		SBDXPrefsBackup.OnRestoreCallback -= UpdateMenuUI; 
	}
}
