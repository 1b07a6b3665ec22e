/*
 * Runs a horizontal carousel for choosing the player's ball: a random slot first, then the special
 * store-bought balls, then regular balls bought with a stored balance, with a coming-soon slot
 * last. Awake loads ownership from stored preferences (InitParams), spawns the carousel 480 units
 * apart (CreateBalls) and fills the price label. Update then drags balls[0] with the pointer,
 * repositions and scales the rest from it, and snaps to a slot on release. NewBallUnlocked either
 * spends the balance or starts a store purchase whose callback records the unlock, animates the
 * slot and backs up prefs. StartGame spawns the player ball with the chosen skin and disables this
 * object, which removes the handlers added in OnEnable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using QUADETRA.QUADETRACockpit;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

using Prime31;

public class BallSelectionScript : MonoBehaviour
{

	/// <summary>
	/// Bonus amounts passed to dBar.AddDiamonds when the SpecialMusic and ImRich purchases succeed,
	/// on top of unlocking the ball.
	/// </summary>
	private const int SPECIAL_MUSIC_BONUS = 1000;
	private const int IM_RICH_BONUS = 10000;

	/// <summary>
	/// Inspector data for purchasable balls; CreateBalls lays them out in reverse, so
	/// specialBalls[j] sits at balls[specialBalls.Length - j] and is identified by ball index
	/// -(j+1).
	/// </summary>
	public SpecialBall[] specialBalls;
	/// <summary>
	/// Regular balls in unlock order; the last entry fills the coming-soon slot, which is why
	/// counts elsewhere use ballArray.Length - 1.
	/// </summary>
	public Ball[] ballArray;

	public GameObject ballPrefab;
	public GameObject playerBallPrefab;

	/// <summary>
	/// Progress of the snap animation in Update; below 1 it keeps interpolating balls[0] from
	/// lastAnchoredPosition toward positionToLerp, and setting it to 1 stops the snap.
	/// </summary>
	float lerpTime = 1;
	bool enabledNow = true;
	bool enableTouch = true;
	/// <summary>
	/// Added to lerpTime each frame: 0.1 gives a ten-frame snap, and GetFirstX and GetLastX lower
	/// it for longer jumps.
	/// </summary>
	float lerpAmount = 0.1f;

	public float selectionHeight;

	public Sprite goSprite;
	public Sprite lockSprite;

	public GameObject pleaseWait;

	public GameObject Shop;

	public RemoveAdsDialogButton removeAdsDialogButton;

	/// <summary>
	/// Carousel objects: index 0 is the random ball, 1 to specialBalls.Length the special balls,
	/// and leftBalls onward the regular balls.
	/// </summary>
	List<GameObject> balls;
	/// <summary>
	/// Number of open regular balls, read from BringMeTheBarizon; when the stored value reaches
	/// ballArray.Length - 1 it is held at ballArray.Length - 2 and allBallsUnlocked is set instead.
	/// </summary>
	int ballsOpen;

	/// <summary>
	/// Pointer world x from the previous frame, so dragging moves the carousel by the per-frame
	/// difference.
	/// </summary>
	float xPosition;
	bool touching;

	/// <summary>
	/// True when every regular ball is owned; separate from allUnlocked, which mirrors the
	/// AllUnlocked pref set by the unlock-all purchase.
	/// </summary>
	bool allBallsUnlocked;

	/// <summary>
	/// Start and end points of the current snap; the release branches in Update set both together
	/// with lerpTime = 0.
	/// </summary>
	Vector3 lastAnchoredPosition;
	Vector3 positionToLerp;

	/// <summary>
	/// Child canvas showing the price of the next regular ball; Update fades it by that ball's
	/// distance from the centre.
	/// </summary>
	GameObject priceCanvas;
	/// <summary>
	/// Number of slots before the first regular ball: the random ball plus every special ball.
	/// </summary>
	int leftBalls;
	bool adsRemoved;
	bool coinnDoubler;
	bool specialMusic;
	bool revenant;
	bool imRich;
	bool allUnlocked;

	DBarScript dBar;

	BallLabelScript swipeBallLabel;

	/// <summary>
	/// Recorded with Time.frameCount, so the tap-or-hold test in Update compares frames, not
	/// seconds.
	/// </summary>
	float startTouchTime;
	float endTouchTime;

	float startTouchXPosition;
	float endTouchXPosition;

	/// <summary>
	/// Kind of ball a carousel entry represents; Regular balls cost the stored balance, the five
	/// special kinds map to store products in NewBallUnlocked, and ComingSoon marks the final
	/// placeholder slot.
	/// </summary>
	public enum BallType
	{
		Regular,
		RemoveAds,
		Doubler,
		SpecialMusic,
		Revenant,
		ImRich,
		ComingSoon
	}

	/// <summary>
	/// Inspector description of a special ball; its price is display text handed to
	/// BallRotationScript through SetBallTypeAndPrice, and type decides which owned flag unlocks
	/// it.
	/// </summary>
	[System.Serializable]
	public struct SpecialBall
	{
		public string ballName;
		public string price;
		public string description;
		public Sprite ballSprite;
		public Sprite blurSprite;
		public Color particleColor1;
		public Color particleColor2;
		public BallType type;
	}

	/// <summary>
	/// Sprite pair handed to the random ball so it can cycle through the skins the player owns.
	/// </summary>
	[System.Serializable]
	public struct BallSkins
	{
		public Sprite ballSprite;
		public Sprite blurSprite;
	}
	
	/// <summary>
	/// Inspector description of a regular ball; price is compared with the stored balance when
	/// buying and shown on the price canvas.
	/// </summary>
	[System.Serializable]
	public struct Ball
	{
		public string ballName;
		public int price;
		public Sprite ballSprite;
		public Sprite blurSprite;
		public Color particleColor1;
		public Color particleColor2;
	}

	// Use this for initialization
	void Awake()
	{
		// InitParams must run first: CreateBalls reads leftBalls, ballsOpen and the owned flags,
		// and ResetCanvas uses priceCanvas.
		InitParams();
		balls = new List<GameObject>();

		CreateBalls();

		ResetCanvas();

		lastAnchoredPosition = balls[0].transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		if (enabledNow)
		{
			// A new press cancels any running snap by setting lerpTime to 1 and records where and
			// on which frame it began.
			if (enableTouch && Input.GetMouseButtonDown(0))
			{
				touching = true;
				xPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
				startTouchXPosition = xPosition;
				startTouchTime = Time.frameCount;
				lerpTime = 1;
			}

			if (touching)
			{
				float tempXPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
				float deltaPosition = tempXPosition - xPosition;
				// When all regular balls are owned the scroll limit extends one slot further, to
				// the coming-soon ball.
				int specialOne = 0;
				if (allBallsUnlocked) {
					specialOne = 1;
				}

				// balls[0].x is kept within [-480 * last slot, 0]; the clamps below pull an
				// overshoot back to the edge. Example: 5 special balls and ballsOpen 3 give a
				// limit of -480 * (3 + 6) = -4320, which centres the first locked regular ball.
				if (deltaPosition < 0 && balls[0].transform.position.x >= -480 * (ballsOpen + leftBalls + specialOne) || deltaPosition > 0 && balls[0].transform.position.x <= 0)
				{
					balls[0].transform.position = new Vector3(balls[0].transform.position.x + deltaPosition, balls[0].transform.position.y, balls[0].transform.position.z);
					if (balls[0].transform.position.x < -480 * (ballsOpen + leftBalls + specialOne))
					{
						balls[0].transform.position = new Vector3(-480 * (ballsOpen + leftBalls + specialOne), balls[0].transform.position.y, balls[0].transform.position.z);
					}
					else if (balls[0].transform.position.x > 0)
					{
						balls[0].transform.position = new Vector3(0, balls[0].transform.position.y, balls[0].transform.position.z);
					}
					UpdateBallArrayPosition();
				}
				// Re-read after moving so the next frame's delta starts from the current pointer.
				xPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			}

			if (Input.GetMouseButtonUp(0))
			{
				if (touching)
				{
					endTouchXPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
					endTouchTime = Time.frameCount;

					// A press longer than 10 frames, or travel within 10 units, counts as a drag
					// or tap and snaps to the nearest slot; a shorter press with more travel
					// counts as a fling.
					if (endTouchTime - startTouchTime > 10 || (startTouchXPosition >= endTouchXPosition - 10 && startTouchXPosition <= endTouchXPosition + 10))
					{
						lastAnchoredPosition = balls[0].transform.position;
						positionToLerp = new Vector3(GetClosestX(lastAnchoredPosition.x), lastAnchoredPosition.y, lastAnchoredPosition.z);
						lerpTime = 0;
					}
					else
					{
						// Pointer moved right, so the carousel heads toward lower slots: up to 300
						// units of travel snaps to the neighbouring slot that way, more jumps two
						// slots via GetFirstX.
						if (startTouchXPosition < endTouchXPosition)
						{
							if (startTouchXPosition >= endTouchXPosition - 300) {
								lastAnchoredPosition = balls[0].transform.position;
								positionToLerp = new Vector3(GetClosestXLow(lastAnchoredPosition.x), lastAnchoredPosition.y, lastAnchoredPosition.z);
								lerpTime = 0;
							} else if (startTouchXPosition < endTouchXPosition - 300) {
								lastAnchoredPosition = balls[0].transform.position;
								positionToLerp = new Vector3(GetFirstX(lastAnchoredPosition.x), lastAnchoredPosition.y, lastAnchoredPosition.z);
								lerpTime = 0;
							} else {
								lastAnchoredPosition = balls[0].transform.position;
								positionToLerp = new Vector3(GetClosestXLow(lastAnchoredPosition.x), lastAnchoredPosition.y, lastAnchoredPosition.z);
								lerpTime = 0;
								
							}
						}
						else
						{
							// Pointer moved left, so the carousel heads toward higher slots:
							// GetClosestXHigh steps one slot and GetLastX two, both clamped at the
							// last open regular ball.
							if (startTouchXPosition <= endTouchXPosition + 300) {
								lastAnchoredPosition = balls[0].transform.position;
								positionToLerp = new Vector3(GetClosestXHigh(lastAnchoredPosition.x), lastAnchoredPosition.y, lastAnchoredPosition.z);
								lerpTime = 0;
							} else if (startTouchXPosition > endTouchXPosition + 300) {
								lastAnchoredPosition = balls[0].transform.position;
								positionToLerp = new Vector3(GetLastX(lastAnchoredPosition.x), lastAnchoredPosition.y, lastAnchoredPosition.z);
								lerpTime = 0;
							} else {
								lastAnchoredPosition = balls[0].transform.position;
								positionToLerp = new Vector3(GetClosestX(lastAnchoredPosition.x), lastAnchoredPosition.y, lastAnchoredPosition.z);
								lerpTime = 0;
							}
						}
					}
				}
				touching = false;
			}


			// Snap animation: at lerpAmount 0.1 it reaches positionToLerp after 10 frames, and the
			// position is only written while no finger is down.
			if (lerpTime < 1)
			{
				lerpTime += lerpAmount;
				if (!touching)
				{
					balls[0].transform.position = Vector3.Lerp(lastAnchoredPosition, positionToLerp, lerpTime);
					UpdateBallArrayPosition();
				}
			}
			
			// Fades the price label in as the next purchasable ball nears the centre: 0 units away
			// gives alpha 1, 120 gives 0.5, and 240 or more gives 0.
			if (!allBallsUnlocked) {
				float deltaBalls = balls[ballsOpen + leftBalls].transform.position.x;
				if (deltaBalls < 0) {
					deltaBalls *= -1;
				}
				if (deltaBalls < 240) {
					priceCanvas.GetComponent<CanvasGroup>().alpha = 1-(deltaBalls/240);
				} else {
					priceCanvas.GetComponent<CanvasGroup>().alpha = 0;
				}
			} else {
				priceCanvas.GetComponent<CanvasGroup>().alpha = 0;
			}
		}
	}

	/// <summary>
	/// Returns the slot one step further from zero than truncating xCord / 480, clamped to the last
	/// open regular ball, and restores the normal snap speed. For x = -1100, truncation gives -960,
	/// so the result is -1440.
	/// </summary>
	float GetClosestXHigh(float xCord)
	{
		lerpAmount = 0.1f;
		float temp = xCord / 480;
		float roundedX = (int)temp * 480 - 480;
		if (roundedX < (ballsOpen + leftBalls) * -480)
		{
			roundedX = (ballsOpen + leftBalls) * -480;
		}

		return roundedX;
	}

	/// <summary>
	/// Picks whichever of the two slots around xCord is closer, and restores the normal snap speed.
	/// For x = -1100, roundedX2 = -960 (truncated toward zero) and roundedX = -1440; the distances
	/// 140 and 340 select -960.
	/// </summary>
	float GetClosestX(float xCord)
	{
		lerpAmount = 0.1f;
		float temp = xCord / 480;
		float roundedX = (int)temp * 480 - 480;
		float roundedX2 = (int)temp * 480;
		if (xCord - roundedX > roundedX2 - xCord)
		{
			return roundedX2;
		}
		return roundedX;
	}

	/// <summary>
	/// Truncation toward zero gives, for negative x, the neighbouring slot nearer the random ball;
	/// for example -1100 gives -960. Positive results are clamped to 0.
	/// </summary>
	float GetClosestXLow(float xCord)
	{
		lerpAmount = 0.1f;
		float temp = xCord / 480;
		float roundedX = (int)temp * 480;
		if (roundedX > 0)
		{
			roundedX = 0;
		}
		return roundedX;
	}

	/// <summary>
	/// Two slots past GetClosestXLow toward zero, clamped to 0: -2000 gives -1920 and then -960.
	/// The lerpAmount expression reduces to 0.1 / (960 / 400), about 0.042, so this longer jump
	/// takes about 24 frames instead of 10.
	/// </summary>
	float GetFirstX(float xCord)
	{
		float tdis = GetClosestXLow(xCord);
		if (tdis < 0) {
			tdis = tdis * -1;
		}
		float seclect = 960 - tdis;
		if (seclect > 0) {
			seclect = 0;
		}

		lerpAmount = 0.1f / (((-960-tdis)*-1-tdis)/400);
		return seclect;
	}
	/// <summary>
	/// Counterpart of GetFirstX: two slots past GetClosestXHigh, away from zero, clamped to the
	/// last open regular ball, with the same slower lerpAmount. From -1440 it targets -2400.
	/// </summary>
	float GetLastX(float xCord)
	{
		float tdis = GetClosestXHigh(xCord);
		if (tdis < 0) {
			tdis = tdis * -1;
		}
		float seclect = -960 - tdis;
		if (seclect < (ballsOpen + leftBalls) * -480) {
			seclect = (ballsOpen + leftBalls) * -480;
		}

		lerpAmount = 0.1f / (((-960-tdis)*-1-tdis)/400);
		return seclect;
	}

	/// <summary>
	/// Places every ball 480 units right of the previous one, starting from balls[0], then uses the
	/// distance from x = 0 as z and as a shrink factor. scale = 1 - |x| / 960, clamped to [0, 1],
	/// so the centred ball is full size, its neighbours are half size and balls 960 or more away
	/// vanish.
	/// </summary>
	void UpdateBallArrayPosition()
	{
		for (int i = 0; i < balls.Count; i++)
		{
			balls[i].transform.position = new Vector3(balls[0].transform.position.x + 480 * i, balls[i].transform.position.y, balls[i].transform.position.z);
			float zPosition = balls[i].transform.position.x;
			if (zPosition < 0)
			{
				zPosition *= -1;
			} 
			balls[i].transform.position = new Vector3(balls[i].transform.position.x, balls[i].transform.position.y, zPosition);
			if (balls[i].transform.position.z < 0) {
				balls[i].transform.position = new Vector3(balls[i].transform.position.x, balls[i].transform.position.y, 0);
			}
			float tempScale = 1 - balls[i].transform.position.z / 960;
			if (tempScale < 0)
			{
				tempScale = 0;
			}
			else if (tempScale > 1)
			{
				tempScale = 1;
			}
			balls[i].transform.localScale = new Vector3(tempScale, tempScale, 1);
		}
	}

	/// <summary>
	/// Loads persisted ownership into fields; StartGame calls it again when reset is true.
	/// </summary>
	void InitParams()
	{
		leftBalls = specialBalls.Length + 1;

		dBar = GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>();
		adsRemoved = Cockpit.AdsFree;
		coinnDoubler = ExtendedPlayerPrefs.GetInt("CoinDoubler", 0) == 0 ? false : true;
		specialMusic = ExtendedPlayerPrefs.GetInt("SpecialMusic", 0) == 0 ? false : true;
		revenant = ExtendedPlayerPrefs.GetInt("Revenant", 0) == 0 ? false : true;
		imRich = ExtendedPlayerPrefs.GetInt("ImRich", 0) == 0 ? false : true;
		allUnlocked = ExtendedPlayerPrefs.GetBool("AllUnlocked", false);

		dBar.UpdateDiamondAmount();

		priceCanvas = transform.FindChild("PriceCanvas").gameObject;

		// Unlock-all owners get the maximum stored count, which the check below turns into
		// allBallsUnlocked.
		if (allUnlocked) {
			ExtendedPlayerPrefs.SetInt("BringMeTheBarizon", ballArray.Length - 1);
		}

		// The default of 1 keeps the first regular ball open. With 10 regular entries, a stored 9
		// becomes ballsOpen 8 with allBallsUnlocked set; ballArray[8] is then owned rather than
		// for sale, so GetUnlockedBalls adds it explicitly and Update hides the price canvas.
		ballsOpen = ExtendedPlayerPrefs.GetInt("BringMeTheBarizon", 1);
		if (ballsOpen == ballArray.Length - 1) {
			ballsOpen = ballArray.Length - 2;
			allBallsUnlocked = true;
		}
	}

	/// <summary>
	/// Each static event subscribed here is removed in OnDisable; static events hold delegates to
	/// this instance, so an unmatched += would keep invoking it while the screen is inactive.
	/// </summary>
	void OnEnable()
	{
		GameObject.FindGameObjectWithTag("BGBase").GetComponent<BackgroungScript>().LerpToBlack();

		UnlockAllButtonScript.AllUnlockedEvent += UnlockAllPurchased;

		// The unlock-all offer appears from the second session on, only if something is still
		// locked and the player already owns at least one extra ball.
		if (ExtendedPlayerPrefs.GetInt("SessionNumber", 0) >= 2 && !allUnlocked) {
			if (!IsAllSpecialUnlocked() || !allBallsUnlocked)
				if (ballsOpen > 1 || specialMusic || coinnDoubler || adsRemoved || imRich || revenant)
					GetComponent<UnlockAllButtonScript>().ShowButton();
		}
		ShopScript.BuyDiamondsClickedEvent += ShowPleaseWait;
		ShopScript.BuyDiamondsFinishedEvent += HidePleaseWait;
		ShopScript.ShopClosedEvent += ShopClosed;
		DBarScript.ShopButtonClickedEvent += ShowShop;

		RemoveAdsDialogButton.OnRemoveAdsStarted += ShowPleaseWait;
		RemoveAdsDialogButton.OnRemoveAdsPurchased += HandleRemoveAdsDialogPurchase;

		dBar.ShowShopButton();

		Shop.GetComponent<ShopScript>().SetBackGroundToBlack(true);

		// The remove-ads button is shown only while a banner is up.
		if (!AdsManager.Instance.isBannerShowing())
			removeAdsDialogButton.gameObject.SetActive(false);
		else
			removeAdsDialogButton.SetRemoveAdsXButton();
	}
	
	/// <summary>
	/// Result of the remove-ads dialog: success runs the same unlock path as a store purchase, and
	/// anything else just drops the wait overlay.
	/// </summary>
	void HandleRemoveAdsDialogPurchase(bool purchased) {
		if (purchased)
			RemoveAdsBought();
		else
			HidePleaseWait();
	}

	/// <summary>
	/// True only when all five special kinds are owned.
	/// </summary>
	bool IsAllSpecialUnlocked() {
		return imRich && revenant && specialMusic && coinnDoubler && adsRemoved;
	} 

	/// <summary>
	/// Undoes OnEnable: the background goes back to white, handlers are unsubscribed, and the
	/// unlock-all and shop buttons are hidden.
	/// </summary>
	void OnDisable()
	{
		GameObject.FindGameObjectWithTag("BGBase").GetComponent<BackgroungScript>().LerpToWhite();

		UnlockAllButtonScript.AllUnlockedEvent -= UnlockAllPurchased;

		GetComponent<UnlockAllButtonScript>().HideButton();
		ShopScript.BuyDiamondsClickedEvent -= ShowPleaseWait;
		ShopScript.BuyDiamondsFinishedEvent -= HidePleaseWait;
		ShopScript.ShopClosedEvent -= ShopClosed;
		DBarScript.ShopButtonClickedEvent -= ShowShop;

		RemoveAdsDialogButton.OnRemoveAdsStarted -= ShowPleaseWait;
		RemoveAdsDialogButton.OnRemoveAdsPurchased -= HandleRemoveAdsDialogPurchase;

		dBar.HideShopButton();
	}

	/// <summary>
	/// Disables swiping while the shop covers the carousel, and hides the banner only if GameData
	/// reports one shown; ShopClosed reverses both.
	/// </summary>
	void ShowShop()
	{
		Shop.SetActive(true);
		enableTouch = false;
		if (GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().bannerShown){
			AdsManager.Instance.HideBanner();
		}
	}

	void ShopClosed()
	{
		dBar.ShowShopButton();
		enableTouch = true;
		if (GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().bannerShown){
			AdsManager.Instance.ShowBanner();
		}
	}

	void ShowPleaseWait(){
		pleaseWait.SetActive(true);
	}

	void HidePleaseWait(){
		pleaseWait.SetActive(false);
	}

	/// <summary>
	/// Position of the first special ball with the given type, or -1; callers convert it to a
	/// carousel slot as specialBalls.Length - index.
	/// </summary>
	int GetBallIndexByType(BallType type) {
		for (int i = 0; i < specialBalls.Length; i++) {
			if (specialBalls[i].type == type) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Success path for the doubler: the flag is written and flushed first, then the field is set,
	/// an analytics event logs the negative ball number (index 2 gives -3), the slot's Unlock
	/// trigger fires and prefs are backed up. The other Bought methods follow this order.
	/// </summary>
	void DoublerBought()
	{
		ExtendedPlayerPrefs.SetInt("CoinDoubler", 1);
		ExtendedPlayerPrefs.Flush();
		pleaseWait.SetActive(false);
		coinnDoubler = true;

		int ballIndex = GetBallIndexByType (BallType.Doubler);
		if (ballIndex != -1) {
			FlurryAnalytics.logEvent ("New ball unlocked: " + specialBalls[ballIndex].ballName + " number: -"+(ballIndex+1), false);
			balls [specialBalls.Length - ballIndex].GetComponentInChildren<Animator> ().SetTrigger ("Unlock");
		}
		SBDXPrefsBackup.Backup ();
	}

	/// <summary>
	/// Ad-free state is recorded through Cockpit rather than a pref key, and no bonus is granted.
	/// </summary>
	void RemoveAdsBought()
	{
		Cockpit.AdsFreeAcquired();

		pleaseWait.SetActive(false);
		adsRemoved = true;

		int ballIndex = GetBallIndexByType (BallType.RemoveAds);
		if (ballIndex != -1) {
			FlurryAnalytics.logEvent ("New ball unlocked: " + specialBalls[ballIndex].ballName + " number: -"+(ballIndex+1), false);
			balls [specialBalls.Length - ballIndex].GetComponentInChildren<Animator> ().SetTrigger ("Unlock");
		}
		SBDXPrefsBackup.Backup ();
	}

	/// <summary>
	/// Same steps as DoublerBought, plus SPECIAL_MUSIC_BONUS added to the balance.
	/// </summary>
	void SpecialMusicBought()
	{
		ExtendedPlayerPrefs.SetInt("SpecialMusic", 1);
		ExtendedPlayerPrefs.Flush();
		pleaseWait.SetActive(false);
		specialMusic = true;
		dBar.AddDiamonds(SPECIAL_MUSIC_BONUS);

		int ballIndex = GetBallIndexByType (BallType.SpecialMusic);
		if (ballIndex != -1) {
			FlurryAnalytics.logEvent ("New ball unlocked: " + specialBalls[ballIndex].ballName + " number: -"+(ballIndex+1), false);
			balls [specialBalls.Length - ballIndex].GetComponentInChildren<Animator> ().SetTrigger ("Unlock");
		}
		SBDXPrefsBackup.Backup ();
	}

	void RevenantBought()
	{
		ExtendedPlayerPrefs.SetInt("Revenant", 1);
		ExtendedPlayerPrefs.Flush();
		pleaseWait.SetActive(false);
		revenant = true;

		int ballIndex = GetBallIndexByType (BallType.Revenant);
		if (ballIndex != -1) {
			FlurryAnalytics.logEvent ("New ball unlocked: " + specialBalls[ballIndex].ballName + " number: -"+(ballIndex+1), false);
			balls [specialBalls.Length - ballIndex].GetComponentInChildren<Animator> ().SetTrigger ("Unlock");
		}
		SBDXPrefsBackup.Backup ();
	}

	/// <summary>
	/// Same steps as DoublerBought, plus IM_RICH_BONUS added to the balance.
	/// </summary>
	void ImRichBought()
	{
		ExtendedPlayerPrefs.SetInt("ImRich", 1);
		ExtendedPlayerPrefs.Flush();
		pleaseWait.SetActive(false);
		imRich = true;
		dBar.AddDiamonds(IM_RICH_BONUS);

		int ballIndex = GetBallIndexByType (BallType.ImRich);
		if (ballIndex != -1) {
			FlurryAnalytics.logEvent ("New ball unlocked: " + specialBalls[ballIndex].ballName + " number: -"+(ballIndex+1), false);
			balls [specialBalls.Length - ballIndex].GetComponentInChildren<Animator> ().SetTrigger ("Unlock");
		}
		SBDXPrefsBackup.Backup ();
	}

	/// <summary>
	/// Shared failure path for every special purchase: drops the overlay and resets the bought
	/// state on all special slots, balls 1 through specialBalls.Length, not only the one attempted.
	/// </summary>
	void PurchaceFailed()
	{
		pleaseWait.SetActive(false);
		for (int i = 1; i <= specialBalls.Length; i++)
		{
			balls[i].GetComponent<BallRotationScript>().SetBought(false);
		}
	}

	/// <summary>
	/// Handler for the unlock-all purchase: grants ad-free status, stores the four other special
	/// flags and the maximum regular count, then rebuilds lock state through BallUnlockNow.
	/// </summary>
	void UnlockAllPurchased() {
		Cockpit.AdsFreeAcquired();

		adsRemoved = Cockpit.AdsFree;

		ExtendedPlayerPrefs.SetInt("CoinDoubler", 1);
		ExtendedPlayerPrefs.SetInt("SpecialMusic", 1);
		ExtendedPlayerPrefs.SetInt("Revenant", 1);
		ExtendedPlayerPrefs.SetInt("ImRich", 1);
		ExtendedPlayerPrefs.Flush();

		coinnDoubler = true;
		specialMusic = true;
		revenant = true;
		imRich = true;
		allUnlocked = true;

		// ballArray.Length - 1 is the value that ResetBalls turns into allBallsUnlocked.
		ExtendedPlayerPrefs.SetInt("BringMeTheBarizon", ballArray.Length - 1);

		BallUnlockNow();
		GetComponent<UnlockAllButtonScript>().HideButton();
	}
	

	/// <summary>
	/// Recomputes lock and Go state on the existing carousel after a purchase, using the same rules
	/// as CreateBalls.
	/// </summary>
	void ResetBalls()
	{

		ballsOpen = ExtendedPlayerPrefs.GetInt("BringMeTheBarizon", 1);
		if (ballsOpen == ballArray.Length - 1) {
			ballsOpen = ballArray.Length - 2;
			allBallsUnlocked = true;
		}

		// With more than 7 regular balls open, the Go marker is hidden on the random ball and on
		// the regular balls.
		if (ballsOpen > 7) {
			balls[0].GetComponent<BallRotationScript>().showGo = false;
		}
		else{
			balls[0].GetComponent<BallRotationScript>().showGo = true;
		}

		balls[0].GetComponent<BallRotationScript>().UpdateSkinsForRandomizer(GetUnlockedBalls());

		// Each special slot unlocks by the owned flag of its own type; a slot whose flag is false
		// is locked again.
		for (int i = 1; i <= specialBalls.Length; i++)
		{
			if ((balls[i].GetComponent<BallRotationScript> ().type == BallType.Doubler && coinnDoubler)
			    ||( balls[i].GetComponent<BallRotationScript> ().type == BallType.RemoveAds && adsRemoved)
			    || ( balls[i].GetComponent<BallRotationScript> ().type == BallType.Revenant && revenant)
			    || ( balls[i].GetComponent<BallRotationScript> ().type == BallType.ImRich && imRich)
			    || balls[i].GetComponent<BallRotationScript> ().type == BallType.SpecialMusic && specialMusic) 
			{
				balls [i].transform.FindChild("BallIcon").GetComponent<Animator>().SetTrigger("Go");
				balls[i].GetComponent<BallRotationScript>().isLocked = false;
				balls[i].GetComponent<BallRotationScript>().ResetName();
			}
			else
			{
				balls[i].GetComponent<BallRotationScript>().isLocked = true;
			}
		}


		// Regular slot i is open when i < ballsOpen + leftBalls; with 6 leading slots and
		// ballsOpen 3, slots 6 to 8 are open and slot 9 onward is locked.
		for (int i = leftBalls; i < ballArray.Length + leftBalls; i++)
		{
			if (allBallsUnlocked) {
				balls [i].transform.FindChild ("BallIcon").GetComponent<Animator> ().SetTrigger ("Go");
				balls [i].GetComponent<BallRotationScript> ().isLocked = false;
				balls [i].GetComponent<BallRotationScript> ().showGo = false;
			} else {
				if (ballsOpen > 7) {
					balls [i].GetComponent<BallRotationScript> ().showGo = false;
				} else {
					balls [i].GetComponent<BallRotationScript> ().showGo = true;
				}

				if (i >= ballsOpen + leftBalls) {
					balls [i].GetComponent<BallRotationScript> ().isLocked = true;
				} else {
					balls [i].transform.FindChild ("BallIcon").GetComponent<Animator> ().SetTrigger ("Go");
					balls [i].GetComponent<BallRotationScript> ().isLocked = false;
				}
			}
		}

		HandleSwipeLabel ();

		// Nothing is left to sell, so the unlock-all button is hidden.
		if (allUnlocked || (IsAllSpecialUnlocked () && allBallsUnlocked)) {
			GetComponent<UnlockAllButtonScript> ().HideButton ();
		}
	}

	/// <summary>
	/// Finds the label by tag on first use.
	/// </summary>
	void HandleSwipeLabel() {
		if (swipeBallLabel == null) {
			swipeBallLabel = GameObject.FindGameObjectWithTag("SwipeBallLabel").GetComponent<BallLabelScript>();
		}

		// Once the player owns more than the starting ball, the label shows owned against total,
		// and the total omits the coming-soon entry. Example: 5 special and 10 regular entries,
		// ballsOpen 3 and two specials owned give 5 of 14.
		if (ballsOpen > 1 || specialMusic || coinnDoubler || adsRemoved || imRich || revenant) {
			int specialBallsUnlocked = (specialMusic ? 1 : 0) + (coinnDoubler ? 1 : 0) + (adsRemoved ? 1 : 0) + (revenant ? 1 : 0) + (imRich ? 1 : 0);
			swipeBallLabel.SetLabelToBallsUnlocked(specialBalls.Length + ballArray.Length - 1, (allBallsUnlocked ? ballArray.Length - 1 : ballsOpen) + specialBallsUnlocked);
		} else 
			swipeBallLabel.SetLabelToSwipe();
	}
	

	/// <summary>
	/// Shows the price of ballArray[ballsOpen], the next regular ball for sale.
	/// </summary>
	void ResetCanvas()
	{
		priceCanvas.transform.FindChild("PriceLabel").GetComponent<Text>().text = ballArray[ballsOpen].price.ToString();
	}

	/// <summary>
	/// Builds a pool of owned balls, special ones as -(i+1) and regular ones as 0 to ballsOpen - 1,
	/// and picks uniformly, since Random.Range with int bounds excludes the upper one. -leftBalls
	/// is passed as the continue index so CreateBalls next centres the random slot.
	/// </summary>
	public void StartGameWithRandomBall() {
		List <int> randomBalls = new List<int>();
		for (int i = specialBalls.Length - 1; i >= 0; i--)
		{
			if ((specialBalls [i].type == BallType.Doubler && coinnDoubler)
			    || (specialBalls [i].type == BallType.RemoveAds && adsRemoved)
			    || (specialBalls [i].type == BallType.Revenant && revenant)
			    || (specialBalls [i].type == BallType.ImRich && imRich)
			    || specialBalls [i].type == BallType.SpecialMusic && specialMusic) 
			{
				randomBalls.Add((i+1)*-1);
			}
		}
		for (int i = 0; i < ballsOpen; i++)
		{
			randomBalls.Add(i);
		}
		StartGame (randomBalls[Random.Range(0, randomBalls.Count)], -leftBalls, false);
	}

	/// <summary>
	/// ballIndex selects the skin: a negative value -k means special ball k - 1, and other values
	/// index ballArray. The default of -77 makes the continue index equal ballIndex.
	/// </summary>
	public void StartGame(int ballIndex, int ballIndexForContinue = -77, bool reset = false)
	{
		if (reset)
			InitParams ();

		if (ballIndexForContinue == -77) ballIndexForContinue = ballIndex;

		// CreateBalls centres the carousel on LastUsedBallIndex plus leftBalls;
		// LastUsedBallIndexForContinue stores ballIndex shifted by leftBalls.
		PlayerPrefs.SetInt("LastUsedBallIndex", ballIndexForContinue);
		PlayerPrefs.SetInt("LastUsedBallIndexForContinue", ballIndex + leftBalls);
		GameObject playerBall = (GameObject)Instantiate(playerBallPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
		
		if (ballIndex <= -1)
		{
			// Special ball sprite sheets are named N plus k; for example ballIndex -2 loads N2 and
			// uses specialBalls[1].
			playerBall.GetComponent<ReSkinAnimation>().LoadBallSpriteSheet("N" + (ballIndex*-1).ToString());
			playerBall.GetComponent<BallMovementScript>().SetParticleColors(specialBalls[(ballIndex * -1) - 1].particleColor1, specialBalls[(ballIndex * -1) - 1].particleColor2);
			playerBall.GetComponent<BallMovementScript>().SetGoSprite(specialBalls[(ballIndex * -1) - 1].ballSprite);
			playerBall.GetComponent<BallMovementScript>().SetBallIndex(ballIndex,coinnDoubler, specialBalls[(ballIndex * -1) - 1].type);
			GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().currentBallType = specialBalls[(ballIndex * -1) - 1].type;
			// Only the SpecialMusic ball starts infinity music; every other path ends it.
			if (specialBalls[(ballIndex * -1) - 1].type == BallType.SpecialMusic)
				GameObject.FindGameObjectWithTag("MusicObject").GetComponent<MusicScript>().StartInfinity();
			else
				GameObject.FindGameObjectWithTag("MusicObject").GetComponent<MusicScript>().EndInfinity();
		}
		else
		{
			playerBall.GetComponent<ReSkinAnimation>().LoadBallSpriteSheet(ballIndex);
			playerBall.GetComponent<BallMovementScript>().SetParticleColors(ballArray[ballIndex].particleColor1, ballArray[ballIndex].particleColor2);
			playerBall.GetComponent<BallMovementScript>().SetGoSprite(ballArray[ballIndex].ballSprite);
			playerBall.GetComponent<BallMovementScript>().SetBallIndex(ballIndex, coinnDoubler, BallType.Regular);
			GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>().currentBallType =  BallType.Regular;
			GameObject.FindGameObjectWithTag("MusicObject").GetComponent<MusicScript>().EndInfinity();
		}

		removeAdsDialogButton.gameObject.SetActive(false);
		AdsManager.Instance.HideBanner ();
		// Deactivating triggers OnDisable, which unsubscribes the event handlers and hides the
		// shop button.
		gameObject.SetActive(false);


	}


	/// <summary>
	/// Returns true when a regular ball was bought or a store purchase was started; for special
	/// types true only means the purchase began, and the outcome arrives later in a Bought method
	/// or PurchaceFailed.
	/// </summary>
	public bool NewBallUnlocked(BallType type)
	{
		switch (type) {
		case BallType.Regular:
			int diamonds = ExtendedPlayerPrefs.GetInt("SkrillexRules", 0);
			// Example: a price of 500 and a stored balance of 800 leave 300 and raise
			// BringMeTheBarizon by one. The ballsOpen field is not changed here; ResetBalls
			// re-reads it from prefs.
			if (ballArray [ballsOpen].price <= diamonds) {
				FlurryAnalytics.logEvent ("New ball unlocked: " + ballArray [ballsOpen].ballName + " number: " + ballsOpen, false);
				priceCanvas.GetComponent<CanvasGroup> ().alpha = 0;
				diamonds -= ballArray [ballsOpen].price;
				// This local shadows the balls field, hence this.balls below.
				int balls = ExtendedPlayerPrefs.GetInt ("BringMeTheBarizon", 1);
				balls += 1;
				ExtendedPlayerPrefs.SetInt ("BringMeTheBarizon", balls);
				ExtendedPlayerPrefs.SetInt ("SkrillexRules", diamonds);
				ExtendedPlayerPrefs.Flush ();
				dBar.UpdateDiamondAmount ();
				// Slot ballsOpen + leftBalls is the ball just bought, because ballsOpen still
				// holds the old count.
				this.balls [ballsOpen + leftBalls].GetComponentInChildren<Animator> ().SetTrigger ("Unlock");
				return true;
			} else {
				// The balance is too low: dBar.NoPapelimos is called and nothing is stored.
				dBar.NoPapelimos ();
				return false;
			}
		case BallType.Doubler:
			pleaseWait.SetActive(true);
			BuyCoinDoubler(); 
			return true;
		case BallType.RemoveAds:
			pleaseWait.SetActive(true);
			BuyRemoveAds(); 
			return true;
		case BallType.SpecialMusic:
			pleaseWait.SetActive(true);
			BuySpecialMusic();
			return true;
		case BallType.Revenant:
			pleaseWait.SetActive(true);
			BuyRevenant();
			return true;
		case BallType.ImRich:
			pleaseWait.SetActive(true);
			BuyImRich();
			return true;
		// ComingSoon, and any other value, cannot be bought.
		default:
			return false;
		}
	}

	/// <summary>
	/// ResetBalls must run before ResetCanvas so the price label reads the updated ballsOpen.
	/// </summary>
	public void BallUnlockNow()
	{
		ResetBalls();
		ResetCanvas();
	}

	/// <summary>
	/// Skin list for the random ball: owned special balls in reverse declaration order, regular
	/// balls 0 to ballsOpen - 1, plus ballArray[ballsOpen] when allBallsUnlocked, because
	/// InitParams lowered ballsOpen by one in that case.
	/// </summary>
	List<BallSkins> GetUnlockedBalls() {
		List<BallSkins> validBalls = new List<BallSkins>();
		for (int i = specialBalls.Length - 1; i >= 0; i--)
		{
			if ((specialBalls [i].type == BallType.Doubler && coinnDoubler)
			    || (specialBalls [i].type == BallType.RemoveAds && adsRemoved)
			    || (specialBalls [i].type == BallType.Revenant && revenant)
			    || (specialBalls [i].type == BallType.ImRich && imRich)
			    || specialBalls [i].type == BallType.SpecialMusic && specialMusic) 
			{
				BallSkins skins;
				skins.ballSprite = specialBalls[i].ballSprite;
				skins.blurSprite = specialBalls[i].blurSprite;
				validBalls.Add(skins);
			}
		}
		for (int i = 0; i < ballsOpen; i++)
		{
			BallSkins skins;
			skins.ballSprite = ballArray[i].ballSprite;
			skins.blurSprite = ballArray[i].blurSprite;
			validBalls.Add(skins);
		}
		if (allBallsUnlocked) {
			BallSkins skins;
			skins.ballSprite = ballArray[ballsOpen].ballSprite;
			skins.blurSprite = ballArray[ballsOpen].blurSprite;
			validBalls.Add(skins);
		}
		return validBalls;
	}

	/// <summary>
	/// Spawns the carousel left to right, 480 units apart, positioned so the last used ball sits at
	/// x = 0. Example: leftBalls 6 and LastUsedBallIndex 2 put balls[0] at -3840, which centres
	/// regular ball 2 in slot 8.
	/// </summary>
	void CreateBalls()
	{

		int ballIndex = leftBalls + PlayerPrefs.GetInt("LastUsedBallIndex", 0);
		float spawnXPosition = ballIndex * -480;
		float distance = ballIndex * 480;
		// Scale follows the same rule as UpdateBallArrayPosition, 1 - distance / 960 floored at 0,
		// and is computed ahead for each next ball.
		float scale = 1 - (distance / 960);
		if (scale < 0)
		{
			scale = 0;
		}

		balls.Add((GameObject)Instantiate(ballPrefab, new Vector3(spawnXPosition, selectionHeight, distance), Quaternion.Euler(Vector3.zero)));
		// The random slot starts with the first regular skin until RandomizeSelection below
		// replaces it.
		balls[0].transform.FindChild("BallSprite").GetComponent<SpriteRenderer>().sprite = ballArray[0].ballSprite;
		balls[0].transform.FindChild("BallBlur").GetComponent<SpriteRenderer>().sprite = ballArray[0].blurSprite;
		balls[0].GetComponent<BallRotationScript>().ballIndex = -leftBalls;
		balls[0].GetComponent<BallRotationScript>().ballName = "RANDOM";
		balls [0].transform.FindChild ("BallIcon").GetComponent<Animator> ().SetTrigger ("Go");
		if (ballsOpen > 7) {
			balls [0].GetComponent<BallRotationScript> ().showGo = false;
		}
		else {
			balls [0].GetComponent<BallRotationScript> ().showGo = true;
		}
		balls [0].transform.localScale = new Vector3 (scale, scale, 1);

		balls[0].transform.SetParent(transform);
		spawnXPosition += 480;
		if (spawnXPosition < 0)
		{
			distance = spawnXPosition * -1;
		}
		else
		{
			distance = spawnXPosition;
		}
		scale = 1 - (distance / 960);
		if (scale < 0)
		{
			scale = 0;
		}

		// GetUnlockedBalls depends on ballsOpen and the owned flags set in InitParams.
		balls[0].GetComponent<BallRotationScript>().RandomizeSelection(GetUnlockedBalls());

		// Special balls are placed in reverse: with 5 entries, slot 1 holds specialBalls[4] with
		// index -5, and slot 5 holds specialBalls[0] with index -1.
		for (int i = 0; i < specialBalls.Length; i++)
		{
			balls.Add((GameObject)Instantiate(ballPrefab, new Vector3(spawnXPosition, selectionHeight, distance), Quaternion.Euler(Vector3.zero)));
			balls[i+1].transform.FindChild("BallSprite").GetComponent<SpriteRenderer>().sprite = specialBalls[specialBalls.Length - (i + 1)].ballSprite;
			balls[i + 1].transform.FindChild("BallBlur").GetComponent<SpriteRenderer>().sprite = specialBalls[specialBalls.Length - (i + 1)].blurSprite;
			balls[i+1].GetComponent<BallRotationScript>().ballIndex = (specialBalls.Length- i) * -1;
			balls[i+1].GetComponent<BallRotationScript>().ballName = specialBalls[specialBalls.Length - (i + 1)].ballName;
			balls[i+1].GetComponent<BallRotationScript>().showGo = false;
			balls [i + 1].transform.localScale = new Vector3 (scale, scale, 1);
			balls[i + 1].transform.SetParent(transform);

			if (!IsSpecialBallUnlocked(specialBalls[specialBalls.Length - (i + 1)].type))
			{
				balls[i + 1].GetComponent<BallRotationScript>().isLocked = true;
			}
			else
			{
				balls [i + 1].transform.FindChild("BallIcon").GetComponent<Animator>().SetTrigger("Go");
				balls[i + 1].GetComponent<BallRotationScript>().isLocked = false;
			}
			balls[i + 1].GetComponent<BallRotationScript>().SetBallTypeAndPrice(specialBalls[specialBalls.Length - (i + 1)]);
			
			spawnXPosition += 480;
			if (spawnXPosition < 0)
			{
				distance = spawnXPosition * -1;
			}
			else
			{
				distance = spawnXPosition;
			}
			scale = 1 - (distance / 960);
			if (scale < 0)
			{
				scale = 0;
			}

		}



		// Regular slot i shows ballArray[i - leftBalls], with lock state set as in ResetBalls.
		for (int i = leftBalls; i < ballArray.Length + leftBalls; i++)
		{
			balls.Add((GameObject)Instantiate(ballPrefab, new Vector3(spawnXPosition, selectionHeight, distance), Quaternion.Euler(Vector3.zero)));
			balls[i].transform.FindChild("BallSprite").GetComponent<SpriteRenderer>().sprite = ballArray[i - leftBalls].ballSprite;
			balls[i].transform.FindChild("BallBlur").GetComponent<SpriteRenderer>().sprite = ballArray[i- leftBalls].blurSprite;
			balls[i].GetComponent<BallRotationScript>().ballIndex = i - leftBalls;
			balls[i].GetComponent<BallRotationScript>().ballName = ballArray[i - leftBalls].ballName;

			if (allBallsUnlocked) {
				balls [i].transform.FindChild ("BallIcon").GetComponent<Animator> ().SetTrigger ("Go");
				balls [i].GetComponent<BallRotationScript> ().isLocked = false;
				balls [i].GetComponent<BallRotationScript> ().showGo = false;
			} else {
				if (ballsOpen > 7) {
					balls [i].GetComponent<BallRotationScript> ().showGo = false;
				} else {
					balls [i].GetComponent<BallRotationScript> ().showGo = true;
				}

				if (i >= ballsOpen + leftBalls) {
					balls [i].GetComponent<BallRotationScript> ().isLocked = true;
				} else {
					balls [i].transform.FindChild ("BallIcon").GetComponent<Animator> ().SetTrigger ("Go");
					balls [i].GetComponent<BallRotationScript> ().isLocked = false;
				}
			}

			balls[i].transform.localScale = new Vector3(scale, scale, 1);
			balls[i].transform.SetParent(transform);
			spawnXPosition += 480;
			if (spawnXPosition < 0)
			{
				distance = spawnXPosition * -1;
			}
			else
			{
				distance = spawnXPosition;
			}
			scale = 1 - (distance / 960);
			if (scale < 0)
			{
				scale = 0;
			}

		}

		// The final slot, the last ballArray entry, becomes the coming-soon placeholder with no
		// price.
		balls [balls.Count - 1].GetComponent<BallRotationScript>().SetBallTypeAndPrice(BallType.ComingSoon, string.Empty);

		HandleSwipeLabel();
	}

	/// <summary>
	/// Regular and ComingSoon fall through to false.
	/// </summary>
	bool IsSpecialBallUnlocked(BallType type) {
		switch (type) {
		case BallType.Doubler: return coinnDoubler;
		case BallType.RemoveAds: return adsRemoved;
		case BallType.SpecialMusic: return specialMusic;
		case BallType.Revenant: return revenant;
		case BallType.ImRich: return imRich;
		}
		return false;
	}

	/// <summary>
	/// Purchases need a connection; when offline a dialog is shown, and closing it hides the
	/// "please wait" overlay set by NewBallUnlocked as a failed purchase does. The same pattern
	/// applies to the four Buy methods below.
	/// </summary>
	void BuyRemoveAds()
	{
		// Called before the purchase attempt, whether online or not.
		Cockpit.WillLeaveForActions();
		if (QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			// The store callback routes success to RemoveAdsBought, which clears the overlay, and
			// failure to PurchaceFailed.
			QUADETRA.POAIAP.IAP.Purchase(IAPProductEnum.RemoveAds, (success) => {
				if (success) {
					RemoveAdsBought();
				} else {
					PurchaceFailed();
				}
			});
		} else {
			Cockpit.ShowNoConnectivityDialog(PurchaceFailed);
		}
	}

	void BuyCoinDoubler()
	{
		Cockpit.WillLeaveForActions();
		if (QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			QUADETRA.POAIAP.IAP.Purchase(IAPProductEnum.DiamondDoubler, (success) => {
				if (success) {
					DoublerBought();
				} else {
					PurchaceFailed();
				}
			});
		} else {
			Cockpit.ShowNoConnectivityDialog(PurchaceFailed);
		}
	}

	void BuySpecialMusic()
	{
		Cockpit.WillLeaveForActions();
		if (QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			QUADETRA.POAIAP.IAP.Purchase(IAPProductEnum.SpecialMusic, (success) => {
				if (success) {
					SpecialMusicBought();
				} else {
					PurchaceFailed();
				}
			});
		} else {
			Cockpit.ShowNoConnectivityDialog(PurchaceFailed);
		}
	}

	void BuyRevenant()
	{
		Cockpit.WillLeaveForActions();
		if (QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			QUADETRA.POAIAP.IAP.Purchase(IAPProductEnum.Revenant, (success) => {
				if (success) {
					RevenantBought();
				} else {
					PurchaceFailed();
				}
			});
		} else {
			Cockpit.ShowNoConnectivityDialog(PurchaceFailed);
		}
	}

	void BuyImRich()
	{
		Cockpit.WillLeaveForActions();
		if (QUADETRA.QUADETRAUtils.Utils.IsOnline) {
			QUADETRA.POAIAP.IAP.Purchase(IAPProductEnum.ImRich, (success) => {
				if (success) {
					ImRichBought();
				} else {
					PurchaceFailed();
				}
			});
		} else {
			Cockpit.ShowNoConnectivityDialog(PurchaceFailed);
		}
	}
}
