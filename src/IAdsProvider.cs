/*
 * Ad contract: show or check an interstitial per POPs value, and report whether an ad is showing.
 */
using UnityEngine;

public interface IAdsProvider 
{
	void ShowInterstitial(POPs pop);
	bool HasInterstitial(POPs pop);
	bool AdIsShowing ();
}
