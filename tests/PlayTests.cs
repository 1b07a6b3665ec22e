using System;
using System.Linq;
using UnityEngine;
using Xunit;
using P = QUADETRA.QUADETRAExtendedPlayerPrefs.ExtendedPlayerPrefs;

public abstract class PlayTest : GameTest
{
	protected static void Carousel(int ball = 0) { PlayerPrefs.SetInt("LastUsedBallIndex", ball); Run("wait 2s", "click PlayButton", "wait 1s"); }
	protected static void Pick(int ball = 0) { Carousel(ball); Run("tap 540 960"); }

	protected static string Shown(string name)
	{
		string line = Run("show").Split('\n').FirstOrDefault(l => l.StartsWith("  " + name + ": "));
		return line == null ? null : line.Substring(name.Length + 4);
	}

	protected static int Saved(string key) { return P.GetInt(key, 0); }
	protected static void Save(string key, int value) { P.SetInt(key, value); P.Flush(); }
	protected static int Loads(string scene) { return Debug.Lines.Count(l => l.Contains("Scene loaded: " + scene)); }
	protected static int Alive() { GameObject b = GameObject.FindGameObjectWithTag("MyBall"); return b == null ? 0 : b.GetComponentsInChildren<Collider2D>().Length; }
	protected static void Crash() { Drive((l, r) => l || r, Over); }
	protected static void SteerUntil(Func<bool> done, int frames = 3000) { Drive((l, r) => false, done, frames); }
	protected static void RunTo(int score) { Pick(); Steer(3000, score); Crash(); }
}

public class PlayTests : PlayTest
{
	// Job 10: the Infinity ball starts a run with its own music and background.
	[Fact]
	public void InfinityBallBringsItsMusicAndBackground()
	{
		Save("SpecialMusic", 1);
		Pick(-3);
		Run("wait 1.2s");
		MusicScript music = Find<MusicScript>("MusicObject");
		Assert.True(music.infinityMusic.isPlaying && music.infinityMusic.volume == 0.3f && !music.regularMusic.isPlaying);
		BackgroungScript bg = Find<BackgroungScript>("BGBase");
		Assert.Equal((1f, 0f), (bg.infinityBG.color.a, bg.normalBG.color.a));
	}

	// Job 10: the random ball plays an open ball and stays the carousel's choice; the background is dark behind the carousel only.
	[Fact]
	public void RandomBallStartsARun()
	{
		Carousel(-6);
		SpriteRenderer tint = Find<SpriteRenderer>("BGBase");
		Assert.Equal(("RANDOM", 0f), (Shown("BallNameBigLabel"), tint.color.r));
		Run("tap 540 960", "wait 1s");
		Assert.Equal((2, -6, 6, 1f), (Alive(), PlayerPrefs.GetInt("LastUsedBallIndex"), PlayerPrefs.GetInt("LastUsedBallIndexForContinue"), tint.color.r));
		Assert.True(Find<MusicScript>("MusicObject").regularMusic.isPlaying);
	}

	// Job 11: each line passed scores a point; beating the best score shows the new-record banner once.
	[Fact]
	public void PassedLinesScoreAndANewRecordShowsOnce()
	{
		Save("HighScore", 3);
		Pick();
		Animator record = Find<Animator>("NewRecordSprite");
		Steer(3000, 3);
		Assert.Equal((3, 0), (Score(), record.GetTriggerCount("FadeIn")));
		Steer(3000, 8);
		Assert.Equal(("8", 1), (Shown("ScoreLabel"), record.GetTriggerCount("FadeIn")));
	}

	// Job 11: the opening gates bring moving bars, then spinning ones, and at 20 lines a message.
	[Fact]
	public void GatesMoveAndSpinBarsAndMessagesShow()
	{
		Pick();
		Steer(3000, 6);
		Transform[] lines = GameObject.FindGameObjectsWithTag("Line").Select(l => l.transform).ToArray();
		float[] x = lines.Select(l => l.position.x).ToArray();
		Steer(5);
		Assert.Contains(lines, l => Math.Abs(l.position.x - x[Array.IndexOf(lines, l)]) > 5);
		Steer(3000, 11);
		Transform spin = GameObject.FindGameObjectsWithTag("Line").First(l => l.transform.position.x < 0 && l.GetComponent<Animator>().GetTriggerCount("LineRotate") > 0).transform;
		float angle = spin.rotation.eulerAngles.z;
		Steer(5);
		Assert.NotEqual(angle, spin.rotation.eulerAngles.z);
		SpriteRenderer message = Find<SpriteRenderer>("ProgeressMessage");
		SteerUntil(() => message.color.a >= 1, 1500);
		Assert.Equal(("Message20", 1f), (message.sprite.name, message.color.a));
	}

