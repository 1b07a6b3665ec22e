using UnityEngine;

public class LineScript : MonoBehaviour {

	public enum MovementType
	{
		None,
		HalfNegative,
		HalfPositive,
		Full
	}

	// Sideways speed as a fraction of the screen half-width per second, as the fall speed is a
	// fraction of the half-height.
	public float moveSpeed = 0.5f;

	private bool scored = false;

	private MovementType movementType = MovementType.None;
	private float moveDirection = 1f;
	private float minX, maxX, speed;

	private LineMovementScript releaseManager;

	void OnEnable ()
	{
		// Lines are pooled, so a line that comes back must be scored again.
		scored = false;
	}

	public bool getScored ()
	{
		return scored;
	}

	public void setScored ()
	{
		scored = true;
	}

	public void SetMovementMode (MovementType type, int direction)
	{
		movementType = type;
		if (type == MovementType.None) {
			return;
		}

		releaseManager = GameObject.FindGameObjectWithTag ("ReleaseManager").GetComponent<LineMovementScript> ();

		// An even direction heads right first and an odd one left; -1 % 2 is -1, so -1 is odd.
		moveDirection = (direction % 2 == 0) ? 1f : -1f;

		float halfWidth = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f)).x;
		float extents = GetComponent<Renderer> ().bounds.extents.x;
		speed = moveSpeed * halfWidth;

		// The whole bar stays inside its range: the left half, the right half or the whole width.
		switch (type) {
		case MovementType.HalfNegative:
			minX = -halfWidth + extents;
			maxX = -extents;
			break;
		case MovementType.HalfPositive:
			minX = extents;
			maxX = halfWidth - extents;
			break;
		case MovementType.Full:
			minX = -halfWidth + extents;
			maxX = halfWidth - extents;
			break;
		}
	}

	void Update ()
	{
		// At game over the release manager moves the lines itself (slow down or slide off), so
		// the sideways movement stops.
		if (movementType == MovementType.None || releaseManager.isGameOver) {
			return;
		}

		Vector3 position = transform.position;
		position.x += moveDirection * speed * Time.deltaTime;
		if (position.x >= maxX) {
			position.x = maxX;
			moveDirection = -1f;
		} else if (position.x <= minX) {
			position.x = minX;
			moveDirection = 1f;
		}
		transform.position = position;
	}
}
