using UnityEngine;

/// <summary>
/// "MainMenu1": the camera (MainMenuCamera) slides between three panels along x: home (x 0), the
/// right panel (x 20: play page 1, upgrades, options, credits, leaderboards) and the far right
/// panel (x 40: play page 2, store purchases); each panel lies within the camera's view there.
/// The Z-Bucks balance and the notification move with the camera. Panels that ShowSection shows
/// later start hidden.
/// </summary>
public static class MainMenuScene
{
	const float Home = 0.0f;
	const float Right = 20.0f;
	const float FarRight = 40.0f;
	const float Z = -0.4f;

	public static void Build()
	{
		GameObject cameraObj = SceneParts.Camera("Main Camera");
		MainMenuCamera menu = cameraObj.AddComponent<MainMenuCamera>();
		menu.m_leftPos = new Vector3(Home, 0, -10);
		menu.m_rightPos = new Vector3(Right, 0, -10);
		menu.m_farRightPos = new Vector3(FarRight, 0, -10);
		// the touch dispatcher: sends FingerBegin/FingerEnd to the 3D signs under a finger
		cameraObj.AddComponent<FingerManager>().m_guiCamera = cameraObj.GetComponent<Camera>();

		// Home panel
		menu.m_mainPlay = SceneParts.Button("EZGUI-Button-Play", null, "Play", new Vector3(Home, 2, Z));
		menu.m_leaderboardsBtn = SceneParts.Button("EZGUI-Button-Leaderboards", null, "Leaderboards", new Vector3(Home, 1, Z));
		menu.m_mainOptions = SceneParts.Button("EZGUI-Button-Options", null, "Options", new Vector3(Home, 0, Z));
		menu.m_mainCredits = SceneParts.Button("EZGUI-Button-Credits", null, "Credits", new Vector3(Home, -1, Z));
		menu.m_mainInstructions = SceneParts.Button("EZGUI-Button-ZBucksSpend", null, "Upgrades", new Vector3(Home, -2, Z));
		menu.m_openFeintBtn = SceneParts.Button("EZGUI-Button-OpenFient", null, "OpenFeint", new Vector3(Home, -3, Z));

		// The Z-Bucks balance (ConstantObj writes it; achievements pulse it)
		GameObject zBucks = SceneParts.Label("ZBucksTotal", cameraObj, string.Empty, new Vector3(Home - 4, 3.5f, Z));
		zBucks.tag = "Z-BucksTotal";
		zBucks.AddComponent<Pulse>();
		menu.m_zBucksTotal = zBucks;

		// Right panel: back home, play page 1, options, credits
		menu.m_btnLeft1 = SceneParts.Button("EZGUI-Button-Back1", null, "Home", new Vector3(Right - 4, -3, Z));
		menu.m_btnRight1 = SceneParts.Button("EZGUI-Button-Forward1", null, "Next", new Vector3(Right + 4, -3, Z));
		menu.m_btnLevel1 = SceneParts.Button("EZGUI-Button-Level1", null, "Level 1", new Vector3(Right, 1, Z));
		menu.m_btnLevel2 = SceneParts.Button("EZGUI-Button-Level2", null, "Level 2", new Vector3(Right, -1, Z));
		menu.m_credits = SceneParts.Label("Credits", null, "Design, code, art and sound: Example Studio", new Vector3(Right, 0, Z));
		menu.m_effects = SceneParts.Label("SoundEffects", null, "Sound Effects", new Vector3(Right - 3, 2, Z));
		menu.m_music = SceneParts.Label("Music", null, "Music", new Vector3(Right - 3, 1, Z));
		menu.m_twitter = SceneParts.Button("EZGUI-Button-Twitter", null, "Twitter", new Vector3(Right + 3, 2, Z));
		menu.m_facebook = SceneParts.Button("EZGUI-Button-Facebook", null, "Facebook", new Vector3(Right + 3, 1, Z));
		menu.m_youtube = SceneParts.Button("EZGUI-Button-YouTube", null, "YouTube", new Vector3(Right + 3, 0, Z));
		menu.m_register = SceneParts.Button("EZGUI-Button-Register", null, "Register", new Vector3(Right + 3, -1, Z));
		OptionsController options = BuildOptions();
		menu.m_optionsContainer = options.gameObject;

		// Right panel: leaderboards
		GameObject leaderboards = SceneParts.Obj("LeaderboardsContainer", null, new Vector3(Right, 0, Z));
		menu.m_leaderboardsContainer = leaderboards;
		menu.m_highScoresList = BuildHighScores(leaderboards);

		// Right panel: Z-Bucks upgrades, with the buttons to the store and to free Z-Bucks
		GameObject guns = SceneParts.Obj("GunsContainer", null, new Vector3(Right, 0, Z));
		menu.m_gunsContainer = guns;
		menu.m_buyZBucks = SceneParts.Button("EZGUI-Button-ZBucksBuy", guns, "Buy Z-Bucks", new Vector3(Right + 4, 3, Z));
		GameObject freeZBucks = SceneParts.Button("EZGUI-Button-FreeZBucks", guns, "Free Z-Bucks", new Vector3(Right + 4, 2, Z));
		GameObject upgradesList = BuildShopList<ListUpgrades>("UpgradesList", guns);

		// Far right panel: play page 2 (tutorial), store purchases
		menu.m_btnLeft2 = SceneParts.Button("EZGUI-Button-Back2", null, "Back", new Vector3(FarRight - 4, -3, Z));
		menu.m_btnLevel3 = SceneParts.Button("EZGUI-Button-Tutorial", null, "Tutorial", new Vector3(FarRight, 0, Z));
		GameObject purchases = SceneParts.Obj("PurchasesContainer", null, new Vector3(FarRight, 0, Z));
		menu.m_purchasesContainer = purchases;
		GameObject purchasesList = BuildShopList<ListPurchases>("PurchasesList", purchases);

		// Shown later by ShowSection
		foreach (GameObject obj in new GameObject[] { menu.m_btnRight1, menu.m_btnLeft2, menu.m_btnLevel1, menu.m_btnLevel2,
			menu.m_btnLevel3, menu.m_credits, menu.m_effects, menu.m_music, menu.m_twitter, menu.m_facebook, menu.m_youtube,
			menu.m_register, leaderboards, guns, purchases })
		{
			SceneParts.Hide(obj);
		}

		GameObject notification = SceneParts.Tagged("Notification", "NotificationObj");
		notification.transform.parent = cameraObj.transform;
		notification.transform.position = new Vector3(Home, 3, Z);
		NotificationObj notificationObj = notification.AddComponent<NotificationObj>();
		notificationObj.m_background = SceneParts.Sprite("NotificationBackground", notification, new Vector3(Home, 3, Z));
		notificationObj.m_text = SceneParts.Label("NotificationText", notification, string.Empty, new Vector3(Home, 3, Z - 0.01f));

		GameObject tapJoy = SceneParts.Tagged("TapJoyController", "TapJoyController");
		TapJoyController tapJoyController = tapJoy.AddComponent<TapJoyController>();
		tapJoyController.m_showOffersBtn = freeZBucks;

		BuildXperia(menu, freeZBucks, upgradesList, purchasesList);

		// The older 3D buttons on the home panel (a material per state, pressed through their
		// colliders): a sign, Play (to the right panel) and Level 1 (straight into the game).
		// Their screen points: sign 858,523; Play 166,523; Level 1 166,384.
		SignButton<GUIButton>("Sign-Logo", "Logo", new Vector3(Home + 5, 2, Z));
		SignButton<PlayButton>("Sign-Play", "Play", new Vector3(Home - 5, 2, Z));
		SignButton<LevelButton>("Sign-Level1", "Level 1", new Vector3(Home - 5, 0, Z));

		// Decor: a flickering light and a walking figure
		GameObject menuLight = SceneParts.Sprite("MenuLight", null, new Vector3(Home + 3, 3, 1));
		SceneParts.Obj("Light", menuLight, new Vector3(Home + 3, 2, 0)).AddComponent<Light>();
		menuLight.AddComponent<MenuLight>();

		GameObject walker = SceneParts.Sprite("MenuZombie", null, new Vector3(Home - 3, -3, 2));
		walker.AddComponent<Animation>();
		MenuPath path = walker.AddComponent<MenuPath>();
		path.m_pathNodes = new GameObject[]
		{
			SceneParts.Obj("MenuPathNode1", null, new Vector3(Home - 3, -3, 2)),
			SceneParts.Obj("MenuPathNode2", null, new Vector3(Home + 3, -3, 2)),
			SceneParts.Obj("MenuPathNode3", null, new Vector3(Home + 3, -3, 6)),
			SceneParts.Obj("MenuPathNode4", null, new Vector3(Home - 3, -3, 6)),
		};
	}

