using UnityEngine;

public class CollectibleDiamondScript : MonoBehaviour {

	private float moveDownSpeed;
	private int worth = 1;
	private bool isGameOver = false;
	private LineMovementScript releaseManager;

	void OnEnable ()
	{
		// Diamonds are pooled, so a reused one is worth 1 again and falls again.
		worth = 1;
		isGameOver = false;
	}

	public void SetReleaseManager (LineMovementScript manager)
	{
		releaseManager = manager;
	}

	public void SetMoveDownSpeed (float speed)
	{
		moveDownSpeed = speed;
	}

	public void DoubleValue ()
	{
		worth = 2;
	}

	public void GameOver ()
	{
		isGameOver = true;
	}

	void Update ()
	{
		if (isGameOver) {
			return;
		}
		transform.Translate (Vector3.down * moveDownSpeed * Time.deltaTime, Space.World);
		// Below the bottom edge it is switched off, as the lines are.
		if (transform.position.y < -Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f)).y) {
			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (isGameOver || other.GetComponentInParent<BallMovementScript> () == null) {
			return;
		}

		GameObject.FindGameObjectWithTag ("DBar").GetComponent<DBarScript> ().AddDiamonds (worth);

		// Bonus diamonds are not given a release manager, so the scene's one shows their floater.
		if (releaseManager == null) {
			releaseManager = GameObject.FindGameObjectWithTag ("ReleaseManager").GetComponent<LineMovementScript> ();
		}
		releaseManager.CreateScoreFloater (transform.position, transform.rotation, worth);

		gameObject.SetActive (false);
	}
}
