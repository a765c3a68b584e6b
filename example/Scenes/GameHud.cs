using UnityEngine;

/// <summary>
/// The Game level's screen: the orthographic GUI camera and, in front of it, the on-screen
/// thumbsticks (their colliders take the touches), the EZ GUI buttons and labels the scripts find by
/// tag, the pause menu, the score card, the advert banner parts, the power-up icons, the Xperia Play
/// objects and (in the Tutorial) the tutorial overlay. The HUD sits far above the level: one unit is
/// one pixel of a 1024x768 screen, positions are given in screen pixels from the bottom left.
/// </summary>
internal static class GameHud
{
	const float CentreY = 1000.0f;

	public static GameObject Build(GameObject a_scripts, GameObject a_mainCamera, bool a_tutorial)
	{
		GameObject guiCamera = SceneParts.Tagged("GUICamera", "GUICamera");
		guiCamera.transform.position = new Vector3(0, CentreY, -10);
		Camera camera = guiCamera.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 384;
		camera.depth = 1;
		camera.cullingMask = 1 << GamePrefabs.LayerGui;

		// Offsets from the screen centre; InGameGUIRatio scales them on other aspect ratios
		GameObject hud = SceneParts.Obj("HUD", null, new Vector3(0, CentreY, 0));
		hud.layer = GamePrefabs.LayerGui;

		// The sticks: OnMouse*/Finger* reach them through their colliders
		GameObject thumbLeft = Element("ThumbLeft", "ThumbLeft", hud, 150, 150);
		GamePrefabs.Box(thumbLeft, new Vector3(220, 220, 10), false);
		thumbLeft.AddComponent<ThumbLeft>().m_thumbRightDrag = new Texture2D(64, 64);
		GameObject thumbRight = Element("ThumbRight", "ThumbRight", hud, 874, 150);
		GamePrefabs.Box(thumbRight, new Vector3(220, 220, 10), false);
		thumbRight.AddComponent<ThumbRight>().m_thumbLeftDrag = new Texture2D(64, 64);
		// Placed over the right stick by its Start; shown instead of it for the drop weapons
		Button("DropBtn", "DropBtn", hud, 874, 150, "Drop").AddComponent<DropBtn>();

		// the touch dispatcher: sends FingerBegin/FingerMove/FingerEnd/FingerCancel to the
		// colliders under each finger on the GUI camera (the thumbsticks, the tutorial button)
		GameObject fingers = SceneParts.Obj("FingerDispatcher", guiCamera, guiCamera.transform.position);
		fingers.layer = GamePrefabs.LayerGui;
		fingers.AddComponent<FingerManager>().m_guiCamera = guiCamera.GetComponent<Camera>();

		Button("InputBtn", "InputBtn", hud, 874, 330, "Buy");
		Button("PauseGameBtn", "PauseGameBtn", hud, 980, 724, "Pause");
		GameObject changeWeapon = Button("ChangeWeapon", "ChangeWeapon", hud, 220, 700, "Switch");
		changeWeapon.AddComponent<MobileControl>();

		// Weapon slots and ammo, cash, Z-Bucks, health and armour
		Scaled(Element("GunSlot1", "GunSlot1", hud, 70, 700));
		Scaled(Element("GunSlot2", "GunSlot2", hud, 150, 700));
		Scaled(Label("AmmoIndicator", "AmmoIndicator", hud, 70, 650, "0 / 0"));
		Scaled(Element("CashIcon", "CashIcon", hud, 820, 700));
		GameObject cash = Scaled(Label("CashTotal", "CashTotal", hud, 890, 700, "$0"));
		cash.AddComponent<Pulse>().m_timerToPulseFor = 0.5f;
		GameObject zBucks = Scaled(Label("Z-BucksTotal", "Z-BucksTotal", hud, 890, 650, "0"));
		zBucks.AddComponent<Pulse>().m_timerToPulseFor = 0.5f;
		Bar("HealthBar", hud, 512, 740);
		Bar("ArmorBar", hud, 512, 715);

		// Wave number and the intermission countdown
		Label("WaveIndicator", "WaveIndicator", hud, 512, 690, "Wave 1");
		GameObject waveDisplay = Button("WaveDisplay", "WaveDisplay", hud, 512, 500, "Wave Starting in ");
		Child("Shadow", waveDisplay, 512, 496);

		// What the buy button buys
		GameObject announcement = Label("Announcement", "Announcement", hud, 512, 250, string.Empty);
		Child("Background", announcement, 512, 250);

		// Pause menu
		GameObject menu = SceneParts.Tagged("InGameMenu", "InGameMenu");
		menu.AddComponent<InGameMenu>().m_mainCamera = a_mainCamera;
		Element("MenuBackground", "MenuBackground", hud, 512, 384);
		Child("Label", Button("ResumeBtn", "ResumeBtn", hud, 512, 430, "Resume"), 512, 430);
		Child("Label", Button("MainMenuBtn", "MainMenuBtn", hud, 512, 340, "Main Menu"), 512, 340);

		BuildScoreCard(hud);

		// Advert banner parts (between waves), hidden until ShowBanner; the remove-adverts purchase button
		Element("AdvertBackground", "AdvertBackground", hud, 512, 384).renderer.enabled = false;
		Label("AdvertText", "AdvertText", hud, 512, 200, "Remove the adverts to support the game!").renderer.enabled = false;
		Button("AdvertPurchaseBtn", "AdvertPurchaseBtn", hud, 512, 120, "Remove Adverts").AddComponent<VersionController>();
		// Starts hidden: Adverts finds it only after its first HideBanner
		Element("AdvertUpsell", "AdvertUpsell", hud, 512, 420).renderer.enabled = false;

		// Power-ups: their icons show while they last
		GameObject drops = SceneParts.Tagged("ObjectDropController", "ObjectDropController");
		ObjectDropController dropController = drops.AddComponent<ObjectDropController>();
		dropController.m_dropObjects = GamePrefabs.Get().m_dropObjects;
		dropController.m_iconBulletTime = Element("IconBulletTime", null, hud, 40, 600);
		dropController.m_iconInstantKill = Element("IconInstantKill", null, hud, 40, 540);

		BuildXperia(hud);

		if (a_tutorial)
		{
			BuildTutorialOverlay(a_scripts, hud);
		}
		return guiCamera;
	}