	/// <summary>
	/// The graphics quality radio buttons (OptionsController); every child has a renderer, as
	/// EnableGUIChildren expects.
	/// </summary>
	static OptionsController BuildOptions()
	{
		GameObject container = SceneParts.Obj("OptionsContainer", null, new Vector3(Right, 0, Z));
		OptionsController options = container.AddComponent<OptionsController>();
		SceneParts.Label("GraphicsLabel", container, "Graphics", new Vector3(Right - 3, 0, Z));
		options.m_btnGraphicsLow = SceneParts.Control<UIRadioBtn>("EZGUI-Radio-Low", container, "Low", new Vector3(Right - 2, -1, Z)).gameObject;
		options.m_btnGraphicsMedium = SceneParts.Control<UIRadioBtn>("EZGUI-Radio-Medium", container, "Medium", new Vector3(Right - 1, -1, Z)).gameObject;
		options.m_btnGraphicsHigh = SceneParts.Control<UIRadioBtn>("EZGUI-Radio-High", container, "High", new Vector3(Right, -1, Z)).gameObject;
		options.m_graphicsNotSupported = SceneParts.Label("GraphicsNotSupported", container,
			"Higher settings are not supported on this device", new Vector3(Right - 1, -2, Z));
		return options;
	}

	/// <summary>
	/// The high-score list under a_container, with its loading icon and text and its row prefab.
	/// </summary>
	static GameObject BuildHighScores(GameObject a_container)
	{
		GameObject listObj = SceneParts.Obj("HighScoresList", a_container, new Vector3(Right, 0, Z));
		listObj.AddComponent<UIScrollList>();
		ListHighScores list = listObj.AddComponent<ListHighScores>();
		list.m_loadingIcon = SceneParts.Sprite("LoadingIcon", a_container, new Vector3(Right, 1, Z));
		list.m_loadingText = SceneParts.Label("LoadingText", a_container, "Loading ...", new Vector3(Right, 0, Z));

		// Rows are made where the list is
		Vector3 pos = listObj.transform.position;
		GameObject row = EngineHost.CreatePrefab("HighScoreRow");
		row.transform.position = pos;
		ListItemHighScore item = row.AddComponent<ListItemHighScore>();
		item.m_number = SceneParts.Label("Number", row, string.Empty, pos);
		item.m_name = SceneParts.Label("Name", row, string.Empty, pos);
		item.m_description = SceneParts.Label("Description", row, string.Empty, pos);
		list.m_listItem = row;
		return listObj;
	}

