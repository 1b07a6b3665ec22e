// The game's four scenes and its prefabs, as the Unity editor would have saved them: the objects, tags, children,
// components and field values that the scripts look up or are wired to, the buttons' onClick listeners and the
// animators' events. Sprites are blank placeholders of a size in pixels.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using QUADETRA.QUADETRANative;

/// <summary>
/// Builds every scene's objects in code. Prefabs are made once into the static fields below, and
/// the scene builders read those fields when a scene is built.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Prefab roots set by MakePrefabs and reused by LoadingScene, GamePlayScene and BallSelection.
	/// </summary>
	static GameObject line100, line200, line300, diamond, collectibleBall, scoreFloater, diamondCollectSprite;
	static GameObject playerBall, selectionBall, scoreCanvas;

	public static void Register()
	{
		// Comes before the scenes because their builders read the prefab fields.
		MakePrefabs();
		Engine.RegisterScene("LoadingScene", LoadingScene);
		Engine.RegisterScene("MainMenuScene", MainMenuScene);
		Engine.RegisterScene("GamePlayScene", GamePlayScene);
		Engine.RegisterScene("GameOverScene", GameOverScene);
	}

	// Building blocks ---------------------------------------------------------------------------------

	static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool ui = false)
	{
		// UI objects get a RectTransform when created. Place and the RectTransform casts further
		// down rely on it, and a plain object would fail those casts.
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// With worldPositionStays false, the child keeps its local values, so it starts at its
		// parent's origin.
		if (parent != null) go.transform.SetParent(parent, false);
		// Tags are what scripts and Host look objects up by, for example "MyBall" and "Line" in
		// PlayField.
		go.tag = tag;
		return go;
	}

	static Text Label(string name, Transform parent, string text, string tag = "Untagged")
	{
		Text label = Make(name, parent, tag, true).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Click(GameObject go, UnityAction action)
	{
		// An Image is added only when the object has no Graphic yet. This keeps the EmptyGraphic
		// of the continue strip's skip areas as the button's only graphic, so they stay invisible.
		if (go.GetComponent<Graphic>() == null) go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		// The listener is appended after any existing ones. The Button is returned so
		// ContinueStrip can collect its skip buttons.
		button.onClick.AddListener(action);
		return button;
	}

	static GameObject NewButton(string name, Transform parent, UnityAction action, string tag = "Untagged")
	{
		GameObject go = Make(name, parent, tag, true);
		Click(go, action);
		return go;
	}

	static SpriteRenderer Draw(GameObject go, string sprite, float width, float height)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = Sprite.Create(sprite, width, height);
		return renderer;
	}

	static GameObject Circle(GameObject go, string sprite, float size)
	{
		Draw(go, sprite, size, size);
		// The collider radius is half the sprite size: a 100-pixel ball gets a radius of 50.
		go.AddComponent<CircleCollider2D>().radius = size / 2;
		return go;
	}

	static void MakeCamera()
	{
		GameObject go = Make("Main Camera", null, "MainCamera");
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		// Half the screen height as the orthographic size gives one world unit per pixel, which
		// Host's PlayField relies on when it converts positions.
		camera.orthographicSize = Screen.height / 2f;
		// At z -10 the camera is in front of objects at 0 and of the background at z 10.
		go.transform.position = new Vector3(0, 0, -10);
	}

	static GameObject Inactive(GameObject go)
	{
		// Returns the same object so it can be deactivated inline where it is assigned.
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Works only on UI objects made with ui set to true; any other object fails the cast.
	/// </summary>
	static void Place(GameObject go, float x, float y) { ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y); }

	// Prefabs -------------------------------------------------------------------------------------------

	static void MakePrefabs()
	{
		line100 = Line(100);
		line200 = Line(200);
		line300 = Line(300);

		diamond = Engine.Prefab("Diamond");
		diamond.tag = "CollectibleDiamond";
		// 60 pixels across, so the collider radius is 30.
		Circle(diamond, "Diamond", 60).AddComponent<CollectibleDiamondScript>();

		collectibleBall = Engine.Prefab("CollectibleBall");
		collectibleBall.tag = "CollectibleBall";
		Circle(collectibleBall, "BallSkin", 100).AddComponent<CollectibleBallScript>();
		collectibleBall.AddComponent<ReSkinAnimation>();

		scoreFloater = Engine.Prefab("ScoreFloater");
		scoreFloater.AddComponent<FloaterScript>();
		scoreFloater.AddComponent<Text>().text = "+1";

		diamondCollectSprite = Engine.Prefab("DiamondCollectSprite");
		Draw(diamondCollectSprite, "Diamond", 60, 60);
		diamondCollectSprite.AddComponent<DiamondCollectScript>();

		// The player's two balls, mirrored about x = 0: child 0 the left one, child 1 the right one.
		playerBall = Engine.Prefab("PlayerBall");
		playerBall.tag = "MyBall";
		// The order of creation sets the child index, so swapping these two lines would swap which
		// ball Host and the scripts treat as left.
		Circle(Make("LeftBall", playerBall.transform), "BallSkin", 100);
		Circle(Make("RightBall", playerBall.transform), "BallSkin", 100);
		playerBall.AddComponent<BallMovementScript>();
		playerBall.AddComponent<ReSkinAnimation>();

		// A ball of the carousel: its layers, and the unlock animation that ends in BallUnlocked.
		selectionBall = Engine.Prefab("SelectionBall");
		foreach (string layer in new[] { "BallShadow", "BallShadowBlur", "BallBG", "BallSprite", "BallBlur", "BallIcon" })
			Draw(Make(layer, selectionBall.transform), layer, 300, 300);
		selectionBall.transform.Find("BallIcon").gameObject.AddComponent<Animator>();
		selectionBall.AddComponent<BallRotationScript>();
		selectionBall.AddComponent<SelectionBallScript>();
		selectionBall.AddComponent<AudioSource>();
		// A radius of 150 matches the 300-pixel layers.
		selectionBall.AddComponent<CircleCollider2D>().radius = 150;
		Animator unlock = selectionBall.AddComponent<Animator>();
		unlock.AddEvent("Unlock", "PlayUnlockSound");
		// BallUnlocked is given an explicit time of 0.5, while the sound event is added without a
		// time argument.
		unlock.AddEvent("Unlock", "BallUnlocked", null, 0.5f);

		scoreCanvas = Engine.Prefab("ScoreCanvas");
		scoreCanvas.tag = "ScoreCanvas";
		// The label carries the "ScoreLabel" tag for lookups and starts at "0".
		Label("ScoreLabel", scoreCanvas.transform, "0", "ScoreLabel").gameObject.AddComponent<Animator>();
	}

	static GameObject Line(int width)
	{
		// The width appears in both the prefab name and the sprite name, for example Line200.
		GameObject line = Engine.Prefab("Line" + width);
		line.tag = "Line";
		Draw(line, "Line" + width, width, 30);
		// The collider matches the 30-pixel-high sprite, so hits follow the drawn bar.
		line.AddComponent<BoxCollider2D>().size = new Vector2(width, 30);
		// The spin animations turn the bar half a turn a second, each its own way.
		Animator spin = line.AddComponent<Animator>();
		spin.AddRotation("LineRotate", 180);
		spin.AddRotation("LineRotateReverse", -180);
		line.AddComponent<LineScript>();
		return line;
	}

	// Loading scene: the loading bar, and the objects that stay for the whole game ----------------------

	static void LoadingScene()
	{
		// Each scene builds its own camera, because the camera is not among the objects that carry
		// DontDestroyScript.
		MakeCamera();
		GameObject load = Make("GameLoad", null, "Untagged", true);
		GameObject bar = Make("LoadingBar", load.transform, "Untagged", true);
		bar.AddComponent<Image>();
		((RectTransform)bar.transform).sizeDelta = new Vector2(0, 40);
		Engine.Set(load.AddComponent<GameLoadScript>(), "loadingBar", bar.transform);

		// GameData, DBar, Music, Background and DialogManager each get DontDestroyScript, which
		// makes them the objects the scene's heading says stay for the whole game.
		Make("GameData", null, "GameData").AddComponent<GameDataScript>().gameObject.AddComponent<DontDestroyScript>();

		GameObject dBar = Make("DBar", null, "DBar", true);
		Place(dBar, 300, 880);
		Label("DiamondLabel", dBar.transform, "0").gameObject.AddComponent<AudioSource>();
		dBar.AddComponent<AudioSource>();
		DBarScript dBarScript = dBar.AddComponent<DBarScript>();
		// The shop button starts inactive and calls the DBar's own handler.
		dBarScript.shopButton = Inactive(NewButton("ShopButton", dBar.transform, dBarScript.ShopButtonClicked));
		dBar.AddComponent<DontDestroyScript>();

		GameObject music = Make("Music", null, "MusicObject");
		MusicScript musicScript = music.AddComponent<MusicScript>();
		musicScript.regularMusic = Make("RegularMusic", music.transform).AddComponent<AudioSource>();
		musicScript.infinityMusic = Make("InfinityMusic", music.transform).AddComponent<AudioSource>();
		// Both tracks loop. Only the regular one starts, at volume 0.3, so show reports "regular"
		// after loading; the infinity track waits silent at volume 0.
		musicScript.regularMusic.loop = musicScript.infinityMusic.loop = true;
		musicScript.regularMusic.volume = 0.3f;
		musicScript.infinityMusic.volume = 0f;
		musicScript.regularMusic.Play();
		music.AddComponent<DontDestroyScript>();

		GameObject background = Make("Background", null, "BGBase");
		background.transform.position = new Vector3(0, 0, 10);
		// All three background layers are sized to the full screen.
		Draw(background, "BGTint", Screen.width, Screen.height);
		BackgroungScript backgroundScript = background.AddComponent<BackgroungScript>();
		backgroundScript.normalBG = Draw(Make("NormalBG", background.transform), "NormalBG", Screen.width, Screen.height);
		backgroundScript.infinityBG = Draw(Make("InfinityBG", background.transform), "InfinityBG", Screen.width, Screen.height);
		// The infinity layer starts fully transparent, so only the normal background shows.
		backgroundScript.infinityBG.color = new Color(1, 1, 1, 0);
		backgroundScript.infinityColor = new[] { new Color(0.9f, 0.2f, 0.4f, 1), new Color(0.2f, 0.6f, 0.9f, 1), new Color(0.3f, 0.9f, 0.4f, 1), new Color(0.9f, 0.8f, 0.2f, 1) };
		background.AddComponent<DontDestroyScript>();

		SBDXPools pools = Make("SBDXPools").AddComponent<SBDXPools>();
		// Pool fields are set by name, so these strings, including the lowercase "scorefloater",
		// must match the field names exactly.
		Engine.Set(pools, "scorefloater", scoreFloater);
		Engine.Set(pools, "collectibleDiamondPrefab", diamond);
		Engine.Set(pools, "diamondCollectSprite", diamondCollectSprite);
		Engine.Set(pools, "line100", line100);
		Engine.Set(pools, "line200", line200);
		Engine.Set(pools, "line300", line300);

		// Host's answer command and show read this DialogManager through DialogManager.Instance.
		Make("DialogManager").AddComponent<DialogManager>().gameObject.AddComponent<DontDestroyScript>();
		Make("ProgressBackup").AddComponent<ProgressBackupScript>();
	}

	// Parts that several scenes have ---------------------------------------------------------------------

	static GameObject PleaseWait()
	{
		// Starts inactive. Each scene that needs a wait screen builds its own from this helper.
		GameObject wait = Inactive(Make("PleaseWait", null, "Untagged", true));
		wait.AddComponent<Image>();
		wait.AddComponent<PleaseWaitScript>();
		return wait;
	}

	/// <summary>The diamond shop: packs, free diamonds for a video (with the diamond fly-in) and close.</summary>
	static GameObject Shop()
	{
		// Each call builds a new, inactive shop, so the main menu, game play and game over each
		// have their own.
		GameObject shop = Inactive(Make("Shop", null, "Untagged", true));
		shop.AddComponent<Image>();
		ShopScript script = shop.AddComponent<ShopScript>();
		// Pack captures the amount for each call, so every button passes its own value:
		// Buy3000Button calls BuyDiamonds(3000).
		script.shop1Button1 = Pack(script, "Buy1000Button", 1000);
		script.shop1Button2 = Pack(script, "Buy3000Button", 3000);
		script.shop1Button3 = Pack(script, "Buy5000Button", 5000);
		script.shop1Button4 = Pack(script, "Buy10000Button", 10000);
		script.shop2Button2 = Pack(script, "Buy1500Button", 1500);
		script.shop3Button1 = Pack(script, "Buy4000Button", 4000);
		script.shop3Button2 = Pack(script, "Buy10000MoreButton", 100002);
		script.shop3Button3 = Pack(script, "Buy20000Button", 20000);
		NewButton("ShopCloseButton", shop.transform, script.CloseShop);
		GameObject video = Make("FreeDiamondsButton", shop.transform, "Untagged", true);
		RewardedVideoScript rewardedVideo = video.AddComponent<RewardedVideoScript>();
		// Click adds an Image here because the object has no Graphic yet.
		Click(video, rewardedVideo.ButtonClicked);
		rewardedVideo.diamondCollectAnimation = Make("DiamondCollectAnimation", shop.transform).AddComponent<DiamondCollectAnimationScript>();
		return shop;
	}

	static GameObject Pack(ShopScript shop, string name, int amount)
	{
		// Pack buttons are children of the shop, so they are hidden along with it.
		return NewButton(name, shop.transform, () => shop.BuyDiamonds(amount));
	}

	/// <summary>Settings: remove ads, restore purchases, sound on / off, close.</summary>
	static SettingsScript Settings(UnityAction close)
	{
		// Starts inactive, like the shop.
		GameObject settings = Inactive(Make("Settings", null, "Untagged", true));
		SettingsScript script = settings.AddComponent<SettingsScript>();

		GameObject removeAds = Make("RemoveAdsButton", settings.transform, "Untagged", true);
		Click(removeAds, removeAds.AddComponent<RemoveAdsButtonScript>().ButtonClicked);
		GameObject restore = Make("RestoreButton", settings.transform, "Untagged", true);
		Click(restore, restore.AddComponent<RestoreIAPButtonScript>().ButtonClicked);
		GameObject sound = Make("SoundNode", settings.transform, "Untagged", true);
		MuteScript mute = sound.AddComponent<MuteScript>();
		mute.soundOnButton = NewButton("SoundOnButton", sound.transform, mute.Mute);
		mute.soundOffButton = NewButton("SoundOffButton", sound.transform, mute.Mute);
		// Listeners run in the order they were added, so Mute runs before the visibility swap.
		// Pressing SoundOn hides it and shows SoundOff; SoundOff does the reverse.
		mute.soundOnButton.GetComponent<Button>().onClick.AddListener(() => { mute.soundOnButton.SetActive(false); mute.soundOffButton.SetActive(true); });
		mute.soundOffButton.GetComponent<Button>().onClick.AddListener(() => { mute.soundOffButton.SetActive(false); mute.soundOnButton.SetActive(true); });
		// Restore on the left at -300, remove ads in the middle, sound on the right at 300, all at
		// height 500.
		Place(restore, -300, 500);
		Place(removeAds, 0, 500);
		Place(sound, 300, 500);
		script.removeAdsTransform = (RectTransform)removeAds.transform;
		script.restoreIAPTransform = (RectTransform)restore.transform;
		script.soundNodeTransform = (RectTransform)sound.transform;

		// The close action comes from the caller, so each scene's own script handles closing its
		// settings.
		NewButton("SettingsCloseButton", settings.transform, close);
		return script;
	}

	static RemoveAdsDialogButton RemoveAdsDialog()
	{
		// Starts inactive. It is shared by the ball selection in game play and held by the
		// game-over script.
		GameObject go = Inactive(Make("RemoveAdsDialogButton", null, "Untagged", true));
		RemoveAdsDialogButton button = go.AddComponent<RemoveAdsDialogButton>();
		Click(go, button.ButtonClicked);
		return button;
	}

	// Main menu ------------------------------------------------------------------------------------------

	static void MainMenuScene()
	{
		MakeCamera();
		GameObject menu = Make("MainMenu", null, "Untagged", true);
		MainMenuScript script = menu.AddComponent<MainMenuScript>();
		// The menu's play animation ends by starting the game.
		menu.AddComponent<Animator>().AddEvent("PlayPressed", "PlayPressed", null, 0.5f);

		Label("BestScoreLabel", menu.transform, "0", "HighScoreLabel");
		GameObject play = Make("PlayButton", menu.transform, "Untagged", true);
		PlayButtonScript playButton = play.AddComponent<PlayButtonScript>();
		// The play button gets the menu object, whose Animator carries the PlayPressed event.
		playButton.Menu = menu;
		Click(play, playButton.ButtonClicked);
		NewButton("SettingsButton", menu.transform, script.ShowSettings);

		// The featured game: the first of these that is not installed, else the more-games banner.
		GameObject featured = Make("FeaturedGameButton", menu.transform, "MMMoreGamesButton", true);
		MoreGamesFeaturing featuring = featured.AddComponent<MoreGamesFeaturing>();
		featuring.TargetImage = featured.AddComponent<Image>();
		featuring.DefaultMoreGamesSprite = Sprite.Create("MoreGames", 300, 300);
		// No iOS entries and two Android ones, GameFeature1 and GameFeature2, each built as a
		// child of this button.
		featuring.iOSGameFeatures = new GameFeature[0];
		featuring.AndroidGameFeatures = new[] { Feature(featured, 1), Feature(featured, 2) };
		Click(featured, featuring.ButtonClicked);

		GameObject moreGames = Make("MoreGamesButton", menu.transform, "Untagged", true);
		FixedMoreGamesButton fixedMoreGames = moreGames.AddComponent<FixedMoreGamesButton>();
		// The private image field is set by name.
		Engine.Set(fixedMoreGames, "_fixedMGImage", moreGames.AddComponent<Image>());
		fixedMoreGames.AndroidMGBanner = Sprite.Create("MoreGamesBanner", 600, 150);
		fixedMoreGames.Android_Link = "https://play.google.com/store/apps/dev?id=0000000000000000000";
		Click(moreGames, fixedMoreGames.ButtonClicked);

		// The popup starts inactive. NewVersionButton on the menu opens it, and the close button
		// inside closes it.
		GameObject popup = Inactive(Make("NewVersionPopup", null, "Untagged", true));
		script.newVersionPopup = popup.AddComponent<NewVersionPopup>();
		script.newVersionPopup.background = popup.AddComponent<Image>();
		script.newVersionPopup.popupMessageTransform = (RectTransform)Label("NewVersionMessage", popup.transform, "A new version is out!").transform;
		NewButton("NewVersionCloseButton", popup.transform, script.newVersionPopup.ClosePopup);
		NewButton("NewVersionButton", menu.transform, script.newVersionPopup.ShowPopup);

		Draw(Make("Sparkle", menu.transform), "Sparkle", 40, 40).gameObject.AddComponent<SparkleScript>();

		// Settings closing is reported to the menu's SettingsClosed.
		script.settingsScript = Settings(script.SettingsClosed);
		script.Shop = Shop();
		script._peaseWaitImage = PleaseWait();
	}

	static GameFeature Feature(GameObject parent, int number)
	{
		// The number names the child, the sprite and the app address alike, for example
		// GameFeature2.
		GameFeature feature = Make("GameFeature" + number, parent.transform).AddComponent<GameFeature>();
		feature.GameFeatureSprite = Sprite.Create("GameFeature" + number, 300, 300);
		feature.Link = "https://play.google.com/store/apps/details?id=com.example.featured" + number;
		feature.AppAddress = "com.example.featured" + number;
		return feature;
	}

	// Game play ------------------------------------------------------------------------------------------

	static void GamePlayScene()
	{
		MakeCamera();
		// The "ReleaseManager" tag lets other scripts find this manager.
		GameObject manager = Make("ReleaseManager", null, "ReleaseManager");
		LineMovementScript lines = manager.AddComponent<LineMovementScript>();
		// Three opening gates (plain, moving, spinning), then every gate in turn.
		lines.firstGates = new[] { new LineMovementScript.Gate(1, 5), new LineMovementScript.Gate(5, 5), new LineMovementScript.Gate(6, 5) };
		lines.loopGates = new LineMovementScript.Gate[13];
		// Loop gate i takes i + 1, giving 1 to 13, each with 5 as the second value.
		for (int i = 0; i < 13; i++) lines.loopGates[i] = new LineMovementScript.Gate(i + 1, 5);
		// Four progress messages, at 20, 50, 100 and 200 lines.
		lines.messages = new[] { Message(manager, 20), Message(manager, 50), Message(manager, 100), Message(manager, 200) };
		lines.messageBonus = true;
		lines.scoreCanvasPrefab = scoreCanvas;
		lines.collectibleDiamondPrefab = diamond;
		lines.collectibleBallPrefab = collectibleBall;
		lines.line100 = line100;
		lines.line200 = line200;
		lines.line300 = line300;

		// The new-record banner's fade animations show and hide it.
		SpriteRenderer record = Draw(Make("NewRecord", null, "NewRecordSprite"), "NewRecord", 600, 200);
		// The banner starts transparent, so show prints no NEW RECORD line until FadeIn makes it
		// opaque.
		record.color = new Color(1, 1, 1, 0);
		Animator recordAnimator = record.gameObject.AddComponent<Animator>();
		// The trigger handlers set the colour directly, which is the alpha PlayField tests.
		recordAnimator.OnTrigger("FadeIn", () => record.color = Color.white);
		recordAnimator.OnTrigger("FadeOut", () => record.color = new Color(1, 1, 1, 0));
		// The tag string must match Host's lookup letter for letter. The message starts
		// transparent, so show prints no message line at first.
		Draw(Make("ProgressMessage", null, "ProgeressMessage"), "Message", 600, 200).color = new Color(1, 1, 1, 0);

		GameObject shop = Shop();
		// A single wait screen is shared by the ball selection, its unlock-all buttons and the
		// buy-diamonds popup.
		GameObject pleaseWait = PleaseWait();
		RemoveAdsDialogButton removeAdsDialog = RemoveAdsDialog();
		lines.ballSelection = BallSelection(shop, pleaseWait, removeAdsDialog);
		lines.continueStripScript = ContinueStrip();

		// The popup and the manager reference each other, and both use the same continue strip.
		BuyDiamondsPopupScript buyDiamonds = Make("BuyDiamondsPopup").AddComponent<BuyDiamondsPopupScript>();
		buyDiamonds.pleaseWait = pleaseWait;
		buyDiamonds.continueStripScript = lines.continueStripScript;
		buyDiamonds.releaseManager = lines;
		lines.buyDiamondsPopupScript = buyDiamonds;

		GameObject tester = Make("TesterButton", null, "Untagged", true);
		// The tester button sends the game straight to the game-over handler.
		Click(tester, tester.AddComponent<Tester>().GoToGameOver);
	}

	static LineMovementScript.Message Message(GameObject manager, int lines)
	{
		LineMovementScript.Message message = new LineMovementScript.Message();
		message.messageSprite = Sprite.Create("Message" + lines, 600, 200);
		message.linesToShow = lines;
		message.messageScale = Vector3.one;
		message.messagePosition = new Vector3(0, 300, 0);
		// The voice-over source is a child of the manager, named after its line count, for example
		// MessageVO50.
		message.messageVO = Make("MessageVO" + lines, manager.transform).AddComponent<AudioSource>();
		message.bonusArray = new LineMovementScript.BonusDiamond[3];
		for (int i = 0; i < 3; i++) {
			// Worked through, the three bonus pairs are (1, 5), (2, 4) and (3, 3).
			message.bonusArray[i].firstPosition = i + 1;
			message.bonusArray[i].secondPosition = 5 - i;
		}
		return message;
	}

	/// <summary>The ball carousel: 5 special balls, then the regular ones (the last one is still to come).</summary>
	static GameObject BallSelection(GameObject shop, GameObject pleaseWait, RemoveAdsDialogButton removeAdsDialog)
	{
		GameObject selection = Inactive(Make("BallSelection", null, "Untagged", true));
		BallSelectionScript script = selection.AddComponent<BallSelectionScript>();
		// Each special ball carries its price as display text and a BallType that selects its
		// effect.
		script.specialBalls = new[] {
			Special("NO ADS", "$1.99", "NO MORE ADS", BallSelectionScript.BallType.RemoveAds),
			Special("DOUBLER", "$1.99", "EVERY DIAMOND COUNTS TWICE", BallSelectionScript.BallType.Doubler),
			Special("INFINITY", "$2.99", "ITS OWN MUSIC AND COLOURS", BallSelectionScript.BallType.SpecialMusic),
			Special("REVENANT", "$2.99", "COMES BACK TWICE", BallSelectionScript.BallType.Revenant),
			Special("I'M RICH", "$4.99", "A PILE OF DIAMONDS", BallSelectionScript.BallType.ImRich)
		};
		// Regular prices are diamond counts as ints, from 0 for CLASSIC up to 500 for GOLD.
		script.ballArray = new[] { Regular("CLASSIC", 0), Regular("RUBY", 100), Regular("EMERALD", 200), Regular("SAPPHIRE", 300), Regular("GOLD", 500), Regular("COMING SOON", 0) };
		script.ballPrefab = selectionBall;
		script.playerBallPrefab = playerBall;
		script.selectionHeight = 0;
		script.pleaseWait = pleaseWait;
		script.Shop = shop;
		script.removeAdsDialogButton = removeAdsDialog;

		GameObject price = Make("PriceCanvas", selection.transform, "Untagged", true);
		// Host's Visible hides any label under a canvas group whose alpha is 0, so these groups
		// decide which price and name labels show reports.
		price.AddComponent<CanvasGroup>();
		Label("PriceLabel", price.transform, "0");
		GameObject names = Make("BallNameCanvas", selection.transform, "BallNameCanvas", true);
		names.AddComponent<CanvasGroup>();
		Label("BallNameBigLabel", names.transform, "", "BallNameBigLabel").gameObject.AddComponent<LetterSpacing>().spacing = 10;
		Label("2ndNameLabel", names.transform, "", "2ndNameLabel");
		Label("SpecialPriceLabel", names.transform, "", "SpecialPriceLabel");
		Text bonus = Label("BonusLabel", names.transform, "", "BonusLabel");
		// The bonus diamond is a child of the bonus label and is handed to its script.
		bonus.gameObject.AddComponent<BonusLabelScript>().diamond = Make("BonusDiamond", bonus.transform, "Untagged", true);
		Label("SwipeBallLabel", selection.transform, "", "SwipeBallLabel").gameObject.AddComponent<BallLabelScript>();

		UnlockAllButtonScript unlockAll = selection.AddComponent<UnlockAllButtonScript>();
		// Both unlock-all buttons start inactive and call the same handler.
		unlockAll.ButtonPrice = Inactive(NewButton("UnlockAllPriceButton", selection.transform, unlockAll.ButtonClicked));
		unlockAll.ButtonNoPrice = Inactive(NewButton("UnlockAllButton", selection.transform, unlockAll.ButtonClicked));
		unlockAll.pleaseWait = pleaseWait;
		return selection;
	}

	static BallSelectionScript.SpecialBall Special(string name, string price, string description, BallSelectionScript.BallType type)
	{
		BallSelectionScript.SpecialBall ball = new BallSelectionScript.SpecialBall();
		ball.ballName = name;
		ball.price = price;
		ball.description = description;
		// Special and regular balls use the same sprites. Their second particle colour differs:
		// gold for special, black for regular.
		ball.ballSprite = Sprite.Create("BallSkin", 100, 100);
		ball.blurSprite = Sprite.Create("BallBlur", 100, 100);
		ball.particleColor1 = Color.white;
		ball.particleColor2 = new Color(1, 0.85f, 0.1f, 1);
		ball.type = type;
		return ball;
	}

	static BallSelectionScript.Ball Regular(string name, int price)
	{
		BallSelectionScript.Ball ball = new BallSelectionScript.Ball();
		ball.ballName = name;
		ball.price = price;
		ball.ballSprite = Sprite.Create("BallSkin", 100, 100);
		ball.blurSprite = Sprite.Create("BallBlur", 100, 100);
		ball.particleColor1 = Color.white;
		ball.particleColor2 = Color.black;
		return ball;
	}

	/// <summary>The continue offer at the end of a run: the strip, its text and price, pay and skip.</summary>
	static ContinueStripScript ContinueStrip()
	{
		GameObject strip = Make("ContinueStrip", null, "Untagged", true);
		strip.AddComponent<AudioSource>();
		ContinueStripScript script = strip.AddComponent<ContinueStripScript>();
		RawImage image = Make("Strip", strip.transform, "Untagged", true).AddComponent<RawImage>();
		// The strip starts transparent, and the text and pay button start at scale zero, so the
		// strip shows nothing until its script reveals it.
		image.color = new Color(1, 1, 1, 0);
		Text text = Label("ContinueText", strip.transform, "CONTINUE?");
		text.transform.localScale = Vector3.zero;
		Button pay = NewButton("ContinueButton", strip.transform, script.ButtonClicked).GetComponent<Button>();
		pay.transform.localScale = Vector3.zero;
		// These private fields are set by name.
		Engine.Set(script, "strip", image);
		Engine.Set(script, "continueText", text);
		Engine.Set(script, "priceText", Label("ContinuePrice", pay.transform, "0"));
		Engine.Set(script, "continueButton", pay);
		// The skip areas are invisible: they only catch taps.
		GameObject top = Make("SkipAreaTop", strip.transform, "Untagged", true), bottom = Make("SkipAreaBottom", strip.transform, "Untagged", true);
		top.AddComponent<EmptyGraphic>();
		bottom.AddComponent<EmptyGraphic>();
		// EmptyGraphic already counts as a Graphic, so Click adds no Image. The two returned
		// Buttons become the strip's skip areas.
		Engine.Set(script, "skipAreas", new[] { Click(top, script.SkipAreaClicked), Click(bottom, script.SkipAreaClicked) });
		return script;
	}

	// Game over ------------------------------------------------------------------------------------------

	static void GameOverScene()
	{
		MakeCamera();
		// One object holds both an Animator and a full-screen SpriteRenderer, tagged "BGColor".
		Make("BGColor", null, "BGColor").AddComponent<Animator>().gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create("BGColor", Screen.width, Screen.height);

		GameObject gameOver = Make("GameOver", null, "Untagged", true);
		GameOverScript script = gameOver.AddComponent<GameOverScript>();
		GameOverExitScript exit = gameOver.AddComponent<GameOverExitScript>();
		Label("BestScoreLabel", gameOver.transform, "0", "HighScoreLabel");

		// The menu's exit animation ends by replaying, going home or continuing, as its HomePressed says.
		GameObject menu = Make("GOMenu", gameOver.transform, "Untagged", true);
		Animator menuAnimator = menu.AddComponent<Animator>();
		menuAnimator.OnTrigger("ReplayPressed", () => {
			// 0 replays, 1 goes home and 3 continues. Any other value, such as 2, does nothing.
			switch (menuAnimator.GetInteger("HomePressed")) {
			case 0: script.ReplayPressed(); break;
			case 1: script.HomePressed(); break;
			case 3: script.GameContinued(); break;
			}
		}, 0.5f);
		exit.Menu = menu;
		// Replay and Home only pass their number to the exit script. The switch above acts on it
		// when the trigger fires, 0.5 later.
		NewButton("ReplayButton", menu.transform, () => exit.ButtonClicked(0), "GOPlayButton");
		NewButton("HomeButton", menu.transform, () => exit.ButtonClicked(1));
		NewButton("LeaderboardButton", menu.transform, () => { }, "GOLeaderboardButton");
		// Share opens the invite view with a fixed message.
		NewButton("ShareButton", menu.transform, () => CustomProductUtils.ShowInviteView("Come and play with me!"), "GOShareButton");
		NewButton("GOSettingsButton", menu.transform, script.ShowSettings);
		GameObject moreGames = Make("GOMoreGamesButton", menu.transform, "Untagged", true);
		CustomMoreGamesButton customMoreGames = moreGames.AddComponent<CustomMoreGamesButton>();
		customMoreGames.Android_Link = "https://play.google.com/store/apps/dev?id=0000000000000000000";
		Click(moreGames, customMoreGames.ButtonClicked);
		// Buys the UnlockAll product directly.
		NewButton("PromotionButton", menu.transform, () => PromotionAreaScript.Purchase(IAPProductEnum.UnlockAll));

		// Continue from the game-over screen, paid with diamonds at the score's price.
		ContinueButtonScript continueButton = gameOver.AddComponent<ContinueButtonScript>();
		// The continue button starts inactive. Its price label, diamond image and text are its
		// children, so they show and hide with it.
		continueButton.continueButton = Inactive(NewButton("GOContinueButton", menu.transform, continueButton.ButtonClicked));
		continueButton.diamondLabel = Label("GOContinuePrice", continueButton.continueButton.transform, "0");
		continueButton.diamondImage = (RectTransform)Make("GOContinueDiamond", continueButton.continueButton.transform, "Untagged", true).transform;
		continueButton.continueTextImage = (RectTransform)Label("GOContinueText", continueButton.continueButton.transform, "CONTINUE").transform;

		// Game over builds its own remove-ads dialog, settings, shop and wait screen, separate
		// from the other scenes' copies.
		script.removeAdsDialogButton = RemoveAdsDialog();
		script.settingsScript = Settings(script.SettingsClosed);
		script.Shop = Shop();
		script.pleaseWait = PleaseWait();
	}
}
