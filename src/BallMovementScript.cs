using UnityEngine;

public class BallMovementScript : MonoBehaviour {

	// Distance of each ball from the centre when it appears, as a fraction of the half-width.
	public float startDistance = 0.5f;

	private GameObject leftBall;
	private GameObject rightBall;

	private LineMovementScript releaseManager;
	private GameDataScript gameData;

	private int ballIndex;
	private BallSelectionScript.BallType ballType = BallSelectionScript.BallType.Regular;

	private Color particleColor1, particleColor2;

	private bool playStarted = false;
	private Vector3 winSize;

	void Awake ()
	{
		releaseManager = GameObject.FindGameObjectWithTag ("ReleaseManager").GetComponent<LineMovementScript> ();
		gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameDataScript> ();

		leftBall = transform.GetChild (0).gameObject;
		rightBall = transform.GetChild (1).gameObject;

		winSize = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f));
		SetDistance (winSize.x * startDistance);
	}

	void Update ()
	{
		if (!AreBallsAlive ()) {
			return;
		}
		if (Input.GetMouseButton (0)) {
			// Play starts with the first touch after the balls appear.
			if (!playStarted) {
				playStarted = true;
				releaseManager.StartLineRelease (true);
			}
			SetDistance (Camera.main.ScreenToWorldPoint (Input.mousePosition).x);
		}
	}

	// The balls sit mirrored about x = 0 at the height of this object; a ball never crosses the
	// centre nor leaves the screen.
	void SetDistance (float distance)
	{
		float radius = leftBall.GetComponent<Collider2D> ().bounds.extents.x;
		distance = Mathf.Clamp (Mathf.Abs (distance), radius, winSize.x - radius);
		leftBall.transform.localPosition = new Vector3 (-distance, 0f, 0f);
		rightBall.transform.localPosition = new Vector3 (distance, 0f, 0f);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.tag != "Line" || !AreBallsAlive ()) {
			return;
		}

		bool popped = false;
		if (Touches (leftBall, other)) {
			leftBall.SetActive (false);
			popped = true;
		}
		if (Touches (rightBall, other)) {
			rightBall.SetActive (false);
			popped = true;
		}

		if (!popped) {
			return;
		}
		if (AreBallsAlive ()) {
			// One ball is left: a ball collectible comes later to bring the other back.
			releaseManager.ActivateCollectaball (ballIndex);
		} else {
			AllBallsPopped ();
		}
	}

	bool Touches (GameObject ball, Collider2D other)
	{
		return ball.activeSelf && ball.GetComponent<Collider2D> ().IsTouching (other);
	}

	void AllBallsPopped ()
	{
		if (ballType == BallSelectionScript.BallType.Revenant) {
			// The Revenant ball comes back once by itself, then once more with a continue, and the
			// third time the run ends.
			if (gameData.revenantState != GameDataScript.RevenantState.ThirdRevive) {
				gameData.revenantState++;
			}
			releaseManager.GameOver (true, gameData.revenantState);
			if (gameData.revenantState == GameDataScript.RevenantState.SecondRevive) {
				releaseManager.ActivateContinue (true);
			}
		} else {
			releaseManager.GameOver ();
			releaseManager.ActivateContinue ();
		}
	}

	public void BallCollected ()
	{
		leftBall.SetActive (true);
		rightBall.SetActive (true);
	}

	public bool AreBallsAlive ()
	{
		return leftBall.activeSelf || rightBall.activeSelf;
	}

	public void PopBalls ()
	{
		leftBall.SetActive (false);
		rightBall.SetActive (false);
	}

	public void SetBallIndex (int index, bool doubler, BallSelectionScript.BallType type)
	{
		ballIndex = index;
		ballType = type;

		if (doubler) {
			releaseManager.DoubleValue ();
		}

		if (type == BallSelectionScript.BallType.SpecialMusic) {
			GameObject.FindGameObjectWithTag ("BGBase").GetComponent<BackgroungScript> ().LerpToInfinity ();
		} else {
			GameObject.FindGameObjectWithTag ("BGBase").GetComponent<BackgroungScript> ().LerpToNormal ();
		}
	}

	public void SetParticleColors (Color color1, Color color2)
	{
		// The colours of the burst a ball leaves when it pops.
		particleColor1 = color1;
		particleColor2 = color2;
	}

	public void SetGoSprite (Sprite sprite)
	{
		leftBall.GetComponent<SpriteRenderer> ().sprite = sprite;
		rightBall.GetComponent<SpriteRenderer> ().sprite = sprite;
	}
}