	// Job 12: with the doubler a picked diamond is worth 2, shown by a floater.
	[Fact]
	public void DoublerDiamondsCountTwice()
	{
		Save("CoinDoubler", 1);
		Pick();
		SteerUntil(() => Saved("SkrillexRules") > 0);
		Assert.Equal((2, "2"), (Saved("SkrillexRules"), Shown("DiamondLabel")));
		Assert.Contains("ScoreFloater(Clone): +2", Run("show"));
	}

	// Rule: a diamond that both balls touch at once counts once.
	[Fact]
	public void DiamondTouchedByBothBallsCountsOnce()
	{
		Pick();
		GameObject diamond = SBDXPools.Instance.GetObject(SBDXPoolIdentifiers.Diamond);
		diamond.transform.position = new Vector3(0, 150, 0);
		diamond.GetComponent<CollectibleDiamondScript>().SetMoveDownSpeed(300);
		Engine.PointerDown(540, 500);
		for (int f = 0; f < 60 && diamond.activeSelf; f++) Engine.Step();
		Assert.Equal((1, 2), (Saved("SkrillexRules"), Alive()));
	}

	// Job 12: after one ball pops, a ball collectible comes and picking it restores the popped ball.
	[Fact]
	public void BallCollectibleRestoresThePoppedBall()
	{
		Pick();
		Drive((l, r) => l ^ r, () => Alive() == 1);
		Func<GameObject> ball = () => GameObject.FindGameObjectWithTag("CollectibleBall");
		SteerUntil(() => ball() != null && ball().transform.position.y < 300);
		Assert.Equal(1, Alive());
		Engine.PointerDown(590, 500);
		for (int f = 0; f < 60 && Alive() == 1; f++) Engine.Step();
		Assert.Equal(2, Alive());
	}

	static int Price() { return int.Parse(Shown("ContinuePrice")); }

	// Job 13: at 25 points the strip offers a continue priced from the score; paying goes on with the score, once a game.
	[Fact]
	public void ContinuePaidWithDiamondsGoesOn()
	{
		Save("SkrillexRules", 1000);
		RunTo(25);
		int score = Score();
		Run("wait 1s");
		int price = Price(), diamonds = Saved("SkrillexRules");
		Assert.InRange(price, score * 1.45f - 5, score * 1.55f);
		Run("click ContinueButton", "wait 1s");
		Assert.Equal((diamonds - price, 2, score, 2), (Saved("SkrillexRules"), Loads("GamePlayScene"), Score(), Alive()));
		Steer(3000, score + 1);
		Crash();
		Run("wait 1s");
		Assert.Null(Shown("ContinuePrice"));
		Run("wait 1s");
		Assert.Equal("GameOverScene", Engine.ActiveScene);
	}

	// Job 13: too few diamonds pause the game on a buy-diamonds dialog; a paid pack pays the continue.
	[Fact]
	public void TooFewDiamondsOfferAPack()
	{
		RunTo(25);
		Run("wait 1s");
		int price = Price(), diamonds = Saved("SkrillexRules");
		Run("click ContinueButton");
		Assert.Contains("dialog: Not Enough Diamonds!", Run("show"));
		Assert.Equal(0f, Time.timeScale);
		QUADETRA.POAIAP.IAP.TestPurchaseResult = true;
		Run("answer 1", "wait 1s");
		Assert.True(Logged("IAP: purchase Diamonds1000"));
		Assert.Equal((diamonds + 1000 - price, 2), (Saved("SkrillexRules"), Loads("GamePlayScene")));
	}

	// Job 13: a tap beside the strip skips the continue and ends the run.
	[Fact]
	public void SkipEndsTheRun()
	{
		RunTo(25);
		Run("wait 1s", "click SkipAreaTop", "wait 1.5s");
		Assert.Equal("GameOverScene", Engine.ActiveScene);
	}

	// Rule: offline, the pack offered for a continue buys nothing, and closing the no-connectivity dialog ends the run.
	[Fact]
	public void OfflinePackEndsTheRun()
	{
		RunTo(25);
		Run("wait 1s", "offline", "click ContinueButton", "answer 1", "answer 0", "wait 1.5s");
		Assert.Equal("GameOverScene", Engine.ActiveScene);
		Assert.False(Logged("IAP: purchase"));
	}

