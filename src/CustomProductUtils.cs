/*
 * Launches an Android ACTION_SEND intent carrying the invite text and a fixed link as plain text,
 * started from Unity's current activity. It relies on Android Java classes, so it only works on
 * that platform.
 */
using UnityEngine;

public class CustomProductUtils {

	public static void ShowInviteView(string inviteText) {
		string text = "http://invite.example/app";

		// Launch Android native sharing
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// setAction and putExtra return the Intent, hence the typed Call.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), (inviteText + "\n" + text));
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
