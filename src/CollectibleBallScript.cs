/*
 * Falls at the speed it is given, is destroyed once below the bottom edge, and reports to the
 * release manager when a ball touches it.
 */
using UnityEngine;

public class CollectibleBallScript : MonoBehaviour {

	private float moveDownSpeed;
	private bool isGameOver = false;
	private LineMovementScript releaseManager;

	public void SetReleaseManager (LineMovementScript manager)
	{
		releaseManager = manager;
	}

	public void SetMoveDownSpeed (float speed)
	{
		moveDownSpeed = speed;
	}

	public void GameOver ()
	{
		isGameOver = true;
	}

	void Update ()
	{
		transform.Translate (Vector3.down * moveDownSpeed * Time.deltaTime, Space.World);
		if (transform.position.y < -Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f)).y) {
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		// After GameOver it still falls, but it can no longer be picked up.
		if (isGameOver || other.GetComponentInParent<BallMovementScript> () == null) {
			return;
		}
		releaseManager.BallCollected ();
		Destroy (gameObject);
	}
}