	static void BuildScoreCard(GameObject a_hud)
	{
		GameObject card = Element("ScoreCard", "ScoreCard", a_hud, 512, 384);
		ScoreCard scoreCard = card.AddComponent<ScoreCard>();
		scoreCard.m_killsStat = Stat("Kills", card, 600, 560);
		scoreCard.m_wavesStat = Stat("Waves", card, 600, 520);
		scoreCard.m_accuracyStat = Stat("Accuracy", card, 600, 480);
		scoreCard.m_cashStat = Stat("Cash", card, 600, 440);
		GameObject container = Child("ZBucksContainer", card, 600, 400);
		scoreCard.m_zBucksContainer = container;
		scoreCard.m_zBucksIcon = Child("ZBucksIcon", container, 560, 400);
		scoreCard.m_zBucksMadeText = Label("ZBucksMadeText", null, container, 420, 400, "Z-Bucks made:");
		scoreCard.m_zBucksMadeAmount = Stat("ZBucksMadeAmount", container, 600, 400);
		scoreCard.m_highScoreNote = Label("HighScoreNote", null, card, 512, 300, string.Empty);

		// Name entry and submit / ignore; the card shows try again and exit after either
		GameObject input = Child("InputContainer", card, 512, 340);
		scoreCard.m_inputContainer = input;
		GameObject playerName = Label("PlayerName", null, input, 450, 340, string.Empty);
		playerName.AddComponent<UITextField>();
		scoreCard.m_playerNameObj = playerName;
		Button("SubmitScoreBtn", "SubmitScoreBtn", input, 620, 340, "Submit");
		Button("IgnoreSubmitScoreBtn", "IgnoreSubmitScoreBtn", input, 740, 340, "Ignore");
		Child("Label", Button("TryAgainBtn", "TryAgainBtn", card, 400, 220, "Try Again"), 400, 220);
		Child("Label", Button("ExitToMenuBtn", "ExitToMenuBtn", card, 624, 220, "Main Menu"), 624, 220);
	}

	// Xperia Play: the slide-out pad's controls (nothing reaches them on other devices) and the
	// hint overlay for the pad buttons
	static void BuildXperia(GameObject a_hud)
	{
		GameObject xperia = SceneParts.Tagged("XperiaController", "XperiaController");
		xperia.AddComponent<AudioSource>();
		XperiaControls controls = xperia.AddComponent<XperiaControls>();
		controls.m_xperiaPlayControlsEnabled = new AudioClip("XperiaControlsEnabled", 0.5f);
		controls.m_xperiaPlayControlsDisabled = new AudioClip("XperiaControlsDisabled", 0.5f);
		xperia.AddComponent<XperiaInput>().m_eventHandlersObjects = new GameObject[] { xperia };

		GameObject pad = SceneParts.Tagged("XperiaPlayPad", "XperiaPlayPad");
		pad.transform.parent = a_hud.transform;
		pad.transform.position = Px(512, 160);
		pad.layer = GamePrefabs.LayerGui;
		Child("PS_But_Square_Off", pad, 470, 160);
		Child("PS_But_Cross_Off", pad, 554, 160);
		GameObject instructions = Label("Instructions", null, pad, 512, 200, string.Empty);
		XperiaPlayPad playPad = pad.AddComponent<XperiaPlayPad>();
		playPad.m_instructionsObj = instructions;
		playPad.m_ignoreObjects = new GameObject[] { instructions };
	}

