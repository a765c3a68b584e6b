using UnityEngine;

/// <summary>
/// The first scene: the splash image that fades in and moves on, and the objects that live
/// through all scenes (DontDestroyOnLoad): ConstantObj with the shop items, InAppPurchases and the
/// billing plugin's manager, NagScreen and the OpenFeint object. The splash is loaded once, so each
/// is made once.
/// </summary>
public static class SplashScene
{
	/// <summary>
	/// Where NagScreen fetches its advert data (a made-up host; the WWW setting sends it to the
	/// local web stand-in, which answers by file name).
	/// </summary>
	public const string NagDataUrl = "http://nag.example/" + GameWebServer.NagDataFile;

	public static void Build()
	{
		SceneParts.Camera("Main Camera");

		// The splash image; its material colour fades in
		GameObject splash = SceneParts.Sprite("SplashScreen", null, new Vector3(0, 0, 0));
		SplashScreen splashScreen = splash.AddComponent<SplashScreen>();
		// Non-empty, so the splash moves on (to m_nextScene on this platform)
		splashScreen.m_loadLevel = Scenes.CodeScene;

		BuildConstantObj();

		GameObject inApp = SceneParts.Tagged("InAppPurchases", "InAppPurchases");
		InAppPurchases inAppPurchases = inApp.AddComponent<InAppPurchases>();
		// Shipped build: purchases go to the store (the billing stand-in)
		inAppPurchases.m_testMode = false;
		inAppPurchases.m_tmpPhoneAdvert = new Texture2D(320, 50);
		inAppPurchases.m_tmpPhoneAdvertPC = new Texture2D(320, 50);
		inAppPurchases.m_tmpTabletAdvert = new Texture2D(468, 60);
		inAppPurchases.m_tmpTabletAdvertPC = new Texture2D(468, 60);
		// The billing plugin's manager: the store's answers reach the game through it
		GameObject billing = new GameObject("IABAndroidManager");
		billing.AddComponent<IABAndroidManager>();
		Object.DontDestroyOnLoad(billing);

		GameObject nag = SceneParts.Tagged("NagScreen", "NagScreen");
		NagScreen nagScreen = nag.AddComponent<NagScreen>();
		nagScreen.m_nagDataURL = NagDataUrl;
		nagScreen.m_debug = false;

		GameObject openFeint = SceneParts.Tagged("OpenFeintDOA", "OpenfeintObj");
		openFeint.AddComponent<OpenFeintDOA>();
		openFeint.AddComponent<OpenFeintController>();
	}

	/// <summary>
	/// ConstantObj with the Z-Bucks upgrades (m_items) and the store items (m_itemsPurchases). The
	/// item objects are its children, so they live as long as it does.
	/// </summary>
	static void BuildConstantObj()
	{
		GameObject constant = SceneParts.Tagged("ConstantObj", "ConstantObj");
		ConstantObj constantObj = constant.AddComponent<ConstantObj>();

		GameObject sound = SceneParts.Obj("PurchasedSound", constant, Vector3.zero);
		sound.AddComponent<AudioSource>();

		// Z-Bucks upgrades: name, code, cost, description. The codes are the ones the game
		// scripts check (Player, Gun/Drop/Projectile, GunBox, EntryPoint); "unlockshotgun" and
		// "unlockrocket" are the codes of the locked wall guns (BuyGun.m_purchaseCode).
		constantObj.m_items = new GameObject[]
		{
			Item(constant, sound, "Sprinting", "sprinting", 10, "Sprint after running forward for a moment", true, false, 0),
			Item(constant, sound, "Armor", "armor", 15, "Start every game with 50 armor", true, false, 0),
			Item(constant, sound, "Instant Cash", "instantcash", 5, "Start every game with $300", true, false, 0),
			Item(constant, sound, "Double Ammo", AppCode("doubleammo"), 20, "Double the ammo from guns and drops", true, false, 0),
			Item(constant, sound, "Gun Box x2", "randomBoxX2", 10, "The gun box stays for several buys", true, false, 0),
			Item(constant, sound, "Quick Repair", "quickrepair", 5, "Repair the barricades faster", true, false, 0),
			Item(constant, sound, "Shotgun", "unlockshotgun", 10, "Unlock the shotgun on the wall", true, false, 0),
			Item(constant, sound, "Rocket Launcher", "unlockrocket", 25, "Unlock the rocket launcher on the wall", true, false, 0),
			Item(constant, sound, "empty", "empty", 0, string.Empty, true, false, 0),
		};

		// Store items (real money): the cost is the shown price
		constantObj.m_itemsPurchases = new GameObject[]
		{
			Item(constant, sound, "50 Z-Bucks", AppCode("doazbucks1"), 0.99f, "50 Z-Bucks to spend on upgrades", false, true, 50),
			Item(constant, sound, "150 Z-Bucks", AppCode("doazbucks2"), 1.99f, "150 Z-Bucks to spend on upgrades", false, true, 150),
			Item(constant, sound, "500 Z-Bucks", AppCode("doazbucks3"), 4.99f, "500 Z-Bucks to spend on upgrades", false, true, 500),
			Item(constant, sound, "Remove Adverts", AppCode("removeadverts"), 0.99f, "No more adverts between waves", false, false, 0),
			Item(constant, sound, "Double Z-Bucks", AppCode("doazbucks6"), 1.99f, "Earn 2 Z-Bucks per wave instead of 1", false, false, 0),
			Item(constant, sound, "empty", "emptypurchase", 0, string.Empty, false, false, 0),
		};
	}

	static GameObject Item(GameObject a_parent, GameObject a_sound, string a_name, string a_code, float a_cost, string a_description,
		bool a_virtualCurrency, bool a_consumable, float a_amount)
	{
		GameObject obj = SceneParts.Obj("Item-" + a_name, a_parent, Vector3.zero);
		ItemObj item = obj.AddComponent<ItemObj>();
		item.m_name = a_name;
		item.m_purchaseCode = a_code;
		item.m_cost = a_cost;
		item.m_description = a_description;
		item.m_virtualCurrency = a_virtualCurrency;
		item.m_consumable = a_consumable;
		item.m_amountToAddToVirtualCurrency = a_amount;
		item.m_audioPurchased = a_sound;
		return obj;
	}

	/// <summary>
	/// A store-style product code: the application id the scripts use (taken from
	/// InGameMenu.m_purchaseCodeRemoveAdverts, which ends in ".removeadverts") plus a_suffix.
	/// </summary>
	public static string AppCode(string a_suffix)
	{
		string removeAdverts = new InGameMenu().m_purchaseCodeRemoveAdverts;
		return removeAdverts.Substring(0, removeAdverts.LastIndexOf('.') + 1) + a_suffix;
	}
}
