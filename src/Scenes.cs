/*
 * Builds the loading scene and the main scene in code. Register hands EngineHost one builder
 * method per scene name, and each builder creates GameObjects, adds components and fills their
 * public fields as a scene file would. MainScene takes the mixer from IntroMusic.instance, so the
 * loading scene's IntroMusic must exist when it runs. Templates sit under one inactive Prefabs
 * object, and every canvas starts hidden under UIController. The helpers at the end name each
 * child, wire button listeners and make the generated sprites and clips.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System;
using System.Collections.Generic;

/// <summary>
/// The start: sets up in code what the scenes "00-Loading" and "01-Main" hold, with blank
/// placeholder sprites and silent clips. Objects are created in the order their Awake reads them.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The builders are passed as delegates and not called here, so no object exists until a scene
	/// of that name is built.
	/// </summary>
	public static void Register () {
		EngineHost.RegisterScene("00-Loading", LoadingScene);
		EngineHost.RegisterScene("01-Main", MainScene);
	}

	static void LoadingScene () {
		LoadingGame loading = new GameObject("LoadingGame").AddComponent<LoadingGame>();
		loading.progressBar = Child(loading.transform, "ProgressBar").AddComponent<Image>();
		// Program.Status prints (int)(fillAmount * 100), so the bar reads "loading 0%" until it is
		// raised; 0.5 would print 50%.
		loading.progressBar.fillAmount = 0f;

		IntroMusic intro = new GameObject("IntroMusic").AddComponent<IntroMusic>();
		// This is the one AudioMixer built in this file; MainScene hands the same object to
		// AudioManager through IntroMusic.instance.
		intro.mixer = new AudioMixer { name = "MainMixer" };
		intro.musicSource = intro.gameObject.AddComponent<AudioSource>();
		intro.musicSource.clip = Clip("intro music", 4f);
		intro.musicSource.loop = true;
	}

	static void MainScene () {
		Transform prefabs = new GameObject("Prefabs").transform;
		// Turning this holder off before anything is parented to it leaves every template under it
		// inactive in the hierarchy: the audio source template, the ten judge models, the six
		// heads and the three trash pieces.
		prefabs.gameObject.SetActive(false);

		#region Audio
		AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
		// IntroMusic.instance must be non-null here, or reading its mixer throws a
		// NullReferenceException.
		audio.audioMixer = IntroMusic.instance.mixer;
		audio.audioClips = Clips(0.5f, "miss", "hammer_hit", "button_click", "countdown sound", "game over jingle v05", "walniecie glowa w stol v01", "wrong_answer");
		audio.randomIntroClips = Clips(1f, "intro line 1", "intro line 2");
		// Voice 0 is "order in the court", 1 "shut up" and 2 "silence", as AudioManager plays them.
		for (int judge = 1; judge <= 10; judge++) {
			// GetField finds only a public field with exactly this name, so judge 3 fills
			// judge3Clips with "judge 3 order in the court", "judge 3 shut up" and "judge 3
			// silence". A missing or misnamed field makes GetField return null and SetValue throw.
			typeof(AudioManager).GetField("judge" + judge + "Clips").SetValue(audio, Clips(1f, "judge " + judge + " order in the court", "judge " + judge + " shut up", "judge " + judge + " silence"));
		}
		audio.sourceTemplate = Child(prefabs, "AudioSourceTemplate");
		audio.sourceTemplate.AddComponent<AudioSource>();
		audio.speakingSource = Child(audio.transform, "SpeakingSource").AddComponent<AudioSource>();
		audio.crowdChaosSource = Child(audio.transform, "CrowdChaosSource").AddComponent<AudioSource>();
		audio.crowdChaosSource.clip = Clip("crowd chaos", 3f);
		audio.crowdChaosSource.loop = true;
		#endregion

		new GameObject("UnityAndroidExtras").AddComponent<UnityAndroidExtras>();

		#region Canvases
		// The canvases below become children of this object in creation order, and Program.Status
		// lists the active ones by object name, so these names are what the status line shows.
		Transform ui = new GameObject("UIController").transform;
		ui.gameObject.AddComponent<UIController>();

		UIMainMenu menu = Canvas<UIMainMenu>(ui, "UIMainMenu");
		menu.buttonPlay = Button(menu, "Play", menu.ButtonTapToPlay);
		Button(menu, "Settings", menu.ButtonSettings);
		menu.shopBlink = Blink(Button(menu, "Shop", menu.ButtonShop));
		Label(menu, "BestScore").gameObject.AddComponent<BestScoreController>();
		Label(menu, "TotalScore").gameObject.AddComponent<TotalScoreController>();

		UIGameplay gameplay = Canvas<UIGameplay>(ui, "UIGameplay");
		gameplay.scoreText = Label(gameplay, "Score");
		gameplay.scoreText.gameObject.AddComponent<ScoreController>();

		UIGameOver gameOver = Canvas<UIGameOver>(ui, "UIGameOver");
		gameOver.newBestLeft = Child(gameOver.transform, "NewBestLeft");
		gameOver.newBestRight = Child(gameOver.transform, "NewBestRight");
		gameOver.currentScoreText = Label(gameOver, "CurrentScore");
		gameOver.bestScoreText = Label(gameOver, "BestScore");
		Button(gameOver, "PlayAgain", gameOver.ButtonPlayAgain);
		Button(gameOver, "Share", gameOver.ButtonShare);
		Button(gameOver, "GameOverLeaderboards", gameOver.ButtonLeaderboards).gameObject.AddComponent<PlatformDependantIcon>().iconGoogle = new Sprite("icon leaderboards google");
		gameOver.achievementsButton = Button(gameOver, "GameOverAchievements", gameOver.ButtonAchievements).gameObject;
		gameOver.removeAdsButton = Button(gameOver, "GameOverRemoveAds", gameOver.ButtonRemoveAds).gameObject;
		gameOver.shopBlink = Blink(Button(gameOver, "GameOverShop", gameOver.ButtonShop));

		UIRetry retry = Canvas<UIRetry>(ui, "UIRetry");
		retry.retryVideo = Button(retry, "RetryVideo", retry.ButtonRetryForVideo).gameObject;
		retry.retryFree = Button(retry, "RetryFree", retry.ButtonRetryForFree).gameObject;
		Button(retry, "RetryClose", retry.ButtonClose);
		retry.counterText = Label(retry, "Counter");

		// Image serves as the component type Canvas needs; UITutorial has no script of its own,
		// and UILoadingIAP is built the same way.
		Canvas<Image>(ui, "UITutorial");

		UIShop shopScreen = Canvas<UIShop>(ui, "UIShop");
		// These are kept as locals because ShopController is only created in the game section,
		// where they become its LeftButton, RightButton and SelectButton.
		Button left = Button(shopScreen, "Left", shopScreen.ButtonLeft);
		Button right = Button(shopScreen, "Right", shopScreen.ButtonRight);
		Button select = Button(shopScreen, "Select", shopScreen.ButtonSelect);
		shopScreen.unlockAllFlag = Button(shopScreen, "UnlockAll", shopScreen.ButtonUnlockAll).gameObject;
		Button(shopScreen, "ShopClose", shopScreen.ButtonClose);

		UISettings settings = Canvas<UISettings>(ui, "UISettings");
		// GetComponent returns the Image that the Button helper put on the same object, so
		// audioIcon is the button's own sprite holder.
		settings.audioIcon = Button(settings, "Audio", settings.ButtonAudio).GetComponent<Image>();
		settings.audioOnSprite = new Sprite("audio on");
		settings.audioOffSprite = new Sprite("audio off");
		settings.iOSButtons = Child(settings.transform, "iOSButtons");
		settings.googleButtons = Child(settings.transform, "GoogleButtons");
		// Both buttons are children of GoogleButtons, so turning that object off hides both;
		// iOSButtons gets no children here.
		Button(settings.googleButtons.transform, "Leaderboards", settings.ButtonLeaderboards);
		Button(settings.googleButtons.transform, "Achievements", settings.ButtonAchievements);
		Button(settings, "Social", settings.ButtonSocial);
		Button(settings, "RemoveAds", settings.ButtonRemoveAds);
		Button(settings, "Restore", settings.ButtonRestore);
		Button(settings, "OtherGames", settings.ButtonOtherGames);
		Button(settings, "Like", settings.ButtonLike);
		Button(settings, "SettingsClose", settings.ButtonClose);

		UISocial social = Canvas<UISocial>(ui, "UISocial");
		Button(social, "SocialLeaderboards", social.ButtonLeaderboards);
		Button(social, "SocialAchievements", social.ButtonAchievements);
		// A Button is a Component, so Label hangs the "Label" text under the LogInOut button
		// rather than under the canvas.
		social.logInOutText = Label(Button(social, "LogInOut", social.ButtonLogInOut), "Label");
		Button(social, "SocialClose", social.ButtonClose);

		UIGetRemoveAds removeAds = Canvas<UIGetRemoveAds>(ui, "UIGetRemoveAds");
		removeAds.priceText = Label(removeAds, "Price");
		removeAds.getButton = Button(removeAds, "GetRemoveAds", removeAds.ButtonGet);
		Button(removeAds, "RemoveAdsClose", removeAds.ButtonClose);

		UIGetUnlockAll unlockAll = Canvas<UIGetUnlockAll>(ui, "UIGetUnlockAll");
		unlockAll.priceText = Label(unlockAll, "Price");
		unlockAll.getButton = Button(unlockAll, "GetUnlockAll", unlockAll.ButtonGet);
		Button(unlockAll, "UnlockAllClose", unlockAll.ButtonClose);

		UINoVideo noVideo = Canvas<UINoVideo>(ui, "UINoVideo");
		Button(noVideo, "OK", noVideo.ButtonOK);

		UIRate rate = Canvas<UIRate>(ui, "UIRate");
		Button(rate, "Later", rate.ButtonLater);
		Button(rate, "Rate", rate.ButtonRate);

		Image loadingIAP = Canvas<Image>(ui, "UILoadingIAP");
		#endregion

		#region Game
		GameObject managerObject = new GameObject("GameManager");
		GameManager manager = managerObject.AddComponent<GameManager>();
		// The warden shares the GameManager's object and is also passed to Requirements, which
		// copies its thresholds into each judge's shop text.
		UnlockWarden warden = managerObject.AddComponent<UnlockWarden>();
		manager.difficultyModifier = 1f;
		manager.difficultyByLevel = new float[] { 1f, 0.9f, 0.82f, 0.75f, 0.69f, 0.64f, 0.6f, 0.56f, 0.53f };
		manager.blocksAnimation = Child(managerObject.transform, "Blocks").AddComponent<Animator>();

		// There is one CameraShake, on an object named "Main Camera" pulled back to z = -10;
		// GameInput gets the same component.
		manager.cameraShake = new GameObject("Main Camera").AddComponent<CameraShake>();
		manager.cameraShake.transform.position = new Vector3(0f, 0f, -10f);

		GameObject judgeContainer = new GameObject("JudgeContainer");
		GameObject judgeController = Child(judgeContainer.transform, "JudgeController");
		JudgeModel(judgeController.transform, "Judge");
		judgeController.AddComponent<JudgeController>();
		GameObject room = Child(judgeContainer.transform, "JudgesRoom");
		room.tag = "JudgesRoom";
		// The shop's ModelRoom gets the same three children in the same order, one for each of the
		// shop's Backgrounds, Chairs and Tables lists.
		foreach (string part in new[] { "Background", "Chair", "Table" }) {
			Child(room.transform, part).AddComponent<SpriteRenderer>();
		}

		ShopController shop = new GameObject("Shop").AddComponent<ShopController>();
		shop.Backgrounds = new List<Sprite>();
		shop.Chairs = new List<Sprite>();
		shop.Tables = new List<Sprite>();
		shop.JudgesModels = new List<GameObject>();
		string[] names = { "Walter", "Joe", "Maria", "Kane", "Monique", "Jane", "Lex", "Mila", "Tyrone", "Charles" };
		// All four lists grow together, so index id is the same judge in Backgrounds, Chairs,
		// Tables and JudgesModels. For example, id 8 gets "background " + names[8] and the model
		// "Judge " + names[8], built under the inactive Prefabs holder.
		for (int id = 0; id < names.Length; id++) {
			shop.Backgrounds.Add(new Sprite("background " + names[id]));
			shop.Chairs.Add(new Sprite("chair " + names[id]));
			shop.Tables.Add(new Sprite("table " + names[id]));
			GameObject model = JudgeModel(prefabs, "Judge " + names[id]);
			// Requirements reads the warden's fields now and stores strings, so changing a
			// threshold later does not change the shop text.
			Requirements(model.AddComponent<JudgePersonalInfo>(), id, names[id], warden);
			shop.JudgesModels.Add(model);
		}
		shop.ModelRoom = Child(shop.transform, "ModelRoom");
		foreach (string part in new[] { "Background", "Chair", "Table" }) {
			Child(shop.ModelRoom.transform, part).AddComponent<SpriteRenderer>();
		}
		shop.JudgeModelContainer = Child(shop.transform, "JudgeModelContainer");
		shop.JudgeContainer = judgeContainer;
		shopScreen.JudgeContainer = judgeContainer;
		// The info labels live on the UIShop canvas, so they show and hide with that screen even
		// though ShopController holds them.
		shop.Name = Label(shopScreen, "Name");
		shop.FirstLineInfo = Label(shopScreen, "FirstLineInfo");
		shop.FirstLineValue = Label(shopScreen, "FirstLineValue");
		shop.SecondLineToGetInfo = Label(shopScreen, "SecondLineToGetInfo");
		shop.SecondLineInARowInfo = Label(shopScreen, "SecondLineInARowInfo");
		shop.SecondLineValue = Label(shopScreen, "SecondLineValue");
		shop.ThirdLineInfo = Label(shopScreen, "ThirdLineInfo");
		shop.SelectButton = select;
		shop.LeftButton = left;
		shop.RightButton = right;

		// Heads come from x = ±4.5; 5 is top left and 1 middle right, and neighbours differ in height.
		HeadController heads = new GameObject("HeadController").AddComponent<HeadController>();
		heads.headAnimators = new RuntimeAnimatorController[0];
		heads.headPrefabs = new GameObject[6];
		for (int i = 0; i < heads.headPrefabs.Length; i++) {
			heads.headPrefabs[i] = Head(prefabs, i);
		}
		// Row i holds the x and y of spawn point i. Rows 0 to 2 are the right side at y 1, 0 and
		// -1, and rows 3 to 5 are the left side at y 0, -1 and 1; spawn point 3, for example, ends
		// at (-4.5, 0, 0).
		float[,] spawns = { { 4.5f, 1f }, { 4.5f, 0f }, { 4.5f, -1f }, { -4.5f, 0f }, { -4.5f, -1f }, { -4.5f, 1f } };
		heads.spawnPoints = new Transform[6];
		for (int i = 0; i < heads.spawnPoints.Length; i++) {
			heads.spawnPoints[i] = Child(heads.transform, "SpawnPoint " + i).transform;
			heads.spawnPoints[i].position = new Vector3(spawns[i, 0], spawns[i, 1], 0f);
		}

		GameInput input = new GameObject("GameInput").AddComponent<GameInput>();
		input.cameraShake = manager.cameraShake;
		input.attackZone = Child(input.transform, "AttackZone");
		input.attackZone.tag = "AttackZone";
		// A 2 by 10 box on a child left at the GameInput object's origin spans x = -1 to 1, clear
		// of the game over lines at x = ±2. It starts switched off.
		input.attackZone.AddComponent<BoxCollider2D>().size = new Vector2(2f, 10f);
		input.attackZone.SetActive(false);

		foreach (string line in new[] { "GameOverLeft", "GameOverRight" }) {
			GameObject gameOverLine = new GameObject(line);
			gameOverLine.tag = line;
			// Each line is tagged with its own name and stands 0.1 wide and 10 tall at x = -2 or
			// 2, between the middle and its side's spawn points at x = ±4.5.
			gameOverLine.transform.position = new Vector3(line == "GameOverLeft" ? -2f : 2f, 0f, 0f);
			gameOverLine.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 10f);
		}

		TrashSpawner trash = new GameObject("TrashSpawner").AddComponent<TrashSpawner>();
		trash.Trashes = new List<GameObject>();
		trash.tempTrashes = new List<GameObject>();
		foreach (string piece in new[] { "Tomato", "Shoe", "Paper" }) {
			GameObject prefab = Child(prefabs, piece);
			prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(piece);
			trash.Trashes.Add(prefab);
		}
		#endregion

		#region Services
		new GameObject("AdsController").AddComponent<AdsController>();
		new GameObject("AdsHeyzap").AddComponent<AdsHeyzap>();
		new GameObject("AdsTapdaqOnBootup").AddComponent<AdsTapdaqOnBootup>();
		// The UILoadingIAP canvas built above, still inactive, becomes the purchase loading
		// screen.
		new GameObject("IAPController").AddComponent<IAPController>().loadingScreen = loadingIAP.gameObject;
		new GameObject("SocialController").AddComponent<SocialController>();
		new GameObject("ShareController").AddComponent<ShareController>();
		ReplayKitController replayKit = new GameObject("ReplayKitController").AddComponent<ReplayKitController>();
		// Both recording buttons are children of the game over canvas, so they show and hide with
		// it; only the start button gets an Image.
		replayKit.startRecordingButton = Child(gameOver.transform, "StartRecording");
		replayKit.startRecordingIcon = replayKit.startRecordingButton.AddComponent<Image>();
		replayKit.shareRecordingButton = Child(gameOver.transform, "ShareRecording");
		replayKit.recordingOnSprite = new Sprite("recording on");
		replayKit.recordingOffSprite = new Sprite("recording off");
		#endregion
	}

	#region Helpers
	/// <summary>
	/// SetParent keeps the new object's world position at the origin, so callers set any position
	/// afterwards, as the spawn points and mouth anchors do.
	/// </summary>
	static GameObject Child (Transform parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent);
		return child;
	}

	/// <summary>
	/// An animated canvas, hidden until UIController shows it.
	/// </summary>
	static T Canvas<T> (Transform ui, string name) where T : Component {
		GameObject canvas = Child(ui, name);
		canvas.AddComponent<Animator>();
		canvas.AddComponent<CanvasGroup>();
		// T's Awake runs inside AddComponent while the canvas is still active, before
		// SetActive(false) and before MainScene fills T's fields.
		T component = canvas.AddComponent<T>();
		canvas.SetActive(false);
		return component;
	}

	static Button Button (Component parent, string name, Action onClick) {
		GameObject buttonObject = Child(parent.transform, name);
		// Each button's sprite is named after its object, so Play gets "button Play". The listener
		// is the screen method passed in, and ButtonClickSound goes on the same object.
		buttonObject.AddComponent<Image>().sprite = new Sprite("button " + name);
		Button button = buttonObject.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		buttonObject.AddComponent<ButtonClickSound>();
		return button;
	}

	static ButtonBlink Blink (Button button) {
		ButtonBlink blink = button.gameObject.AddComponent<ButtonBlink>();
		blink.blinkOnSprite = new Sprite("blink on");
		blink.blinkOffSprite = new Sprite("blink off");
		return blink;
	}

	static Text Label (Component parent, string name) {
		return Child(parent.transform, name).AddComponent<Text>();
	}

	static AudioClip Clip (string name, float seconds) {
		// Length is seconds times 8000 samples, truncated: 0.5 s gives 4000 and 4 s gives 32000,
		// in one channel at 8000 Hz, not streamed.
		return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
	}

	static AudioClip[] Clips (float seconds, params string[] names) {
		return Array.ConvertAll(names, name => Clip(name, seconds));
	}

	/// <summary>
	/// A judge: the Animator, and the mouth with its anchors for the Idle, TapLeft and TapRight poses.
	/// </summary>
	static GameObject JudgeModel (Transform parent, string name) {
		GameObject model = Child(parent, name);
		model.AddComponent<Animator>();
		Child(model.transform, "Mouth").AddComponent<SpriteRenderer>().sprite = new Sprite("mouth");
		Transform anchors = Child(model.transform, "MouthPlaceholders").transform;
		// The three anchors share the name MouthAnchor and differ only in sibling order and x:
		// Idle at 0, TapLeft at -0.15 and TapRight at 0.15, all at local y 0.6.
		float[] anchorX = { 0f, -0.15f, 0.15f };
		foreach (float x in anchorX) {
			Child(anchors, "MouthAnchor").transform.localPosition = new Vector3(x, 0.6f, 0f);
		}
		return model;
	}

	/// <summary>
	/// The shop's lines for a locked judge, from the warden's requirements.
	/// </summary>
	static void Requirements (JudgePersonalInfo info, int id, string name, UnlockWarden warden) {
		info.Name = name.ToUpper();
		// Id 0 takes neither branch and gets only its name and the third line. For ids 1 to 7 the
		// warden's key picks the label: id 3 has key TOTAL_SCORE and value 250, giving "TOTAL
		// SCORE" and "250". A key other than the three listed here would throw
		// KeyNotFoundException.
		if (id >= 1 && id <= 7) {
			Dictionary<string, string> labels = new Dictionary<string, string> { { Prefs.HIGHSCORE, "BEST SCORE" }, { Prefs.TOTAL_SCORE, "TOTAL SCORE" }, { Prefs.GAMES_PLAYED, "GAMES PLAYED" } };
			info.FirstLineInfo = labels[warden.requirementKeys[id]];
			info.FirstLineValue = warden.requirementValues[id].ToString();
		} else if (id >= 8) {
			// With the warden's defaults, id 8 reads "SCORE 50", "IN A ROW" and "3 TIMES", and id
			// 9 reads "SCORE 100".
			info.SecondLineToGetInfo = "SCORE " + (id == 8 ? warden.tyroneScore : warden.charlesScore);
			info.SecondLineInARowInfo = "IN A ROW";
			info.SecondLineValue = warden.roundsInARow + " TIMES";
		}
		info.ThirdLineInfo = "OR UNLOCK ALL JUDGES";
	}

	/// <summary>
	/// A head: radius 0.5, its sprite and Animator on a child, and a looping noise.
	/// </summary>
	static GameObject Head (Transform parent, int index) {
		GameObject head = Child(parent, "Head " + index);
		// The radius 0.5 collider sits on the head's root, while the sprite and the Animator that
		// HeadSlot.anim points to sit on its Sprite child. Index 2 gives "Head 2", sprite "head 2"
		// and one 2 s clip "head noise 2" of 16000 samples.
		head.AddComponent<CircleCollider2D>().radius = 0.5f;
		GameObject sprite = Child(head.transform, "Sprite");
		sprite.AddComponent<SpriteRenderer>().sprite = new Sprite("head " + index);
		HeadSlot slot = head.AddComponent<HeadSlot>();
		slot.anim = sprite.AddComponent<Animator>();
		slot.noiseClips = Clips(2f, "head noise " + index);
		return head;
	}
	#endregion
}