	/// <summary>
	/// An upgrade or purchase list (ListUpgrades/ListPurchases) under a_container, with the row
	/// prefabs for real and placeholder items.
	/// </summary>
	static GameObject BuildShopList<T>(string a_name, GameObject a_container) where T : MonoBehaviour
	{
		GameObject listObj = SceneParts.Obj(a_name, a_container, a_container.transform.position);
		listObj.AddComponent<UIScrollList>();
		T list = listObj.AddComponent<T>();
		GameObject row = ShopRow("ShopRow", listObj.transform.position);
		GameObject empty = ShopRow("ShopRowEmpty", listObj.transform.position);
		// The placeholder row is blank: no button text, no purchased mark
		ListItemUpgradeBtn blank = empty.GetComponent<ListItemUpgrade>().m_btnUpgrade.GetComponent<ListItemUpgradeBtn>();
		blank.GetComponent<UIButton>().Text = string.Empty;
		blank.m_purchasedIcon.GetComponent<SpriteText>().Text = string.Empty;
		ListUpgrades upgrades = list as ListUpgrades;
		if (upgrades)
		{
			upgrades.m_listItem = row;
			upgrades.m_listItemEmpty = empty;
		}
		ListPurchases purchases = list as ListPurchases;
		if (purchases)
		{
			purchases.m_listItem = row;
			purchases.m_listItemEmpty = empty;
		}
		return listObj;
	}

	// A row prefab (made where the list is): icon, name, description, cost and the buy button
	// with its purchased icon.
	static GameObject ShopRow(string a_name, Vector3 a_pos)
	{
		GameObject row = EngineHost.CreatePrefab(a_name);
		row.transform.position = a_pos;
		ListItemUpgrade item = row.AddComponent<ListItemUpgrade>();
		item.m_icon = SceneParts.Sprite("Icon", row, a_pos);
		item.m_name = SceneParts.Label("Name", row, string.Empty, a_pos);
		item.m_description = SceneParts.Label("Description", row, string.Empty, a_pos);
		item.m_cost = SceneParts.Label("Cost", row, string.Empty, a_pos);
		item.m_btnUpgrade = SceneParts.Button("BtnUpgrade", row, "Buy", a_pos);
		ListItemUpgradeBtn btn = item.m_btnUpgrade.AddComponent<ListItemUpgradeBtn>();
		btn.m_purchasedIcon = SceneParts.Label("PurchasedIcon", item.m_btnUpgrade, "Purchased", a_pos);
		btn.m_purchasedIcon.tag = "PurchasedIcon";
		return row;
	}

