using System;
using UnityEngine;

/// <summary>
/// The shop's free-diamonds button: plays a rewarded video and tells the shop when it has played.
/// </summary>
public class RewardedVideoScript : MonoBehaviour
{
	public static event Action<bool> RewardedVideoFinishedEvent;

	// The diamond fly-in of the scene, if it has one.
	public DiamondCollectAnimationScript diamondCollectAnimation;

	public void ButtonClicked ()
	{
		QUADETRA.QUADETRACockpit.AdsManager.Instance.ShowRewardedVideo (VideoFinished);
	}

	void VideoFinished (bool finished)
	{
		// Only a video that played to the end earns the reward.
		if (!finished) {
			return;
		}
		if (diamondCollectAnimation != null) {
			diamondCollectAnimation.StartAnimation ();
		}
		if (RewardedVideoFinishedEvent != null) {
			RewardedVideoFinishedEvent (finished);
		}
	}
}
