/*
 * Drives whole game sessions through the scripted host and checks purchases, adverts and OpenFeint
 * by what the screen, saved prefs and the recorded plugin calls show afterwards. Tests first run
 * the splash, then tap through menus with Commands and advance time with Run or the local
 * PlayUntil loop. Restart starts a new session on the same prefs, so anything a test saves carries
 * into the next session. Purchases stay unpaid until a test calls IABAndroid.HostCompletePurchase,
 * which lets a test check the state both before and after payment.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Real-money purchases (billing stand-in: unpaid unless the test pays), remove adverts, banner
/// adverts between waves, achievements, the OpenFeint dashboard and the OpenFeint test panel.
/// </summary>
public class PurchasesTests : GameTestBase
{
	static readonly string RemoveAdverts = SplashScene.AppCode("removeadverts");

	static bool Visible(string a_tag)
	{
		return GameObject.FindWithTag(a_tag).renderer.enabled;
	}

	// The store row's buy button and purchased mark, as shown
	static bool[] Row(string a_name)
	{
		// Matches the row by the text of its name label and returns two flags: whether the buy
		// button is shown, and whether the purchased mark is shown.
		ListItemUpgrade row = Array.Find(UnityEngine.Object.FindObjectsOfType(typeof(ListItemUpgrade)),
			r => ((ListItemUpgrade)r).m_name.GetComponent<SpriteText>().Text == a_name) as ListItemUpgrade;
		return new bool[] { row.m_btnUpgrade.renderer.enabled, row.m_btnUpgrade.GetComponent<ListItemUpgradeBtn>().m_purchasedIcon.renderer.enabled };
	}

	static int Count(string a_call)
	{
		// Matches by prefix, so every createBanner call counts whatever its size and position
		// arguments.
		return AdMobAndroid.Calls.FindAll(c => c.StartsWith(a_call)).Count;
	}

	// A new session on the same saved prefs, with a_settings made before the splash loads
	void Restart(Action a_settings)
	{
		// Settings are applied after the reset and before the first scene loads, so the splash
		// sees them from its start; Run(6) then lets the splash finish.
		EngineHost.Reset();
		a_settings();
		Application.LoadLevel(Scenes.First);
		Run(6);
	}

	void OpenStore()
	{
		Commands.Execute("tap Upgrades");
		Run(1);
		Commands.Execute("tap Buy Z-Bucks");
		Run(1);
	}

	WaveController PlayLevel()
	{
		Run(6);
		Commands.Execute("tap Play");
		Run(1);
		Commands.Execute("tap Level 1");
		// Waits up to 60 seconds for the Game scene, after six seconds for the splash.
		RunUntil(() => Application.loadedLevelName == "Game", 60);
		return GameObject.FindWithTag("Scripts").GetComponent<WaveController>();
	}

	// Plays on until a_done (at most 5 minutes), every enemy falling to the player's shots as it comes
	void PlayUntil(Func<bool> a_done)
	{
		GameObject player = GameObject.FindWithTag("Player");
		// a_done is checked before each step. Every enemy still alive takes 1000 damage from the
		// player, so waves end as soon as they spawn. Running out of the 9000 steps fails the
		// assert below.
		for (int i = 0; i < 9000 && !a_done(); i++)
		{
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				AI ai = enemy.GetComponent<AI>();
				if (ai.m_health > 0)
				{
					ai.TakeDamage(1000, player, "normal");
				}
			}
			EngineHost.Step(Dt);
		}
		Assert.True(a_done());
	}

	[Fact]
	public void StoreAsksBillingWhichAnswersUnpaidUntilPaidThenPackAddsAndItemIsKept()
	{
		// Tapping a pack only sends the request: the total stays at the starting 15 and nothing is
		// saved for the pack.
		Run(6);
		OpenStore();
		Commands.Execute("tap 50 Z-Bucks");
		Run(0.5f);
		string pack = SplashScene.AppCode("doazbucks1");
		Assert.Equal(new string[] { pack }, IABAndroid.RequestedProducts);
		Assert.Equal("Processing Purchase ...", Notice());
		Assert.Equal("15", Label("Z-BucksTotal"));
		Assert.False(PlayerPrefs.HasKey(pack));

		// Once paid, 15 + 50 gives 65, and that total is both shown and saved under zBucks.
		IABAndroid.HostCompletePurchase(pack);
		Run(0.5f);
		Assert.Equal("65", Label("Z-BucksTotal"));
		Assert.Equal("50 Z-Bucks Purchased", Notice());
		Assert.Equal(65.0f, PlayerPrefs.GetFloat("zBucks"));
		// A pack stays buyable, never marked bought
		Assert.Equal(new bool[] { true, false }, Row("50 Z-Bucks"));

		// The doubler is a kept item: it is saved as 1, and its row hides the buy button and shows
		// the purchased mark.
		string doubler = SplashScene.AppCode("doazbucks6");
		IABAndroid.HostCompletePurchase(doubler);
		Run(0.5f);
		Assert.Equal(1, PlayerPrefs.GetInt(doubler));
		Assert.Equal(new bool[] { false, true }, Row("Double Z-Bucks"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void NewInstallRestoresOnceAndNoBillingOrOfflineSaysSo()
	{
		Run(6);
		// The first session restores transactions exactly once and marks the install as new.
		Assert.Single(IABAndroid.Calls.FindAll(c => c == "restoreTransactions"));
		Assert.Equal(1, PlayerPrefs.GetInt("NewInstall"));

		// With billing unsupported, the restarted session makes no restore call, and a store tap
		// only shows a notice.
		Restart(() => IABAndroid.BillingSupported = false);
		Assert.DoesNotContain("restoreTransactions", IABAndroid.Calls);
		OpenStore();
		Commands.Execute("tap Remove Adverts");
		Run(0.5f);
		Assert.Equal("In-App Billing is not supported on your device", Notice());

		// Offline, the tap requests no product and saves no purchase.
		Restart(() => EngineHost.Reachability = iPhoneNetworkReachability.NotReachable);
		OpenStore();
		Commands.Execute("tap Remove Adverts");
		Run(0.5f);
		Assert.Equal("An internet connect is required for In-App Purchases", Notice());
		Assert.Empty(IABAndroid.RequestedProducts);
		Assert.False(PlayerPrefs.HasKey(RemoveAdverts));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OddWavesFrom5ShowTheBannerAtTheDensityPositionRefreshedUntilTheWaveStarts()
	{
		// Density is set before the level loads, because the banner position is scaled by it.
		AdMobAndroid.ScreenDensity = 1.5f;
		WaveController waves = PlayLevel();
		// Waves 1 to 4 create no banner.
		PlayUntil(() => waves.GetWaveNum() == 4);
		Assert.Equal(0, Count("createBanner"));

		PlayUntil(() => AdMobAndroid.BannerShown);
		Assert.Equal(5, waves.GetWaveNum());
		Assert.Contains("init", AdMobAndroid.Calls);
		// Tablet banner centred at density 1.5: 512 - 234 * 1.5, 25 * 1.5
		Assert.Equal(new string[] { "refreshAd", "createBanner(tablet_468x60,161,37.5)" },
			AdMobAndroid.Calls.GetRange(AdMobAndroid.Calls.Count - 2, 2).ToArray());
		// During the advert pause the countdown reads 19, input is disabled and pausing shows no
		// resume button.
		Run(1);
		Assert.True(Visible("AdvertBackground") && Visible("AdvertPurchaseBtn"));
		Assert.Equal("Remove the adverts to support the game! Next wave starting in: 19",
			Label("AdvertText"));
		Assert.False(GameObject.FindWithTag("InputBtn").GetComponent<UIButton>().controlIsEnabled);
		Commands.Execute("tap Pause");
		Run(0.5f);
		Assert.False(Visible("ResumeBtn"));

		// Ten seconds later the banner has been created a second time. After nine more the wave
		// starts, the banner is gone and the indicator shows wave 5.
		Run(10);
		Assert.Equal(2, Count("createBanner"));
		Run(9);
		Assert.False(AdMobAndroid.BannerShown);
		Assert.False(Visible("AdvertText"));
		Assert.Equal("Wave 5", Label("WaveIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RemoveAdvertsButtonAsksTheStoreAndOncePaidNoBannerShows()
	{
		WaveController waves = PlayLevel();
		PlayUntil(() => AdMobAndroid.BannerShown);
		Commands.Execute("tap Remove Adverts");
		Run(0.5f);
		// The request alone leaves the banner up.
		Assert.Equal(new string[] { RemoveAdverts }, IABAndroid.RequestedProducts);
		Assert.True(AdMobAndroid.BannerShown);

		IABAndroid.HostCompletePurchase(RemoveAdverts);
		Run(0.5f);
		Assert.False(AdMobAndroid.BannerShown);
		Assert.False(Visible("AdvertBackground"));
		Assert.Equal(1, PlayerPrefs.GetInt(RemoveAdverts));

		// Once paid, the next odd wave creates no new banner, so the count stays at the one from
		// wave 5.
		PlayUntil(() => waves.GetWaveNum() == 7);
		Run(1);
		Assert.Equal(1, Count("createBanner"));
		Assert.False(Visible("AdvertBackground"));

		// the next game, with the purchase kept: no mask and no advert text from the start
		Restart();
		PlayLevel();
		Assert.False(Visible("AdvertBackground"));
		Assert.False(Visible("AdvertText"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ReachingWave2UnlocksItsAchievementOnceForOneZBuck()
	{
		WaveController waves = PlayLevel();
		PlayUntil(() => waves.GetWaveNum() == 2);
		// Wave 2 starts after the intermission
		Run(10.5f);
		Assert.Equal("Wave 2", Label("WaveIndicator"));
		Assert.Contains(1143212, OpenFeintAndroid.UnlockedAchievements);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement1143212"));
		// 15 to start, 1 for the wave, 1 for the achievement
		Assert.Equal("17", Label("Z-BucksTotal"));

		// A second unlock of the same achievement leaves the saved total at 17, so the reward is
		// paid only once.
		GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(1143212);
		Assert.Equal(17.0f, PlayerPrefs.GetFloat("zBucks"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OpenFeintButtonOpensTheDashboardOrSaysOffline()
	{
		Run(6);
		Commands.Execute("tap OpenFeint");
		Run(0.5f);
		// Online, the tap opens the dashboard.
		Assert.Contains("OpenDashboard", OpenFeintAndroid.Calls);

		Restart(() => EngineHost.Reachability = iPhoneNetworkReachability.NotReachable);
		Commands.Execute("tap OpenFeint");
		Run(0.5f);
		Assert.Equal("OpenFeint requires an internet connection", Notice());
		Assert.DoesNotContain("OpenDashboard", OpenFeintAndroid.Calls);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OpenFeintTestPanelCallsTheServiceAndShowsItsAnswer()
	{
		Application.LoadLevel("OpenFeintExample");
		Run(0.5f);
		// Each tap gets 0.2 seconds, so the last three recorded calls match the three buttons in
		// order.
		foreach (string button in new string[] { "Open OpenFeint Dashboard", "Achievement +1%", "GetAchievementById" })
		{
			Commands.Execute("tap " + button);
			Run(0.2f);
		}
		Assert.Equal("OpenDashboard", OpenFeintAndroid.Calls[OpenFeintAndroid.Calls.Count - 3]);
		Assert.Equal("IncreaseAchievementPercentage(1022502,1)", OpenFeintAndroid.Calls[OpenFeintAndroid.Calls.Count - 2]);
		Assert.StartsWith("InGameNotification(#0 (0 points) - () is not secret, not unlocked and 1",
			OpenFeintAndroid.Calls[OpenFeintAndroid.Calls.Count - 1]);
		Assert.Empty(EngineHost.Errors);
	}
}
