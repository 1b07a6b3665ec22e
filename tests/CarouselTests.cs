using Xunit;

public class CarouselTests : PlayTest
{
	static string Name() { return Shown("BallNameBigLabel"); }

	// Job 7: a slow drag snaps to the nearest slot, a flick moves a slot; names, prices and descriptions follow.
	[Fact]
	public void DragAndFlickSnapToSlots()
	{
		Carousel();
		Assert.Equal(("CLASSIC", "SWIPE TO SELECT"), (Name(), Shown("SwipeBallLabel")));
		Run("drag 540 960 800 960 20", "wait 20");
		Assert.Equal(("NO ADS", "$1.99", "NO MORE ADS"), (Name(), Shown("SpecialPriceLabel"), Shown("2ndNameLabel")));
		Run("drag 540 960 640 960 4", "wait 20");
		Assert.Equal("DOUBLER", Name());
		Run("drag 540 960 1000 960 4", "wait 1s");
		Assert.Equal(("I'M RICH", "+ 10000"), (Name(), Shown("BonusLabel")));
	}

	// Rule: the carousel stops at the first locked regular ball, which shows its price, and at the random ball.
	[Fact]
	public void CarouselStopsAtItsEnds()
	{
		Carousel();
		Run("drag 900 960 100 960 4", "wait 1s", "drag 900 960 100 960 4", "wait 1s");
		Assert.Equal(("RUBY", "100"), (Name(), Shown("PriceLabel")));
		for (int i = 0; i < 4; i++) Run("drag 100 960 1000 960 4", "wait 1s");
		Assert.Equal("RANDOM", Name());
	}

	// Job 8: enough diamonds unlock the next regular ball, which stays unlocked on the next start and can be played.
	[Fact]
	public void DiamondsUnlockTheNextBall()
	{
		Save("SkrillexRules", 150);
		Carousel();
		Run("drag 540 960 240 960 20", "wait 20", "tap 540 960", "wait 1s");
		Launch();
		Carousel(1);
		Assert.Equal((50, 2, "2/10", "RUBY"), (Saved("SkrillexRules"), Saved("BringMeTheBarizon"), Shown("SwipeBallLabel"), Shown("BallNameBigLabel")));
		Run("tap 540 960");
		Assert.Equal((2, 1), (Alive(), UnityEngine.PlayerPrefs.GetInt("LastUsedBallIndex")));
	}

	// Rule: too few diamonds leave the ball locked and open the shop.
	[Fact]
	public void TooFewDiamondsOpenTheShop()
	{
		Save("SkrillexRules", 50);
		Carousel();
		Run("drag 540 960 240 960 20", "wait 20", "tap 540 960", "wait 1s");
		Assert.NotNull(UnityEngine.Engine.FindActive("Shop"));
		Assert.Equal((50, 1), (Saved("SkrillexRules"), Saved("BringMeTheBarizon")));
	}

	// Job 9: a paid purchase unlocks the Infinity ball with its 1000 bonus diamonds.
	[Fact]
	public void BuyASpecialBall()
	{
		QUADETRA.POAIAP.IAP.TestPurchaseResult = true;
		Carousel(-3);
		Assert.Equal(("INFINITY", "$2.99"), (Name(), Shown("SpecialPriceLabel")));
		Run("tap 540 960", "wait 1s");
		Assert.True(Logged("IAP: purchase SpecialMusic"));
		Assert.Equal((1, 1000, null, "2/10"), (Saved("SpecialMusic"), Saved("SkrillexRules"), Shown("SpecialPriceLabel"), Shown("SwipeBallLabel")));
	}

	// Job 9: from the second session, once a ball is unlocked, the unlock-all button buys every ball.
	[Fact]
	public void UnlockAllFromTheSecondSession()
	{
		Save("BringMeTheBarizon", 2);
		Carousel();
		Assert.Contains("no active button", Run("click UnlockAllButton", "tap 540 960"));
		Launch();
		QUADETRA.POAIAP.IAP.TestPurchaseResult = true;
		Carousel();
		Run("click UnlockAllButton", "wait 1s");
		Assert.Equal((1, 1, 1, 1, "10/10"), (Saved("CoinDoubler"), Saved("SpecialMusic"), Saved("Revenant"), Saved("ImRich"), Shown("SwipeBallLabel")));
		Assert.Contains("no active button", Run("click UnlockAllButton"));
	}
}