	// Job 13: the Revenant ball comes back by itself after its first fall; the second ends this short run.
	[Fact]
	public void RevenantRevives()
	{
		Save("Revenant", 1);
		Pick(-4);
		Crash();
		Run("wait 1s");
		Assert.Equal((2, 2), (Loads("GamePlayScene"), Alive()));
		Crash();
		Run("wait 3s");
		Assert.Equal("GameOverScene", Engine.ActiveScene);
	}

	// Job 14: game over shows score and new best, banner, promotion, rate-us, a backup, and a continue paid with the score.
	[Fact]
	public void GameOverShowsTheRecordAndSellsAContinue()
	{
		Save("HighScore", 5);
		RunTo(10);
		Run("wait 2.5s");
		string score = Score().ToString();
		Assert.Equal(("GameOverScene", score, score), (Engine.ActiveScene, Shown("BestScoreLabel"), Shown("GOContinuePrice")));
		Assert.Equal(1, Find<Animator>("BGColor").GetTriggerCount("HighScore"));
		Assert.True(Logged("Ads: banner shown") && Logged("Promotion: shown") && Logged("RateUs: activated") && Logged("Ads: interstitial G"));
		Assert.Contains("HighScore INT " + score, System.IO.File.ReadAllText(Application.persistentDataPath + "/SBDXPrefsBackup.txt"));
		Save("SkrillexRules", 100);
		Run("click GOContinueButton", "wait 1s");
		Assert.Equal((100 - Score(), "GamePlayScene", score), (Saved("SkrillexRules"), Engine.ActiveScene, Shown("ScoreLabel")));
	}

	// Job 14: replay starts a new run at the carousel, home goes to the menu.
	[Theory]
	[InlineData("ReplayButton", "GamePlayScene", "BallNameBigLabel")]
	[InlineData("HomeButton", "MainMenuScene", "BestScoreLabel")]
	public void GameOverButtonsLeave(string button, string scene, string label)
	{
		RunTo(0);
		Run("wait 2.5s", "click " + button, "wait 1s");
		Assert.Equal(scene, Engine.ActiveScene);
		Assert.NotNull(Shown(label));
	}

	// Rule: the continue price is the score times 1.45 to 1.55, rounded up to fives less 5, and at most 200.
	[Theory]
	[InlineData(25, "35")]
	[InlineData(28, "40")]
	[InlineData(140, "200")]
	[InlineData(5000, "200")]
	public void ContinuePriceRoundsAndCaps(int score, string price)
	{
		Carousel();
		Find<LineMovementScript>("ReleaseManager").continueStripScript.ShowContinue(score);
		Assert.Equal(price, Shown("ContinuePrice"));
	}

	// Job 21: the new-version popup fades in and bounces its message, and fades out when closed.
	[Fact]
	public void NewVersionPopupOpensAndCloses()
	{
		Run("wait 2s", "click NewVersionButton", "wait 1.5s");
		NewVersionPopup popup = Engine.FindActive("NewVersionPopup").GetComponent<NewVersionPopup>();
		Assert.Equal((0.5f, 2f), (popup.background.color.a, popup.popupMessageTransform.localScale.x));
		Run("click NewVersionCloseButton", "wait 0.5s");
		Assert.Null(Engine.FindActive("NewVersionPopup"));
	}

	// Job 21: the menu's sparkle shrinks away and grows back; a watched video's 25 diamonds fly to the diamond bar.
	[Fact]
	public void SparkleAndDiamondFlyIn()
	{
		Run("wait 2s");
		Transform sparkle = Engine.FindActive("Sparkle").transform;
		float[] scales = Enumerable.Range(0, 660).Select(f => { Engine.Step(); return sparkle.localScale.x; }).ToArray();
		Assert.Contains(scales.SkipWhile(s => s > 0.01f), s => s > 0.99f);
		Run("click ShopButton", "click FreeDiamondsButton");
		int flown = 0, flying = 0;
		for (int f = 0; f < 120; f++, Engine.Step()) {
			Transform[] now = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<DiamondCollectScript>() != null).Select(g => g.transform).ToArray();
			flown += now.Count(t => t.position.y == -600);
			flying = now.Length;
		}
		Assert.Equal((25, 0), (flown, flying));
	}
}
