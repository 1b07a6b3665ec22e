using UnityEngine;
using UnityEngine.UI;

public class FloaterScript : MonoBehaviour {

	// World units (pixels) a second, and the seconds it takes to fade out.
	public float riseSpeed = 150f;
	public float lifeTime = 1f;

	private Text floaterText;
	private float timer;

	void Awake ()
	{
		floaterText = GetComponentInChildren<Text> ();
	}

	public void SetFloaterScore (int score)
	{
		floaterText.text = "+" + score.ToString ();
		timer = 0f;
		SetAlpha (1f);
	}

	void Update ()
	{
		timer += Time.deltaTime;
		transform.Translate (Vector3.up * riseSpeed * Time.deltaTime, Space.World);
		SetAlpha (1f - timer / lifeTime);
		// Floaters are pooled, so it is switched off rather than destroyed.
		if (timer >= lifeTime) {
			gameObject.SetActive (false);
		}
	}

	void SetAlpha (float alpha)
	{
		floaterText.color = new Color (floaterText.color.r, floaterText.color.g, floaterText.color.b, alpha);
	}
}