	/// <summary>
	/// The Xperia Play pad navigation: XperiaControlsMenu (tag XperiaController) with one button
	/// array per menu, in the order its index tables expect, and XperiaInput sending it the pad
	/// events.
	/// </summary>
	static void BuildXperia(MainMenuCamera a_menu, GameObject a_freeZBucks, GameObject a_upgradesList, GameObject a_purchasesList)
	{
		GameObject obj = SceneParts.Tagged("XperiaControlsMenu", "XperiaController");
		obj.AddComponent<AudioSource>();
		XperiaControlsMenu controls = obj.AddComponent<XperiaControlsMenu>();
		// 0 Play, 1 Leaderboards, 2 Options, 3 Credits, 4 upgrades (Pro-Membership), 5 OpenFeint
		controls.m_homeMenu = new GameObject[] { a_menu.m_mainPlay, a_menu.m_leaderboardsBtn, a_menu.m_mainOptions,
			a_menu.m_mainCredits, a_menu.m_mainInstructions, a_menu.m_openFeintBtn };
		// 0 Level 1, 1 forward to page 2, 2 back home
		controls.m_playMenu = new GameObject[] { a_menu.m_btnLevel1, a_menu.m_btnRight1, a_menu.m_btnLeft1 };
		// 0 tutorial, 1 back to page 1
		controls.m_playMenu2 = new GameObject[] { a_menu.m_btnLevel3, a_menu.m_btnLeft2 };
		controls.m_leaderBoardMenu = new GameObject[] { a_menu.m_btnLeft1 };
		// 0-2 graphics, 3-6 links, 7 back home
		OptionsController options = a_menu.m_optionsContainer.GetComponent<OptionsController>();
		controls.m_optionsMenu = new GameObject[] { options.m_btnGraphicsLow, options.m_btnGraphicsMedium, options.m_btnGraphicsHigh,
			a_menu.m_twitter, a_menu.m_facebook, a_menu.m_youtube, a_menu.m_register, a_menu.m_btnLeft1 };
		controls.m_creditsMenu = new GameObject[] { a_menu.m_btnLeft1 };
		// 0 free Z-Bucks, 1 to the store, 2-19 the upgrade rows (ListUpgrades adds them), 20 back home
		controls.m_zbucksMenu = new GameObject[21];
		controls.m_zbucksMenu[0] = a_freeZBucks;
		controls.m_zbucksMenu[1] = a_menu.m_buyZBucks;
		controls.m_zbucksMenu[20] = a_menu.m_btnLeft1;
		controls.m_zbucksItemList = a_upgradesList;
		// 0 back to the upgrades, 1-5 the store rows (ListPurchases adds them), 6 OpenFeint
		controls.m_purchaseMenu = new GameObject[7];
		controls.m_purchaseMenu[0] = a_menu.m_btnLeft2;
		controls.m_purchaseMenu[6] = a_menu.m_openFeintBtn;
		controls.m_purchaseItemList = a_purchasesList;

		// The pad event viewer (XperiaEventHandlerExample, top left) lists what the pad sends
		GameObject input = new GameObject("XperiaInput");
		input.AddComponent<XperiaEventHandlerExample>();
		input.AddComponent<XperiaInput>().m_eventHandlersObjects = new GameObject[] { obj, input };
	}

	// A 3D button drawn with its normal look; each look's image is the sign's text and state
	static T SignButton<T>(string a_name, string a_text, Vector3 a_pos) where T : GUIButton
	{
		GameObject obj = SceneParts.Sprite(a_name, null, a_pos);
		obj.AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.2f);
		T button = obj.AddComponent<T>();
		button.m_buttonNormal = Look(a_name, a_text, "normal");
		button.m_buttonOver = Look(a_name, a_text, "over");
		button.m_buttonDown = Look(a_name, a_text, "down");
		button.m_buttonDisabled = Look(a_name, a_text, "disabled");
		obj.renderer.sharedMaterial = button.m_buttonNormal;
		return button;
	}

	static Material Look(string a_name, string a_text, string a_state)
	{
		Material material = new Material();
		material.name = a_name + " " + a_state;
		material.mainTexture = new Texture2D(128, 64);
		material.mainTexture.name = a_state == "normal" ? a_text : a_text + " (" + a_state + ")";
		return material;
	}
}
