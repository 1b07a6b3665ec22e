using QUADETRA.QUADETRAExtendedPlayerPrefs;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LoadingFollowsTheSdkAndOpensTheMenu()
	{
		Run("wait 10");
		float bar = ((RectTransform)Engine.FindActive("LoadingBar").transform).sizeDelta.x;
		Assert.InRange(bar, 1f, 797f);
		Run("wait 2s");
		Assert.Equal("MainMenuScene", Engine.ActiveScene);
		Assert.True(Logged("interstitial Loading"));
		Assert.Equal(1, ExtendedPlayerPrefs.GetInt("SessionNumber", 0));
	}
}
