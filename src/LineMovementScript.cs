/*
 * Runs a falling-lines game round. Once StartLineRelease starts a repeating ReleaseLine call, each
 * tick either shows a progress message or places pooled line objects above the screen in a pattern
 * chosen by the current gate. Meanwhile Update moves every object tagged Line downward and adds a
 * point in any frame where a line crosses the vertical centre. Gates run through firstGates once
 * and then cycle through loopGates; those counters and the score are copied into GameDataScript on
 * each point, so Start can restore them after a continue or revive. GameOver, Revive, EndScene and
 * Continue end the round by clearing lines and collectibles, popping the balls and loading another
 * scene, with the continue path entered through the ContinuePaidEvent subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using QUADETRA;
using QUADETRA.QUADETRACockpit;
using QUADETRA.QUADETRAExtendedPlayerPrefs;
using QUADETRA.QUADETRAUtils;

public class LineMovementScript : MonoBehaviour {

	/// <summary>
	/// One stage of the pattern sequence: gate selects the ReleaseStateN pattern in ReleaseLine,
	/// and the stage ends once lineCounter exceeds lengthInLines.
	/// </summary>
	[System.Serializable]
	public struct Gate
	{
		public int gate;
		public float lengthInLines;

		public Gate (int nGate, float nLengthInLines)
		{
			gate = nGate;
			lengthInLines = nLengthInLines;
		}
	};

	/// <summary>
	/// Two lane numbers from 1 to 5 read by ReleaseBonusDiamonds; any other value spawns nothing in
	/// that slot.
	/// </summary>
	[System.Serializable]
	public struct BonusDiamond
	{
		public int firstPosition;
		public int secondPosition;
	}

	/// <summary>
	/// linesToShow is compared with totalLineCounter, so the message appears when that many lines
	/// have been released in the run; bonusArray is read only when messageBonus is set.
	/// </summary>
	[System.Serializable]
	public struct Message
	{		
		public Sprite messageSprite;
		public int linesToShow;
		public Vector3 messageScale;
		public Vector3 messagePosition;

		public AudioSource messageVO;

		public BonusDiamond[] bonusArray;
	}

	/// <summary>
	/// Ball skin passed to the collectible ball; a negative value becomes a sprite-sheet key of "N"
	/// plus its absolute value in CreateBallCollectible.
	/// </summary>
	private int ballIndex;

	private bool collectaballActive = false;

	private GameDataScript gameData;
	private AudioSource currentMessageVO;

	/// <summary>
	/// Index into currentBonus; one entry is consumed per ReleaseLine tick while a message is
	/// showing.
	/// </summary>
	private int bonusCounter = 0;
	private BonusDiamond[] currentBonus;

	public Gate[] firstGates;
	public Gate[] loopGates;
	/// <summary>
	/// lineCounter counts lines in the current gate, and gateCounter indexes firstGates until
	/// startGatesFinished is true and then loopGates; all are saved to and restored from gameData.
	/// </summary>
	private Gate currentGate;
	private int lineCounter = 0;
	private bool startGatesFinished = false;
	private int gateCounter = 0;

	/// <summary>
	/// Seconds between ReleaseLine calls; regular diamonds are spawned half an interval after a
	/// line so they fall between rows.
	/// </summary>
	public float lineInterval = 0.5f;

	/// <summary>
	/// Scaled by winSize.y in Start, so 0.7 with winSize.y of 5 becomes 3.5 world units per second
	/// and crossing time is the same on any screen height.
	/// </summary>
	public float lineSpeed = 0.7f;
	/// <summary>
	/// Starts as the scaled lineSpeed and is reduced by 10 every frame after game over until it
	/// goes negative.
	/// </summary>
	[HideInInspector]
	public float slowDownSpeed;

	public int gate = 1;
	public float startGateTime = 5f;
	public float gateTime = 15f;

	public Message[] messages;

	private GameObject scoreCanvas;

	//Prefabs
	public GameObject scoreCanvasPrefab;

	public GameObject collectibleDiamondPrefab;
	public GameObject collectibleBallPrefab;

	public GameObject line100;
	public GameObject line200;
	public GameObject line300;
	//End

	public GameObject ballSelection;

	public GameObject scorefloater; //not using

	/// <summary>
	/// Lines since the last diamond and the line count that triggers the next; the release count is
	/// also restored from gameData or PlayerPrefs.
	/// </summary>
	private int collectibleCounter;
	private int collectibleRelease;

	/// <summary>
	/// Same countdown for the collectible ball, only advanced into a spawn while collectaballActive
	/// is true.
	/// </summary>
	private int collectiballCounter = 0;
	private int collectiballRelease = 0;

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the defaults give a diamond every 10 to
	/// 20 lines.
	/// </summary>
	public int collectibleMin = 10;
	public int collectibleMax = 21;

	/// <summary>
	/// World position of the top-right screen corner; the code uses plus and minus x and y as the
	/// screen edges and spawns objects 300 units above the top.
	/// </summary>
	private Vector3 winSize;
	
	private int score = 0, highScore = 0;
	private int messageCounter = 0;

	private int totalLineCounter = 0;

	private TutScript tutScript;

	/// <summary>
	/// Values below 1 mean a message fade is running; Update adds two per second, so a fade from 0
	/// takes half a second.
	/// </summary>
	private float messageLerpTimer = 1;

	public bool testMode = false;
	public bool messageBonus = false;
	public int messageTester = 0;

	private Text scoreLabel;
	private Animator scoreAnimator, newRecordAnimator;
	private int spinHash, spinReverseHash, scoreFadeInHash, scoreQuickFadeInHash, scoreInfinityHash;

	/// <summary>
	/// While true, ReleaseLine places no lines; HideMessage is the only place that clears it.
	/// </summary>
	private bool isMessageShowing = false;

	private int scoreFadeOutHash, scoreFullFadeHash;

	/// <summary>
	/// showHighScore requests the new-record popup, and highScoreShown keeps it to one request per
	/// round.
	/// </summary>
	private bool showHighScore = false, highScoreShown = false;

	/// <summary>
	/// Switches Update from normal scrolling to the slowdown or fade-out branch and stops
	/// collectible spawning.
	/// </summary>
	public bool isGameOver = false;
	private Color startColorForMessage, endColorForMessage;
	private GameObject messageObject;
	private GameObject bgBase;

	/// <summary>
	/// Once set by DoubleValue, every diamond spawned afterward gets its value doubled.
	/// </summary>
	private bool doubler = false;

	public BuyDiamondsPopupScript buyDiamondsPopupScript;
	public ContinueStripScript continueStripScript;

	// Use this for initialization
	void Awake ()
	{
		// Runs in Awake so the lookups, animator hashes and score label exist before Start writes
		// a restored score into them.
		InitParams();
	}

	void OnEnable()
	{
		// Paired with the removal in OnDisable so a disabled or destroyed instance stops receiving
		// continue results.
		ContinueStripScript.ContinuePaidEvent += TryContinue;
	}

	void OnDisable()
	{
		ContinueStripScript.ContinuePaidEvent -= TryContinue;
	}

	void InitParams()
	{
		// The game-over slowdown in Update subtracts a fixed amount per frame, so its length
		// depends on this frame rate.
		Application.targetFrameRate = 60;
		
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameDataScript>();

		highScore = ExtendedPlayerPrefs.GetInt ("HighScore", 0);

		spinHash = Animator.StringToHash ("LineRotate");
		scoreQuickFadeInHash = Animator.StringToHash ("QuickFadeIn");
		scoreFadeInHash = Animator.StringToHash ("FadeIn");
		scoreFadeOutHash = Animator.StringToHash ("FadeOut");
		scoreFullFadeHash = Animator.StringToHash ("FullFade");
		scoreInfinityHash = Animator.StringToHash ("Infinity");
		newRecordAnimator = GameObject.FindGameObjectWithTag ("NewRecordSprite").GetComponent<Animator>();
		spinReverseHash = Animator.StringToHash ("LineRotateReverse");

		messageObject = GameObject.FindGameObjectWithTag ("ProgeressMessage");
		bgBase = GameObject.FindGameObjectWithTag ("BGBase");

		// The score canvas survives scene loads; an existing one is reused, and Continue destroys
		// it so the next load builds a fresh one here.
		if (!GameObject.FindGameObjectWithTag ("ScoreCanvas")) {
			scoreCanvas = (GameObject)Instantiate (scoreCanvasPrefab);
			scoreCanvas.name = scoreCanvasPrefab.name;
			DontDestroyOnLoad (scoreCanvas);
		} else {
			scoreCanvas = GameObject.FindGameObjectWithTag ("ScoreCanvas");
		}

		// Both are the first matching component under the canvas.
		scoreLabel = scoreCanvas.GetComponentInChildren<Text>();
		scoreAnimator = scoreCanvas.GetComponentInChildren<Animator>();
	}

	// Use this for initialization
	void Start ()
	{
		// A positive saved release count is reused; otherwise a new one is drawn from
		// collectibleMin to collectibleMax minus one.
		if (PlayerPrefs.GetInt ("CollectibleRelease", 0) <= 0) {
			collectibleRelease = Random.Range (collectibleMin, collectibleMax);
		} else {
			collectibleRelease = PlayerPrefs.GetInt ("CollectibleRelease");
		}
		
		winSize = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f));
		// Must run after winSize is known and before slowDownSpeed copies it.
		lineSpeed *= winSize.y;
		slowDownSpeed = lineSpeed;
		// Requires firstGates to have at least one entry; the restore branch below may replace it.
		currentGate = firstGates[0];

		// After a continue or revive the whole run state comes from gameData, so the ball, gates,
		// message progress and score carry on from the lost round.
		if (gameData.isFromContinue || gameData.hasRevived) {
			currentGate = gameData.currentGate;
			gateCounter = gameData.gateCounter;
			lineCounter = gameData.lineCounter;
			startGatesFinished = gameData.startGatesFinished;
			collectibleCounter = gameData.collectibleCounter;
			collectibleRelease = gameData.collectibleRelease;
			messageCounter = gameData.messageCounter;
			totalLineCounter = gameData.totalLineCounter;

			ballIndex = PlayerPrefs.GetInt ("LastUsedBallIndexForContinue");
			ballSelection.GetComponent<BallSelectionScript> ().StartGame (ballIndex - 6, PlayerPrefs.GetInt ("LastUsedBallIndex"), true);

			score = gameData.lastScore;
			// Four-digit scores use the smaller font size, the same rule UpdateScore applies.
			if (gameData.lastScore >= 1000f) {
				scoreLabel.fontSize = 250;
			}
			scoreLabel.text = gameData.lastScore.ToString ();
		} else {
			ballSelection.SetActive (true);
			// Trace: with messageTester 2 and linesToShow 40, totalLineCounter starts at 39; the
			// first tick releases a line and reaches 40, so the second tick shows message 2.
			if (testMode) {
				messageCounter = messageTester;
				if (messageCounter < messages.Length) {
					totalLineCounter = messages [messageCounter].linesToShow - 1;
				}
			}
		}
	}

	public void CreateScoreFloater(Vector3 floaterPosition, Quaternion floaterRotation, int floaterScore)
	{
		// Floaters come from the pool and are positioned and given their value here.
		GameObject floatGO = SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.ScoreFloater);
		floatGO.transform.position = floaterPosition;
		floatGO.transform.rotation = floaterRotation;

		floatGO.GetComponent<FloaterScript>().SetFloaterScore(floaterScore);
	}

	// Update is called once per frame
	void Update ()
	{
		// A single flag, so the score rises by at most one per frame however many lines cross the
		// centre in that frame.
		bool scoreUpdate = false;

		GameObject[] objs = GameObject.FindGameObjectsWithTag ("Line");
		if (objs.Length > 0) {
			if (!isGameOver) {
				foreach (GameObject o in objs) {
					o.transform.Translate (Vector3.down * lineSpeed * Time.deltaTime, Space.World);
					// Lines below the bottom edge are deactivated rather than destroyed.
					if (o.transform.position.y < -winSize.y) {
						if (o != null) {
							o.SetActive (false);
						}
					} else if (o.transform.position.y < 0 && !o.GetComponent<LineScript> ().getScored ()) {
						o.GetComponent<LineScript> ().setScored ();
						scoreUpdate = true;
					}
				}
			} else {
				// Fade-out pushes lines away from the centre horizontally at ten times lineSpeed,
				// left-side lines to the left and right-side lines to the right.
				if (isFadeOut) {
					foreach (GameObject o in objs) {
						if (o.transform.position.x > 0) {
							o.transform.Translate (Vector3.right * lineSpeed * Time.deltaTime * 10f, Space.World);
						} else {
							o.transform.Translate (Vector3.left * lineSpeed * Time.deltaTime * 10f, Space.World);
						}
					}
				} else {
					// The frame after slowDownSpeed goes negative, lines stop moving and pending
					// Invokes are cancelled.
					slowDownSpeed -= 10;
					if (slowDownSpeed >= 0) {
						foreach (GameObject o in objs) {
							o.transform.Translate (Vector3.down * slowDownSpeed * Time.deltaTime, Space.World);
							if (o.transform.position.y < -winSize.y) {
								if (o != null) {
									o.SetActive (false);
								}
							}
						}
					} else {
						if (!isCancelInvoke) {
							// Cancels every pending Invoke on this component, including the
							// repeating ReleaseLine and any scheduled CreateCollectible,
							// HideMessage or EndScene; the flag makes this happen once.
							CancelInvoke ();
							isCancelInvoke = true;
						}
					}
				}
			}
		}
		if (scoreUpdate) {
			UpdateScore ();
		}

		// Fades the message sprite between the two colours set by ShowMessage, HideMessage or
		// GameOver.
		if (messageLerpTimer < 1) {
			messageLerpTimer += Time.deltaTime * 2;
			messageObject.GetComponent<SpriteRenderer> ().color = Color.Lerp (startColorForMessage, endColorForMessage, messageLerpTimer);
		} else {
			// The new-record popup waits until no fade is running and no message is up.
			if (!isMessageShowing && showHighScore) {
				ShowHighScore ();
			}
		}

		// Polled every frame; it does nothing until Continue has started the async load.
		ActivateGamePlayScene();
	}

	public bool isFadeOut = false;
	bool isCancelInvoke = false;

	// Hard Mode Functions
	public void ActivateCollectaball(int bIndex)
	{
		// Counters reset only on the first activation, so repeated calls neither restart the
		// countdown nor change ballIndex.
		if (!collectaballActive) {
			collectiballCounter = 0;
			// Int range with exclusive upper bound: 30 to 40 lines between collectible balls.
			collectiballRelease = Random.Range (30, 41);
			ballIndex = bIndex;
		}
		collectaballActive = true;
	}

	public void DeactivateCollectible()
	{
		collectaballActive = false;
	}
	//-

	private void ShowHighScore()
	{
		showHighScore = false;
		// The flag lives in gameData, so once it is set the popup does not show again while that
		// flag stays true.
		if (!gameData.hideNewRecord) {
			gameData.hideNewRecord = true;
			scoreAnimator.SetTrigger (scoreFadeOutHash);
			newRecordAnimator.SetTrigger (scoreFadeInHash);
			// After 1.5 seconds HideHighScore reverses both animator triggers; GameOver calls it
			// early if it is still pending.
			Invoke ("HideHighScore", 1.5f);
		}
	}

	private void HideHighScore()
	{
		scoreAnimator.SetTrigger (scoreFadeInHash);
		newRecordAnimator.SetTrigger (scoreFadeOutHash);
	}

	public bool ShowTutorial()
	{
		return false;
	}

	public void HideTutorial()
	{
		if (tutScript != null) {
			tutScript.FadeOutTut ();
		}
	}

	private void UpdateScore()
	{
		// Points are only added while the ball object exists and reports living balls.
		if (GameObject.FindGameObjectWithTag ("MyBall") && GameObject.FindGameObjectWithTag ("MyBall").GetComponent<BallMovementScript> ().AreBallsAlive ()) {
			// The score stops at 9999, but gameData is still updated below.
			if (score < 9999) {
				score++;
				if (score >= 1000) {
					scoreLabel.fontSize = 250;
				}
				scoreLabel.text = score.ToString ();
				// highScore > 0 means the first recorded game never shows the new-record popup.
				if (score > highScore && highScore > 0 && !highScoreShown) {
					highScoreShown = true;
					showHighScore = true;
				}
			}
			// Snapshots all run state on each point so Start can restore it after a continue or
			// revive.
			gameData.UpdateGameData (currentGate, ballIndex, score, lineCounter, startGatesFinished, gateCounter, collectibleCounter, collectibleRelease, messageCounter, totalLineCounter);
		}
	}

	public void Pause()
	{
		// Only alpha is zeroed; the score animator triggers restore visibility later.
		scoreLabel.color = new Color (scoreLabel.color.r, scoreLabel.color.g, scoreLabel.color.b, 0f);
	}

	public void QuickScoreFadeIn()
	{
		scoreAnimator.SetTrigger (scoreQuickFadeInHash);
	}

	public void StartLineRelease(bool fadeInScore)
	{
		// The SpecialMusic ball type sets the score animator's Infinity state.
		if (gameData.currentBallType == BallSelectionScript.BallType.SpecialMusic) {
			scoreAnimator.SetBool (scoreInfinityHash, true);
		} else {
			scoreAnimator.SetBool (scoreInfinityHash, false);
		}
		if (fadeInScore) {
			scoreAnimator.SetTrigger (scoreFadeInHash);
		}
		// The first ReleaseLine comes one interval after this call, then every interval until
		// CancelInvoke.
		InvokeRepeating ("ReleaseLine", lineInterval, lineInterval);
	}

	public void FadeInScore()
	{
		scoreAnimator.SetTrigger (scoreFadeInHash);
	}

	/// <summary>
	/// Places and skins the shared message object; the sprite stays transparent until
	/// StartMessageTransition starts the fade-in.
	/// </summary>
	private void ShowMessage(Message message)
	{
		messageObject.transform.position = message.messagePosition;
		messageObject.transform.localScale = message.messageScale;
		messageObject.GetComponent<SpriteRenderer> ().sprite = message.messageSprite;

		currentMessageVO = message.messageVO;

		startColorForMessage = new Color (1, 1, 1, 0);
		endColorForMessage = new Color (1, 1, 1, 1);

		Invoke ("StartMessageTransition", 1.5f);
	}

	void StartMessageTransition()
	{
		// Runs only while the ball is alive; otherwise HideMessage is not scheduled and
		// isMessageShowing stays true, so no more lines are released.
		if (GameObject.FindGameObjectWithTag ("MyBall") && GameObject.FindGameObjectWithTag ("MyBall").GetComponent<BallMovementScript> ().AreBallsAlive ()) {

			bgBase.GetComponent<BackgroungScript> ().LerpToBlack ();

			currentMessageVO.PlayDelayed (0.2f);

			scoreAnimator.SetTrigger (scoreFadeOutHash);

			// Restarting the timer makes Update fade the message in over half a second, and
			// HideMessage fades it out 1.5 seconds later.
			messageLerpTimer = 0f;
			Invoke ("HideMessage", 1.5f);
		}

	}

	void CreateBallCollectible()
	{
		if (isGameOver) {
			return;
		}
		// Gates 6, 7, 12 and 13 are the spinning patterns, so the guard lines beside the ball spin
		// too.
		if (currentGate.gate == 6 || currentGate.gate == 7 || currentGate.gate == 12 || currentGate.gate == 13) {
			CreateLine(new Vector3(-winSize.x + GetExtents(2), winSize.y + 300, 0), 2, 0, true);
			CreateLine(new Vector3(winSize.x - GetExtents(2), winSize.y + 300, 0), 2, 0, true);
		} else {
			CreateLine(new Vector3(-winSize.x + GetExtents(2), winSize.y + 300, 0), 2);
			CreateLine(new Vector3(winSize.x - GetExtents(2), winSize.y + 300, 0), 2);
		}

		// The ball spawns 80 units above the two size-2 lines so it falls just behind them.
		Vector3 createPosition = new Vector3 (0, winSize.y + 380, 0);
		GameObject leCollectibleBallPrefab = (GameObject)Instantiate (collectibleBallPrefab, createPosition, Quaternion.Euler (Vector3.zero));

		leCollectibleBallPrefab.GetComponent<CollectibleBallScript> ().SetReleaseManager (this);
		leCollectibleBallPrefab.GetComponent<CollectibleBallScript> ().SetMoveDownSpeed (lineSpeed);

		// Example: ballIndex -3 loads the sheet named "N3"; zero and positive values use the int
		// overload.
		if (ballIndex <= -1) {
			leCollectibleBallPrefab.GetComponent<ReSkinAnimation>().LoadBallSpriteSheet("N" + (ballIndex * -1).ToString ());
		} else {
			leCollectibleBallPrefab.GetComponent<ReSkinAnimation>().LoadBallSpriteSheet(ballIndex);
		}
	}

	public void BallCollected()
	{
		// Clears the flag so no further collectible ball spawns until ActivateCollectaball is
		// called again.
		collectaballActive = false;
		GameObject ballObject = GameObject.FindGameObjectWithTag ("MyBall");
		if (ballObject != null) {
			ballObject.GetComponent<BallMovementScript> ().BallCollected ();
		}
	}
	//-

	void CreateCollectible()
	{
		if (isGameOver) {
			return;
		}
		// One time in three a pair falls at both quarter points; otherwise one diamond falls at
		// the left quarter, the centre or the right quarter.
		int randomNum = Random.Range (0, 3);
		if (randomNum == 0) {
			GameObject leftSidePrefab = SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.Diamond);
			leftSidePrefab.transform.position = new Vector3(-winSize.x/2,winSize.y+300,0);
			leftSidePrefab.transform.rotation = Quaternion.Euler(Vector3.zero);

			GameObject rightSidePrefab = SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.Diamond);
			rightSidePrefab.transform.position = new Vector3(winSize.x / 2, winSize.y + 300, 0);
			rightSidePrefab.transform.rotation = Quaternion.Euler(Vector3.zero);

			leftSidePrefab.GetComponent<CollectibleDiamondScript>().SetReleaseManager(this);
			rightSidePrefab.GetComponent<CollectibleDiamondScript>().SetReleaseManager(this);

			leftSidePrefab.GetComponent<CollectibleDiamondScript>().SetMoveDownSpeed(lineSpeed);
			rightSidePrefab.GetComponent<CollectibleDiamondScript>().SetMoveDownSpeed(lineSpeed);

			if (doubler) {
				leftSidePrefab.GetComponent<CollectibleDiamondScript> ().DoubleValue ();
				rightSidePrefab.GetComponent<CollectibleDiamondScript> ().DoubleValue ();
			}
		} else {

			int pos = Random.Range(0,3);
			Vector3 createPosition = new Vector3 (0, winSize.y + 300, 0);
			switch(pos)
			{
			case 0:
				createPosition = new Vector3 (-winSize.x / 2, winSize.y + 300, 0);
				break;
			case 1:
				createPosition = new Vector3 (0, winSize.y + 300, 0);
				break;
			case 2:
				createPosition = new Vector3 (winSize.x / 2, winSize.y + 300, 0);
				break;
			default:
				break;
			}

			GameObject middlePrefab = SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.Diamond);
			middlePrefab.transform.position = createPosition;
			middlePrefab.transform.rotation = Quaternion.Euler(Vector3.zero);

			middlePrefab.GetComponent<CollectibleDiamondScript>().SetReleaseManager(this);

			middlePrefab.GetComponent<CollectibleDiamondScript>().SetMoveDownSpeed(lineSpeed);

			if (doubler) {
				middlePrefab.GetComponent<CollectibleDiamondScript> ().DoubleValue ();
			}
		}
	}

	public void DoubleValue()
	{
		doubler = true;
	}
	
	void HideMessage()
	{
		// Fades the message back out, restores the background and score, and clears
		// isMessageShowing so ReleaseLine resumes placing lines.
		startColorForMessage = new Color (1, 1, 1, 1);
		endColorForMessage = new Color (1, 1, 1, 0);

		bgBase.GetComponent<BackgroungScript> ().LerpToWhite ();

		messageLerpTimer = 0f;
		isMessageShowing = false;
		scoreAnimator.SetTrigger (scoreFadeInHash);
	}

	public void ActivateContinue(bool revenantSecondRevive = false)
	{
		continueStripScript.ShowContinue (score, revenantSecondRevive);
	}

	public void GameOver(bool isRevanant = false, GameDataScript.RevenantState revenantState = GameDataScript.RevenantState.None)
	{

		// A pending popup reversal runs immediately so the score and record animators are not left
		// mid-swap.
		if (IsInvoking ("HideHighScore")) {
			CancelInvoke ("HideHighScore");
			HideHighScore ();
		}
		// Each collectible is told the round ended so it can react instead of keeping its normal
		// behaviour.
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("CollectibleDiamond");
		foreach (GameObject o in objs) {
			o.GetComponent<CollectibleDiamondScript>().GameOver();
		}
		GameObject[] ballObjs = GameObject.FindGameObjectsWithTag ("CollectibleBall");
		foreach (GameObject o in ballObjs) {
			o.GetComponent<CollectibleBallScript>().GameOver();
		}
		
		// Fades the message from its current colour to transparent; starting the timer at 0.5
		// makes this take a quarter second.
		startColorForMessage = messageObject.GetComponent<SpriteRenderer> ().color;
		endColorForMessage = new Color (1, 1, 1, 0);

		messageLerpTimer = 0.5f;
		isGameOver = true;

		// On a first revive the scene reloads through Revive after half a second; on a third the
		// lines fly sideways and EndScene follows.
		if (isRevanant) {
			if (revenantState == GameDataScript.RevenantState.FirstRevive) {
				Invoke ("Revive", 0.5f);
			}
			if (revenantState == GameDataScript.RevenantState.ThirdRevive) {
				SetFadeOut ();
				Invoke ("EndScene", 0.5f);
			}
		}

		// Saves only when this round beat the stored record loaded in InitParams.
		if (score > highScore) {
			ExtendedPlayerPrefs.SetInt ("HighScore", score);
			ExtendedPlayerPrefs.Flush ();
		}
	}

	public void SetFadeOut()
	{
		isFadeOut = true;
	}

	public void EndScene()
	{
		// Cleared so the next GamePlayScene start does not restore this finished run.
		gameData.hasRevived = false;
		// Online, the second post finds the score already stored and logs nothing; offline, it alone logs the milestones.
		if (Utils.IsOnline)
			gameData.PostHighScoreEvent(score);
		gameData.PostHighScoreEvent (score);
		gameData.CountGame ();
		Singleton<GameServices>.Instance.PostScore((long)score, AndroidLeaderboards.Main, null);
		scoreAnimator.SetTrigger (scoreFullFadeHash);
		// Lines and diamonds are hidden and balls popped before GameOverScene loads.
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("CollectibleDiamond");
		foreach (GameObject o in objs) {
			o.SetActive (false);
		}
		GameObject[] objs2 = GameObject.FindGameObjectsWithTag ("Line");
		foreach (GameObject o in objs2) {
			o.SetActive (false);
		}
		GameObject.FindGameObjectWithTag("MyBall").GetComponent<BallMovementScript>().PopBalls();
		UnityEngine.SceneManagement.SceneManager.LoadScene ("GameOverScene");
	}

	public void Continue()
	{
		// Clears the field like Revive, but reloads asynchronously and marks isFromContinue so
		// Start restores the run.
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("CollectibleDiamond");
		foreach (GameObject o in objs) {
			o.SetActive (false);
		}
		GameObject[] objs2 = GameObject.FindGameObjectsWithTag ("Line");
		foreach (GameObject o in objs2) {
			o.SetActive (false);
		}
		GameObject.FindGameObjectWithTag("MyBall").GetComponent<BallMovementScript>().PopBalls();
		// The persistent score canvas is destroyed so InitParams in the reloaded scene creates a
		// new one.
		Destroy (GameObject.FindGameObjectWithTag ("ScoreCanvas"));
		gameData.isFromContinue = true;
		gameData.CountGame ();
		// Enables the per-frame check in ActivateGamePlayScene that lets the loaded scene become
		// active.
		isLoadingGameplayScene = true;
		StartCoroutine (LoadGamePlayScene ());
	}

	// Activate gameplay scene after loading completed
	private AsyncOperation async;
	private bool isLoadingGameplayScene = false;

	IEnumerator LoadGamePlayScene()
	{
		async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("GamePlayScene");
		// Activation is held back so the scene loads in the background; ActivateGamePlayScene
		// releases it.
		async.allowSceneActivation = false;
		yield return async;
	}

	void ActivateGamePlayScene()
	{
		if (!isLoadingGameplayScene) {
			return;
		}

		if (async != null) {
			// While activation is disallowed, Unity holds progress at 0.9, so reaching it means
			// loading is done.
			if (async.progress >= .9f) {
				async.allowSceneActivation = true;
			}
		}
	}
	//-

	public void TryContinue(bool succeed)
	{
		// Success continues the run; failure hides the continue strip and offers the diamond
		// purchase popup.
		if (succeed)
		{
			Continue();
		}
		else
		{
			continueStripScript.DisableContinue();
			buyDiamondsPopupScript.ShowPopup();
		}
	}

	public void Revive()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("CollectibleDiamond");
		foreach (GameObject o in objs) {
			o.SetActive (false);
		}
		GameObject[] objs2 = GameObject.FindGameObjectsWithTag ("Line");
		foreach (GameObject o in objs2) {
			o.SetActive (false);
		}
		GameObject.FindGameObjectWithTag("MyBall").GetComponent<BallMovementScript>().PopBalls();
		gameData.hasRevived = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlayScene");
	}
	
	/// <summary>
	/// Called on the InvokeRepeating timer. It shows a due message first; then, if no message is
	/// up, it advances the counters, handles collectible and gate changes and places one line
	/// pattern.
	/// </summary>
	void ReleaseLine()
	{
		// Checked before the counters advance, so the message replaces the tick where
		// totalLineCounter equals linesToShow.
		if (messageCounter < messages.Length && messages [messageCounter].linesToShow == totalLineCounter) {
			isMessageShowing = true;
			ShowMessage (messages [messageCounter]);
			if (messageBonus) {
				currentBonus = messages [messageCounter].bonusArray;
				bonusCounter = 0;
			}
			messageCounter++;
		}

		if (!isMessageShowing) {

			++lineCounter;
			++totalLineCounter;
			
			// Collectible release
			++collectibleCounter;
			++collectiballCounter;
			// When the countdown is reached it restarts with a new random length, and the diamond
			// appears half an interval later.
			if (collectibleCounter >= collectibleRelease)
			{
				collectibleCounter = 0;
				collectibleRelease = Random.Range (collectibleMin, collectibleMax); 
				Invoke("CreateCollectible", lineInterval/ 2f);
			}

			// Example: with lengthInLines 10, the tick that raises lineCounter to 11 moves to the
			// next gate and resets lineCounter to 1, so that tick already uses the new gate.
			if (lineCounter > currentGate.lengthInLines) {
				gateCounter++;
				if (!startGatesFinished) {
					// When firstGates runs out, the flag is set and gateCounter is reset so the
					// block below picks loopGates[0] in the same call.
					if (gateCounter >= firstGates.Length){
						startGatesFinished = true;
						gateCounter = 0;
					} else {
						currentGate = firstGates [gateCounter];
						lineCounter = 1;
					}
				}
				if (startGatesFinished) {
					// loopGates wraps around forever; it must be non-empty once the first gates
					// are done.
					if (gateCounter >= loopGates.Length){
						gateCounter = 0;
					}
					currentGate = loopGates [gateCounter];
					lineCounter = 1;
				}

			}
			// Hard mode collectball release
			if (collectaballActive && collectiballCounter >= collectiballRelease) {
				collectiballCounter = 0;
				collectiballRelease = Random.Range (30, 41); 
				CreateBallCollectible();
				return;
			}
			// -
			switch (currentGate.gate) {
			case 1:
				ReleaseState1();
				break;
			case 2:
				ReleaseState2();
				break;
			case 3:
				ReleaseState3();
				break;
			case 4:
				ReleaseState4();
				break;
			case 5:
				ReleaseState5();
				break;
			//spin
			case 6 :
				ReleaseState6();
				break;
			case 7:
				ReleaseState7();
				break;
			case 8:
				ReleaseState8();
				break;
			case 9:
				ReleaseState9();
				break;
			case 10:
				ReleaseState10();
				break;
			case 11:
				ReleaseState11();
				break;
			case 12 :
				ReleaseState12();
				break;
			case 13:
				ReleaseState13();
				break;
			default:
				break;
			}
		} else {
			// While a message is up, each tick drops the next bonus entry instead of a line.
			if (messageBonus) {
				ReleaseBonusDiamonds ();
			}
		}
	}

	void ReleaseBonusDiamonds()
	{
		// Lanes 1 to 5 map to x = -2/3, -1/3, 0, 1/3 and 2/3 of winSize.x, with both diamonds of
		// an entry in the same row.
		if (bonusCounter < currentBonus.Length) {
			switch (currentBonus [bonusCounter].firstPosition) {
			case 1:
				GameObject diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (-2*winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 2:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (-winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 3:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (0, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 4:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 5:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (2*winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			default:
				break;
			}

			switch (currentBonus [bonusCounter].secondPosition) {
			case 1:
				GameObject diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (-2*winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 2:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (-winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 3:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (0, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 4:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			case 5:
				diamond = (GameObject)Instantiate (collectibleDiamondPrefab, new Vector3 (2*winSize.x / 3, winSize.y + 300, 0), Quaternion.Euler (Vector3.zero));
				diamond.GetComponent<CollectibleDiamondScript> ().SetMoveDownSpeed (lineSpeed);
				break;
			default:
				break;
			}

			bonusCounter++;
		}
	}

	/// <summary>
	/// Half the rendered width of the line prefab of that size; any other size, including 0, gives
	/// 0.
	/// </summary>
	float GetExtents(int size)
	{
		switch (size) {
		case 1:
			return line100.GetComponent<Renderer> ().bounds.extents.x;
		case 2:
			return line200.GetComponent<Renderer> ().bounds.extents.x;
		case 3:
			return line300.GetComponent<Renderer> ().bounds.extents.x;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Plain patterns: gate 8 uses State3 and gate 9 uses State4.
	/// </summary>
	void ReleaseState1()
	{
		State1 ();
	}

	void ReleaseState2()
	{
		State2 ();
	}

	void ReleaseState8()
	{
		State3 ();
	}

	void ReleaseState9()
	{
		State4 ();
	}

	void ReleaseState5()
	{
		State5 ();
	}

	/// <summary>
	/// Random.Range(-1, 2) gives -1, 0 or 1, which CreateLine turns into a tilt of -30, 0 or 30
	/// degrees.
	/// </summary>
	void ReleaseState3()
	{
		State1 (Random.Range(-1,2));
	}
	
	void ReleaseState4()
	{
		State2 (Random.Range(-1,2));
	}

	void ReleaseState10()
	{
		State3 (Random.Range(-1,2));
	}

	void ReleaseState11()
	{
		State4 (Random.Range(-1,2));
	}
	
	/// <summary>
	/// Spin patterns place lines flat and start the spin animation in CreateLine.
	/// </summary>
	void ReleaseState6()
	{
		State1 (0, true);
	}
	
	void ReleaseState7()
	{
		State2 (0, true);
	}

	void ReleaseState12()
	{
		State3 (0, true);
	}

	void ReleaseState13()
	{
		State4 (0, true);
	}

	/// <summary>
	/// Mirrored pair of equal lines: against the walls, at the quarter points, or meeting at the
	/// centre with a 0.05 overlap.
	/// </summary>
	void State1(int rotation = 0, bool spin = false)
	{
		// Spin lines use size 1 or 2, flat lines size 2 or 3.
		int leSize = spin ? Random.Range(1,3) : Random.Range (2, 4);
		int pos = Random.Range (1, 4);
		Vector3 leftPos = Vector3.zero, rightPos = Vector3.zero;
		switch (pos) {
		case 1:
			leftPos = new Vector3 (-winSize.x + GetExtents(leSize), winSize.y + 300, 0);
			rightPos = new Vector3 (winSize.x - GetExtents(leSize), winSize.y + 300, 0);
			break;
		case 2:
			leftPos = new Vector3 (-winSize.x / 2, winSize.y + 300, 0);
			rightPos = new Vector3 (winSize.x / 2, winSize.y + 300, 0);
			break;
		case 3:
			leftPos = new Vector3 (-GetExtents(leSize) + 0.05f, winSize.y + 300, 0);
			rightPos = new Vector3 (GetExtents(leSize) - 0.05f , winSize.y + 300, 0);
			break;
		default:
			break;
		}
		// A side whose position was never set keeps y = 0 and is skipped.
		if (leftPos.y != 0) {
			CreateLine (leftPos, leSize, rotation, spin);
		}
		if (rightPos.y != 0) {
			CreateLine (rightPos, leSize, rotation, spin);
		}
	}

	/// <summary>
	/// Left and right sizes always add up to 3, e.g. 1 and 2; a left size of 3 gives a right size
	/// of 0, which CreateLine ignores.
	/// </summary>
	void State2(int rotation = 0, bool spin = false)
	{
		int leSize = spin ? Random.Range(1,3) : Random.Range (1, 4);
		int pos = Random.Range (1, 6);
		Vector3 leftPos = Vector3.zero, rightPos = Vector3.zero;
		switch (pos) {
		case 1:
			leftPos = new Vector3 (-winSize.x + GetExtents(leSize), winSize.y + 300, 0);
			// In the wall and centre cases each line is offset by its own half-width, so unequal
			// lines still touch the wall or overlap at the centre.
			rightPos = new Vector3 (winSize.x - GetExtents(3 - leSize), winSize.y + 300, 0);
			break;
		case 2:
			leftPos = new Vector3 (-(winSize.x * 0.75f), winSize.y + 300, 0);
			rightPos = new Vector3 (winSize.x * 0.75f, winSize.y + 300, 0);
			break;
		case 3:
			leftPos = new Vector3 (-(winSize.x/2), winSize.y + 300, 0);
			rightPos = new Vector3 ((winSize.x/2), winSize.y + 300, 0);
			break;
		case 4:
			leftPos = new Vector3 (-(winSize.x * 0.25f), winSize.y + 300, 0);
			rightPos = new Vector3 (winSize.x * 0.25f, winSize.y + 300, 0);
			break;
		case 5:
			leftPos = new Vector3 (-GetExtents(leSize) + 0.05f, winSize.y + 300, 0);
			rightPos = new Vector3 (GetExtents(3 - leSize) - 0.05f, winSize.y + 300, 0);
			break;
		default:
			break;
		}

		if (leftPos.y != 0) {
			CreateLine (leftPos, leSize, rotation, spin);
		}
		if (rightPos.y != 0) {
			CreateLine (rightPos, (3 - leSize), rotation, spin);
		}
	}

	/// <summary>
	/// Four lines: a mirrored wall pair of size leSize and a centre pair of size 3 - leSize tilted
	/// the opposite way; size 0 on either pair places nothing there.
	/// </summary>
	void State3(int rotation = 0, bool spin = false)
	{
		int leSize = spin ? Random.Range(1,3) : Random.Range (0, 4);
		CreateLine(new Vector3(-winSize.x + GetExtents(leSize), winSize.y + 300, 0), leSize, rotation, spin);
		CreateLine(new Vector3(winSize.x - GetExtents (leSize), winSize.y + 300, 0), leSize, rotation, spin);
		
		CreateLine(new Vector3(GetExtents(3 - leSize) - 0.05f, winSize.y + 300, 0), 3 - leSize, -rotation, spin);
		CreateLine(new Vector3(-GetExtents(3 - leSize) + 0.05f, winSize.y + 300, 0), 3 - leSize, -rotation, spin);
	}

	/// <summary>
	/// Like State2, but the left and right positions are drawn separately, so the gap can fall
	/// anywhere.
	/// </summary>
	void State4(int rotation = 0, bool spin = false)
	{
		int leSize = spin ? Random.Range(1,3) : Random.Range (0, 4);
		int pos = Random.Range (1, 6);
		Vector3 leftPos = Vector3.zero, rightPos = Vector3.zero;
		switch (pos) {
		case 1:
			leftPos = new Vector3 (-winSize.x + GetExtents(leSize), winSize.y + 300, 0);
			break;
		case 2:
			leftPos = new Vector3 (-(winSize.x * 0.75f), winSize.y + 300, 0);
			break;
		case 3:
			leftPos = new Vector3 (-(winSize.x/2), winSize.y + 300, 0);
			break;
		case 4:
			leftPos = new Vector3 (-(winSize.x * 0.25f), winSize.y + 300, 0);
			break;
		case 5:
			leftPos = new Vector3 (-GetExtents(leSize) + 0.05f, winSize.y + 300, 0);
			break;
		default:
			break;
		}
		pos = Random.Range (1, 6);
		switch (pos) {
		case 1:
			rightPos = new Vector3 (winSize.x - GetExtents(3 - leSize), winSize.y + 300, 0);
			break;
		case 2:
			rightPos = new Vector3 (winSize.x * 0.75f, winSize.y + 300, 0);
			break;
		case 3:
			rightPos = new Vector3 ((winSize.x/2), winSize.y + 300, 0);
			break;
		case 4:
			rightPos = new Vector3 (winSize.x * 0.25f, winSize.y + 300, 0);
			break;
		case 5:
			rightPos = new Vector3 (GetExtents(3 - leSize) - 0.05f, winSize.y + 300, 0);
			break;
		default:
			break;
		}
		if (leftPos.y != 0) {
			CreateLine (leftPos, leSize, rotation, spin);
		}
		if (rightPos.y != 0) {
			CreateLine (rightPos, 3 - leSize, rotation, spin);
		}
	}

	/// <summary>
	/// Moving pair: sizes 1 and 2 place two lines moving in opposite half modes, while size 3
	/// places a single full-moving line on a random side; the spin argument is passed through.
	/// </summary>
	void State5(int rotation = 0, bool spin = false)
	{
		int leSize = Random.Range (1, 4);
		int pos = Random.Range (1, 4);
		// The int range excludes 1, so direction is -1 or 0 and the right-hand line gets -2 or -1.
		int direction = Random.Range (-1, 1);
		Vector3 leftPos = Vector3.zero, rightPos = Vector3.zero;
		switch (pos) {
		case 1:
			leftPos = new Vector3 (-winSize.x + GetExtents(leSize), winSize.y + 300, 0);
			rightPos = new Vector3 (winSize.x - GetExtents(leSize), winSize.y + 300, 0);
			break;
		case 2:
			leftPos = new Vector3 (-(winSize.x/2), winSize.y + 300, 0);
			rightPos = new Vector3 ((winSize.x/2), winSize.y + 300, 0);
			break;
		case 3:
			leftPos = new Vector3 (-GetExtents(leSize) + 0.05f, winSize.y + 300, 0);
			rightPos = new Vector3 (GetExtents(leSize) - 0.05f, winSize.y + 300, 0);
			break;
		default:
			break;
		}
		if (leftPos.y != 0 && rightPos.y != 0) {
			if (leSize != 3) {
				CreateLine (leftPos, leSize, rotation, spin, LineScript.MovementType.HalfNegative, direction);
			} else {
				if (Random.Range (0, 2) == 0) {
					CreateLine (leftPos, leSize, rotation, spin, LineScript.MovementType.Full, direction);
				} else {
					CreateLine (rightPos, leSize, rotation, spin, LineScript.MovementType.Full, direction);
				}	
			}
			if (leSize != 3) {
				CreateLine (rightPos, leSize, rotation, spin, LineScript.MovementType.HalfPositive, -1 + direction);
			}
		}
	}

	/// <summary>
	/// Takes a line of the given size from the pool and sets its position, tilt, movement mode and
	/// optional spin; size values other than 1 to 3 place nothing.
	/// </summary>
	void CreateLine(Vector3 position, int size, int rotation = 0, bool spin = false, LineScript.MovementType type = LineScript.MovementType.None, int direction = 0)
	{
		if (position.x < 0) {
			// Negating the tilt on the left side mirrors the pattern, so rotation 1 tilts left and
			// right lines symmetrically.
			rotation = rotation * -1;
		}
		GameObject go = null;
		switch (size) {
		case 1:
			go = (GameObject)SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.Line100);
			go.transform.position = position;
			// The Animator is turned off for tilted lines so it does not override the set
			// rotation, and turned back on for pooled lines reused flat.
			if (rotation != 0) {
				go.GetComponent<Animator> ().enabled = false;
			} else {
				go.GetComponent<Animator> ().enabled = true;
			}
			// Each rotation step is 30 degrees about z.
			go.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, rotation * 30));
			break;
		case 2:
			go = (GameObject)SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.Line200);
			if (rotation != 0) {
				go.GetComponent<Animator> ().enabled = false;
			} else {
				go.GetComponent<Animator> ().enabled = true;
			}
			go.transform.position = position;
			go.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, rotation * 30));
			break;
		case 3:
			go = (GameObject)SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.Line300);
			if (rotation != 0) {
				go.GetComponent<Animator> ().enabled = false;
			} else {
				go.GetComponent<Animator> ().enabled = true;
			}
			go.transform.position = position;
			go.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, rotation * 30));
			break;
		default:
			break;
		}
		if (go != null) {
			go.GetComponent<LineScript> ().SetMovementMode (type, direction);
		}

		if (spin && go != null) {
			// Left lines get the forward spin trigger and right lines the reverse one, so a pair
			// spins symmetrically.
			if (position.x < 0) {
				go.GetComponent<Animator> ().SetTrigger (spinHash);
			} else {
				go.GetComponent<Animator> ().SetTrigger (spinReverseHash);
			}
		}
		
	}
	
}
