/*
 * Checks startup through the base class's Run and Launch helpers: loading reaches the main menu,
 * and old saves move into ExtendedPlayerPrefs only once.
 */
using System.IO;
using QUADETRA.QUADETRACockpit;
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

	// Rule: the old saves are carried over on the first launch of this version and never again.
	[Fact]
	public void OldSavesMigrateOnce()
	{
		const string password = "SECURE_PREFS_PASSWORD";
		// Removing the new save file makes the next Launch behave like this version's first
		// launch, so migration runs.
		File.Delete(Path.Combine(saves, "ExtendedPlayerPrefs.txt"));
		SecurePlayerPrefs.SetInt("HighScore", 42, password);
		SecurePlayerPrefs.SetInt("AdsFree", 1, password);
		// Stored under the old key spelling and read back below as CoinDoubler.
		SecurePlayerPrefs.SetInt("CoinnDoubler", 1, password);
		PlayerPrefs.SetInt("SkrillexRules", 300);
		Launch();
		Assert.Equal(42, ExtendedPlayerPrefs.GetInt("HighScore", 0));
		Assert.Equal(300, ExtendedPlayerPrefs.GetInt("SkrillexRules", 0));
		Assert.Equal(1, ExtendedPlayerPrefs.GetInt("CoinDoubler", 0));
		Assert.Equal(1, ExtendedPlayerPrefs.GetInt("BringMeTheBarizon", 0));
		Assert.True(Cockpit.AdsFree);
		ExtendedPlayerPrefs.SetInt("HighScore", 50);
		ExtendedPlayerPrefs.SetInt("SkrillexRules", 10);
		// Flushed so the second Launch finds the migrated values already saved.
		ExtendedPlayerPrefs.Flush();
		// The old stores change after migration, and the asserts below pass only if they are not
		// copied again.
		SecurePlayerPrefs.SetInt("HighScore", 7, password);
		PlayerPrefs.SetInt("SkrillexRules", 1);
		Launch();
		Assert.Equal(50, ExtendedPlayerPrefs.GetInt("HighScore", 0));
		Assert.Equal(10, ExtendedPlayerPrefs.GetInt("SkrillexRules", 0));
	}
}
