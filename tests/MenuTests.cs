using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUADETRA.POAIAP;
using QUADETRA.QUADETRACockpit;
using QUADETRA.QUADETRAExtendedPlayerPrefs;
using QUADETRA.QUADETRAProductUtils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static bool Shown(string name) { return Engine.FindActive(name) != null; }

	static Animator Menu() { return Engine.FindActive("MainMenu").GetComponent<Animator>(); }

	static int Count(string text) { return Debug.Lines.Count(line => line.Contains(text)); }

	static void ToGameOver() { Run("click PlayButton", "wait 2s", "click TesterButton", "wait 10"); }

	static void PlayRun(int target)
	{
		Run("wait 1s", "tap 540 960", "wait 1s");
		Steer(3000, target);
		Run("wait 20s");
	}

	// Job 2: saved best score and balance, the ads layout, the first featured game not installed, packs restored on start.
	[Fact]
	public void MenuShowsProgressLayoutFeatureAndRestoredPacks()
	{
		ExtendedPlayerPrefs.SetInt("HighScore", 42);
		ExtendedPlayerPrefs.SetInt("SkrillexRules", 120);
		ExtendedPlayerPrefs.Flush();
		Launch();
		ProductUtils.InstalledApps.Add("com.example.featured1");
		IAP.TestRestoredProducts = new List<string> { "sbdx_diamonds1000" };
		string screen = Run("wait 2s", "show");
		Assert.Contains("BestScoreLabel: 42", screen);
		Assert.Contains("DiamondLabel: 1120", screen);
		Assert.Equal(1, Menu().GetTriggerCount("Ads"));
		Assert.Equal("GameFeature2", Engine.FindActive("FeaturedGameButton").GetComponent<Image>().sprite.name);
	}

	// Job 3: settings open and close from menu and game over; sound off kept across launches; remove-ads layout.
	[Fact]
	public void SettingsKeepSoundAndLayout()
	{
		ExtendedPlayerPrefs.SetBool("AdsFree", true);
		ExtendedPlayerPrefs.Flush();
		Launch();
		Run("wait 2s", "click SettingsButton");
		Assert.True(Shown("Settings") && !Shown("ShopButton") && !Shown("RemoveAdsButton"));
		Assert.Equal(-200f, ((RectTransform)Engine.FindActive("RestoreButton").transform).anchoredPosition.x);
		Run("click SoundOffButton", "click SettingsCloseButton");
		Assert.True(!Shown("Settings") && Shown("ShopButton"));
		Launch();
		Run("wait 2s");
		ToGameOver();
		Run("click GOSettingsButton");
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Shown("SoundOnButton") && !Shown("SoundOffButton"));
		Run("click SettingsCloseButton");
		Assert.False(Shown("Settings"));
	}

	// Job 4: the remove-ads ball (tried twice) and the game-over dialog button unpaid, the settings button paid.
	[Fact]
	public void RemoveAdsUnpaidThenPaid()
	{
		Run("wait 2s", "click PlayButton", "wait 2s", "drag 300 960 780 960", "wait 1s", "tap 540 960", "wait 10");
		Assert.True(Logged("purchase RemoveAds") && !Shown("PleaseWait"));
		Run("tap 540 960", "wait 10");
		Assert.Equal(2, Count("purchase RemoveAds"));
		Run("click TesterButton", "wait 10", "click RemoveAdsDialogButton", "wait 10");
		Assert.Equal(3, Count("purchase RemoveAds"));
		Assert.True(!Cockpit.AdsFree && Shown("RemoveAdsDialogButton") && !Shown("PleaseWait"));
		Run("click HomeButton", "wait 1s", "click SettingsButton");
		IAP.TestPurchaseResult = true;
		Run("click RemoveAdsButton", "wait 1s");
		Assert.True(Cockpit.AdsFree && !Shown("PleaseWait") && !Shown("RemoveAdsButton"));
		Assert.Equal(1, Menu().GetTriggerCount("AdsRemoved"));
	}

	// Job 5: restore on menu start, by the menu's and the game over's restore button: entitlements set, a pack credited and consumed once.
	[Fact]
	public void RestoreSetsEntitlementsAndConsumesPacks()
	{
		IAP.TestRestoredProducts = new List<string> { "sbdx_revenant", "sbdxremoveads", "sbdx_diamonds1000" };
		Run("wait 2s");
		Assert.True(Cockpit.AdsFree && ExtendedPlayerPrefs.GetInt("Revenant", 0) == 1);
		Assert.Equal(1, Menu().GetTriggerCount("NoAds"));
		Run("click SettingsButton", "click RestoreButton", "click SettingsCloseButton");
		ToGameOver();
		Run("click GOSettingsButton", "click RestoreButton");
		Assert.Equal(1000, ExtendedPlayerPrefs.GetInt("SkrillexRules", 0));
		Assert.Equal(1, Count("GoogleIAB: consumed sbdx_diamonds1000"));
	}

	// Job 6: the shop opens from the diamond bar; an unpaid pack credits nothing; a rewarded video gives 50.
	[Fact]
	public void ShopPackUnpaidAndRewardedVideo()
	{
		Run("wait 2s", "click ShopButton");
		Assert.True(Shown("Shop"));
		Run("click Buy1000Button", "wait");
		Assert.True(Logged("purchase Diamonds1000") && !Shown("PleaseWait"));
		Assert.Contains("DiamondLabel: 0", Run("show"));
		Assert.Contains("DiamondLabel: 50", Run("click FreeDiamondsButton", "show"));
		Run("click ShopCloseButton");
		Assert.True(!Shown("Shop") && Shown("ShopButton"));
	}

	// Job 15: back opens the quit dialog; no dismisses it and back works again; yes quits.
	[Fact]
	public void BackKeyAsksBeforeQuitting()
	{
		Run("wait 2s", "back", "wait");
		Assert.Contains("dialog: Exit", Run("show"));
		Run("answer 1");
		Assert.False(Application.QuitCalled);
		Run("back", "wait", "answer 0");
		Assert.Equal(2, Count("Dialog: Exit"));
		Assert.True(Application.QuitCalled);
	}

	// Job 16: featured game and more-games open their store pages; offline the featured game opens nothing.
	[Fact]
	public void MoreGamesOpenStorePages()
	{
		Run("wait 2s", "click FeaturedGameButton", "click MoreGamesButton");
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.featured1",
			"https://play.google.com/store/apps/dev?id=0000000000000000000" }, Application.OpenedURLs);
		Run("offline", "click FeaturedGameButton", "click MoreGamesButton");
		Assert.Equal(3, Application.OpenedURLs.Count);
	}

	// Job 17: the game over's share button sends the invite text and link.
	[Fact]
	public void InviteSharesTextAndLink()
	{
		Run("wait 2s");
		ToGameOver();
		Run("click ShareButton");
		AndroidJavaObject intent = AndroidJavaObject.StartedActivities.Single();
		Assert.Equal("android.intent.action.SEND", intent.Action);
		Assert.Equal("Come and play with me!\nhttp://invite.example/app", intent.Extras["android.intent.extra.TEXT"]);
	}

	// Job 18: the fifth game and a first score of 20 are logged once each.
	[Fact]
	public void GamesPlayedAndHighScoreMilestones()
	{
		ExtendedPlayerPrefs.SetInt("FacebookGameCounter", 4);
		Run("wait 2s", "click PlayButton");
		PlayRun(20);
		Assert.Equal("GameOverScene", Engine.ActiveScene);
		Assert.Equal(1, Count("Facebook: Games Played: 5"));
		Assert.Equal(1, Count("Facebook: High Score 20"));
	}

	// Rule: a high-score milestone is logged only the first time it is crossed; a games-played milestone reached offline is counted, not logged.
	[Fact]
	public void AnalyticsMilestonesCrossedOnce()
	{
		ExtendedPlayerPrefs.SetInt("FacebookGameCounter", 9);
		Run("wait 2s", "offline", "click PlayButton");
		PlayRun(20);
		Run("online", "click ReplayButton");
		PlayRun(20);
		Assert.InRange(Score(), 20, 9999);
		Assert.Equal(1, Count("Facebook: High Score 20"));
		Assert.Equal(11, ExtendedPlayerPrefs.GetInt("FacebookGameCounter", 0));
		Assert.False(Logged("Games Played"));
	}

	// Job 19: a backup comes back on a fresh install, not on an install with progress.
	[Fact]
	public void BackupRestoredOnFreshInstallOnly()
	{
		Run("wait 2s", "click ShopButton", "click FreeDiamondsButton", "click ShopCloseButton");
		ToGameOver();
		File.Delete(Path.Combine(saves, "ExtendedPlayerPrefs.txt"));
		File.Delete(Path.Combine(saves, "PlayerPrefs.json"));
		Launch();
		Assert.Contains("DiamondLabel: 50", Run("wait 2s", "show"));
		Run("click ShopButton", "click FreeDiamondsButton");
		Launch();
		Assert.Contains("DiamondLabel: 100", Run("wait 2s", "show"));
	}

	// Job 20: letter spacing spreads the ball name's glyphs; the skip areas' empty graphic has no vertices.
	[Fact]
	public void LetterSpacingAndEmptyGraphic()
	{
		Run("wait 2s", "click PlayButton", "wait 2s");
		Text name = Find<Text>("BallNameBigLabel");
		float[] spaced = name.Mesh.Select(v => v.position.x).ToArray();
		name.GetComponent<LetterSpacing>().spacing = 0;
		float[] plain = name.Mesh.Select(v => v.position.x).ToArray();
		float step = 10 * name.fontSize / 100f;
		Assert.Equal(6 * name.text.Length, spaced.Length);
		for (int i = 0; i < spaced.Length; i++) Assert.Equal(step * (i / 6), spaced[i] - plain[i], 3);
		Assert.Empty(Engine.SceneObjects().First(go => go.name == "SkipAreaTop").GetComponent<EmptyGraphic>().Mesh);
	}

	// Job 22: the tester button goes straight to the game-over scene.
	[Fact]
	public void TesterGoesToGameOver()
	{
		Run("wait 2s", "click PlayButton", "wait 2s", "click TesterButton");
		Assert.Equal("GameOverScene", Engine.ActiveScene);
		Assert.Contains("ReplayButton", Run("wait 10", "show"));
	}

	// Rule: the shop variant is rolled once and kept; a remote store number takes its place.
	[Fact]
	public void StoreVariantRolledOnceOrRemote()
	{
		int rolled = ExtendedPlayerPrefs.GetInt("MyActiveShop", 0);
		Assert.InRange(rolled, 1, 3);
		Assert.Equal(rolled, Find<GameDataScript>("GameData").storeActive);
		ExtendedPlayerPrefs.SetInt("MyActiveShop", 4);
		ExtendedPlayerPrefs.Flush();
		Launch();
		Assert.Equal(4, Find<GameDataScript>("GameData").storeActive);
		ExtendedPlayerPrefs.SetInt("igp_store_number_from_cp", 1);
		ExtendedPlayerPrefs.SetInt("igp_store_number", 2);
		ExtendedPlayerPrefs.Flush();
		Launch();
		Assert.Equal(2, Find<GameDataScript>("GameData").storeActive);
		Assert.Equal(4, ExtendedPlayerPrefs.GetInt("MyActiveShop", 0));
	}

	// Rule: offline, packs, remove ads (button, ball, dialog) and restore show the no-connectivity dialog and buy nothing;
	// the ball can be tried again once the dialog is closed.
	[Fact]
	public void PurchasesOfflineBuyNothing()
	{
		Run("wait 2s", "offline");
		IAP.TestPurchaseResult = true;
		IAP.TestRestoredProducts = new List<string> { "sbdx_diamonds1000" };
		Run("click ShopButton", "click Buy1000Button", "answer 0", "click ShopCloseButton");
		Run("click SettingsButton", "click RemoveAdsButton", "answer 0", "click RestoreButton", "answer 0", "click SettingsCloseButton");
		Assert.False(Shown("PleaseWait"));
		Run("click PlayButton", "wait 2s", "drag 300 960 780 960", "wait 1s", "tap 540 960", "answer 0");
		Assert.False(Shown("PleaseWait"));
		Run("tap 540 960", "answer 0", "online", "click TesterButton", "wait 10", "offline", "click RemoveAdsDialogButton", "answer 0");
		Assert.Equal(6, Count("Dialog: No Internet Connection"));
		Assert.False(Logged("IAP: purchase") || Logged("IAP: restore: sbdx"));
		Assert.True(!Cockpit.AdsFree && ExtendedPlayerPrefs.GetInt("SkrillexRules", 0) == 0);
	}
}