	// The tutorial pages: background, image (28 page textures), text and the Next button
	static void BuildTutorialOverlay(GameObject a_scripts, GameObject a_hud)
	{
		TutorialController tutorial = a_scripts.AddComponent<TutorialController>();
		tutorial.m_background = Element("TutorialBackground", null, a_hud, 512, 384);
		Element("TutorialImage", "TutorialImage", a_hud, 512, 420);
		tutorial.m_text = Label("TutorialText", null, a_hud, 512, 250, string.Empty);
		tutorial.m_next = Button("TutorialNextBtn", null, a_hud, 870, 120, "Next");
		Child("Label", tutorial.m_next, 870, 120);
		// Page images in TutorialController's order: touch pages, then Xperia Play and other versions
		string[] pages = { "init (touch)", "init.1", "init.2 (touch)", "weapon", "weapon.1 (touch)", "weapon.2", "weapon.3",
			"entry", "entry.1", "entry.2", "door", "door.1 (touch)", "door.2", "shotgun", "shotgun.1", "random", "random.1",
			"finish", "intro", "init (Xperia)", "init.2 (Xperia)", "weapon.1 (Xperia)", "door.1 (Xperia)", "moveon",
			"init (other)", "init.2 (other)", "weapon.1 (other)", "door.1 (other)" };
		tutorial.m_tutorialImageTextures = new Texture2D[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			tutorial.m_tutorialImageTextures[i] = new Texture2D(512, 256);
			tutorial.m_tutorialImageTextures[i].name = "Tutorial page " + pages[i];
		}

		// The full-screen "tap to clear" quad, inactive (nothing in src activates it); it lies behind
		// the sticks so their touches reach them
		GameObject clear = Element("TutorialBtn", "TutorialBtn", a_hud, 512, 384);
		clear.transform.localPosition = clear.transform.localPosition + new Vector3(0, 0, 5);
		clear.renderer.enabled = false;
		GamePrefabs.Box(clear, new Vector3(1024, 768, 1), false);
		clear.AddComponent<TutorialButtonClear>();
	}

	// ---- parts ----

	static Vector3 Px(float a_x, float a_y)
	{
		return new Vector3(a_x - 512, CentreY + a_y - 384, 0);
	}

	static GameObject Element(string a_name, string a_tag, GameObject a_parent, float a_x, float a_y)
	{
		GameObject obj = SceneParts.Sprite(a_name, a_parent, Px(a_x, a_y));
		if (a_tag != null)
		{
			obj.tag = a_tag;
		}
		obj.layer = GamePrefabs.LayerGui;
		return obj;
	}

	static GameObject Child(string a_name, GameObject a_parent, float a_x, float a_y)
	{
		return Element(a_name, null, a_parent, a_x, a_y);
	}

	static GameObject Label(string a_name, string a_tag, GameObject a_parent, float a_x, float a_y, string a_text)
	{
		GameObject obj = Element(a_name, a_tag, a_parent, a_x, a_y);
		obj.AddComponent<SpriteText>().Text = a_text;
		return obj;
	}

	static GameObject Button(string a_name, string a_tag, GameObject a_parent, float a_x, float a_y, string a_text)
	{
		GameObject obj = Element(a_name, a_tag, a_parent, a_x, a_y);
		obj.AddComponent<UIButton>().Text = a_text;
		return obj;
	}

	// A score card figure that pulses while it counts up
	static GameObject Stat(string a_name, GameObject a_parent, float a_x, float a_y)
	{
		GameObject obj = Label(a_name, null, a_parent, a_x, a_y, "0");
		Pulse pulse = obj.AddComponent<Pulse>();
		pulse.m_scaleMax = 1.2f;
		return obj;
	}

	// A progress bar with its frame, fill and icon (Player hides all of the armour bar's parts)
	static void Bar(string a_tag, GameObject a_parent, float a_x, float a_y)
	{
		GameObject bar = Scaled(Element(a_tag, a_tag, a_parent, a_x, a_y));
		bar.AddComponent<UIProgressBar>().SetSize(10, 0.75f);
		Child("Frame", bar, a_x, a_y);
		Child("Fill", bar, a_x, a_y);
		Child("Icon", bar, a_x - 140, a_y);
	}

	// The GUI camera's fixed height fits the rows to any screen; on a wider screen they move out
	// sideways by the difference in aspect (InGameGUIRatio's swap mode, x only)
	static GameObject Scaled(GameObject a_obj)
	{
		InGameGUIRatio ratio = a_obj.AddComponent<InGameGUIRatio>();
		ratio.m_swapOnResChange = true;
		ratio.m_scaleY = false;
		return a_obj;
	}
}
