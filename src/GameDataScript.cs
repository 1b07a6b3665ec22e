/*
 * Holds the state of the current run for a Unity scene object and keeps a few counters and
 * settings in PlayerPrefs and ExtendedPlayerPrefs. Awake picks the active store variant and clears
 * the run state. Other scripts then copy progress in with UpdateGameData, count runs with
 * CountGame and ask ShowDiamondVideo whether to offer a video after game over. High-score and
 * games-played milestones are logged as Facebook app events, and the last values are stored so
 * that a milestone is not logged twice. Update watches the Escape key and opens an exit
 * confirmation, raising QuitButtonPressedEvent first.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADETRA;
using QUADETRA.QUADETRANative;
using QUADETRA.QUADETRACockpit;
using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

public class GameDataScript : MonoBehaviour {

	private bool isFromGameOver;
	private bool isQuitPopupShowing;
	private bool showQuit;
	private int gameCounter;
	private static Dictionary<string, int> ags;

	public static event System.Action QuitButtonPressedEvent;

	public int continuesUsed { get; set; }
	public bool isFromContinue { get; set; }
	public int lastBallIndex { get; set; }
	public int lastScore { get; set; }
	public int lineCounter { get; set; }
	public bool startGatesFinished { get; set; }
	public bool hideNewRecord { get; set; }
	public int gateCounter { get; set; }
	public int collectibleCounter { get; set; }
	public int collectibleRelease { get; set; }
	public int messageCounter { get; set; }
	public int totalLineCounter { get; set; }
	public LineMovementScript.Gate currentGate { get; set; }
	public int storeActive { get; set; }
	public bool unlockAllWithPrice { get; set; }
	public BallSelectionScript.BallType currentBallType { get; set; }
	public bool hasRevived { get; set; }
	public bool bannerShown { get; set; }
	public RevenantState revenantState { get; set; }

	public enum RevenantState {
		None = 0,
		FirstRevive = 1,
		SecondRevive = 2,
		ThirdRevive = 3,
	}

	void Awake(){
		currentBallType = BallSelectionScript.BallType.Regular;
		// A nonzero store number from the cockpit setting overrides the locally chosen store.
		if (ExtendedPlayerPrefs.GetInt ("igp_store_number_from_cp", 0) != 0) {
			storeActive = ExtendedPlayerPrefs.GetInt ("igp_store_number", 0);
		} else {
			if (!ExtendedPlayerPrefs.GetBool ("StoreSelected", false)) {
				ExtendedPlayerPrefs.SetBool ("StoreSelected", true);
				// The roll is 1 to 100, so shop 1 takes 1–39 (39%), shop 2 takes 40–79 (40%) and
				// shop 3 takes 80–100 (21%). The StoreSelected flag stops any later launch from
				// rolling again.
				int roll = Random.Range (1, 101);
				if (roll < 40) {
					ExtendedPlayerPrefs.SetInt ("MyActiveShop", 1);
				} else if (roll < 80) {
					ExtendedPlayerPrefs.SetInt ("MyActiveShop", 2);
				} else {
					ExtendedPlayerPrefs.SetInt ("MyActiveShop", 3);
				}
				ExtendedPlayerPrefs.Flush();
			}
			storeActive = ExtendedPlayerPrefs.GetInt ("MyActiveShop", 1);
		}
		unlockAllWithPrice = ExtendedPlayerPrefs.GetInt ("igp_unlock_with_price", 0) != 0;
		bannerShown = false;
		ResetGameData ();
	}

	public void CountGame(){
		// A continued run is not a new game: it raises continuesUsed and leaves the games-played
		// counters alone.
		if (!isFromContinue) {
			PostGameCounterEvents ();
			int gamesPlayed = PlayerPrefs.GetInt ("GamesPlayed", 0);
			gamesPlayed++;
			PlayerPrefs.SetInt ("GamesPlayed", gamesPlayed);
			gameCounter++;
		} else {
			continuesUsed++;
		}
	}

	public void SetIsFromGameOver(bool fromGO){
		isFromGameOver = fromGO;
	}

	public bool ShowDiamondVideo(){
		// gameCounter counts new games since the last true result. After two counted games and a
		// game over, this returns true and starts the count again, so the video is offered at most
		// every second game.
		if (gameCounter >= 2 && isFromGameOver) {
			gameCounter = 0;
			return true;
		}
		return false;
	}

	public void ResetGameData(){
		hasRevived = false;
		continuesUsed = 0;
		currentGate = new LineMovementScript.Gate(1, 10); //JUST NEED THESE STARTING VALUES FOR A SECOND
		isFromContinue = false;
		lastBallIndex= PlayerPrefs.GetInt ("LastUsedBallIndex");
		lastScore = 0;
		lineCounter = 0;
		startGatesFinished = false;
		gateCounter = 0;
		// Saves the collectibles still left to release before clearing both fields. For example, a
		// release of 5 and a counter of 2 stores 3.
		PlayerPrefs.SetInt ("CollectibleRelease", collectibleRelease - collectibleCounter);
		collectibleRelease = 0;
		collectibleCounter = 0;
		messageCounter = 0;
		totalLineCounter = 0;
	}

	public void UpdateGameData(LineMovementScript.Gate nCurrentGate, int nLastBallIndex, int nLastScore, int nLineCounter, bool nStartGateFinished, int nGateCounter, int nCollectibleCounter, int nCollectibleRelease, int nMessageCounter, int nTotalLineCounter){
		// The gate comes back 3 lines longer and the total line count 3 lower. For example, length
		// 10 becomes 13 and total 50 becomes 47.
		currentGate = new LineMovementScript.Gate(nCurrentGate.gate, nCurrentGate.lengthInLines + 3);
		lastBallIndex= nLastBallIndex;
		lastScore = nLastScore;
		lineCounter = nLineCounter;
		startGatesFinished = nStartGateFinished;
		gateCounter = nGateCounter;
		collectibleCounter = nCollectibleCounter;
		collectibleRelease = nCollectibleRelease;
		messageCounter = nMessageCounter;
		totalLineCounter = nTotalLineCounter - 3;
	}

	public void PostHighScoreEvent(int score)
	{

		int highscore = ExtendedPlayerPrefs.GetInt ("LastFacebookHighScore", 0);
		
		// Only a score above the stored value logs anything, and each threshold fires only when it
		// is crossed from below. For example, a stored 40 and a score of 110 log 50, 75 and 100,
		// and then 110 is stored.
		if (score > highscore) {
			
			if(highscore<20  && score >= 20){
				FacebookManager.LogAppEvent ("High Score 20");
			}
			if(highscore<50  && score >= 50){
				FacebookManager.LogAppEvent ("High Score 50");
			}
			if(highscore<75  && score >= 75){
				FacebookManager.LogAppEvent ("High Score 75");
			}
			if(highscore<100 && score >= 100){
				FacebookManager.LogAppEvent ("High Score 100");
			}
			if(highscore<125 && score >= 125){
				FacebookManager.LogAppEvent ("High Score 125");
			}
			if(highscore<150 && score >= 150){
				FacebookManager.LogAppEvent ("High Score 150");
			}
			if(highscore<200 && score >= 200){
				FacebookManager.LogAppEvent ("High Score 200");
			}
			if(highscore<250 && score >= 250){
				FacebookManager.LogAppEvent ("High Score 250");
			}
			if(highscore<300 && score >= 300){
				FacebookManager.LogAppEvent ("High Score 300");
			}
			if(highscore<400 && score >= 400){
				FacebookManager.LogAppEvent ("High Score 400");
			}
			if(highscore<600 && score >= 600){
				FacebookManager.LogAppEvent ("High Score 600");
			}
			if(highscore<800 && score >= 800){
				FacebookManager.LogAppEvent ("High Score 800");
			}
			if(highscore<1000 && score >= 1000){
				FacebookManager.LogAppEvent ("High Score 1000");
			}

			ExtendedPlayerPrefs.SetInt ("LastFacebookHighScore", score);
			ExtendedPlayerPrefs.Flush();
		}
	}

	public void PostGameCounterEvents()
	{
		int gameTimes = ExtendedPlayerPrefs.GetInt ("FacebookGameCounter", 0);
		gameTimes++;
		// The counter is saved on every call, but the event is sent only when online. A milestone
		// reached offline is therefore never sent later.
		if (gameTimes == 5 ||
			gameTimes == 10 ||
			gameTimes == 15 ||
			gameTimes == 20 ||
			gameTimes == 50 ||
			gameTimes == 75 ||
			gameTimes == 100 ||
			gameTimes == 150 ||
			gameTimes == 200 ||
			gameTimes == 250 ||
			gameTimes == 300 ||
			gameTimes == 400 ||
			gameTimes == 500 ||
			gameTimes == 1000)
				{
					if(Utils.IsOnline)
					{
					FacebookManager.LogAppEvent ("Games Played: " + gameTimes.ToString ());
					}
				}
		
		ExtendedPlayerPrefs.SetInt ("FacebookGameCounter", gameTimes);
		ExtendedPlayerPrefs.Flush();
	}

	void Update(){
		// Escape only sets a flag, so the quit event and the dialog happen on the next frame's
		// Update.
		if (showQuit) {
			showQuit = false;
			if (QuitButtonPressedEvent != null) {
				QuitButtonPressedEvent ();
			}
			ShowQuitDialog ();
		}
		// isQuitPopupShowing ignores further Escape presses until the dialog is closed with a
		// result other than "0".
		if (Input.GetKeyDown (KeyCode.Escape) && !isQuitPopupShowing) {
			Debug.LogError ("Quit");
			isQuitPopupShowing = true;
			showQuit = true;
		}
	}

	private void ShowQuitDialog(){
		Cockpit.WillLeaveForActions ();
		SingletonGO<DialogManager>.Instance.Dialog ("Exit", "Are you sure you want to exit?", "YES", "NO", new DialogManager.OnDialogClosed (onDialogClose));
	}

	private void onDialogClose(string result){
		Debug.LogError ("QuitCallback");
		switch (result) {
		// "0" is the result this handler treats as confirming exit. Any other result clears the
		// flag so that Escape can open the dialog again.
		case "0":
			Application.Quit ();
			break;
		default:
			isQuitPopupShowing = false;
			break;
		}
	}
}
