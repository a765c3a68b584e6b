/*
 * Drives the main menu from a fresh start through the test base's commands and checks what is
 * shown. Every test first runs five seconds so that the splash gives way to MainMenu1 before any
 * tap. On-screen controls are read as sorted text lines and compared with expected lists built the
 * same way. The camera's x position shows which panel is in view: 0 for home, 20 for the next
 * panel and 40 for the one after. PlayerPrefs and EngineHost settings made before Restart carry
 * into the next start, which lets a test check what was saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu (MainMenu1) as the start builds it: its panels, the Z-Bucks balance and shop,
/// the options, and the way into a level and back out.
/// </summary>
public class MenuTests : GameTestBase
{
	// Taps a control by name or text, then lets the camera slide (18 units a second, 20 a panel).
	void Tap(string a_control)
	{
		Commands.Execute("tap " + a_control);
		// One panel's slide takes 20 / 18 ≈ 1.11 s, so 1.5 s lets it finish before the next
		// assertion.
		Run(1.5f);
	}

	// The EZ GUI buttons and radio buttons on screen, sorted.
	static List<string> Controls()
	{
		// Text and image lines are dropped. Duplicates are kept, so repeated "Buy" rows each
		// count. Ordinal sorting makes the comparison ignore the order the controls are drawn in.
		List<string> controls = Shown().FindAll(t_line => t_line.StartsWith("[button]") || t_line.StartsWith("[radio]"));
		controls.Sort(StringComparer.Ordinal);
		return controls;
	}

	static List<string> Buttons(params string[] a_texts)
	{
		// Builds the expected lines with the same prefix and the same ordinal sort as Controls, so
		// Assert.Equal can compare the two lists item by item.
		List<string> buttons = new List<string>(Array.ConvertAll(a_texts, t_text => "[button] " + t_text));
		buttons.Sort(StringComparer.Ordinal);
		return buttons;
	}

	// The buy button of the shop row named a_name.
	static GameObject BuyButton(string a_name)
	{
		// Matches on the row's displayed name text and returns the first row that matches. If no
		// row matches, it returns null and the caller fails as soon as it uses the button.
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(ListItemUpgrade)))
		{
			ListItemUpgrade row = (ListItemUpgrade)obj;
			if (row.m_name.GetComponent<SpriteText>().Text == a_name)
			{
				return row.m_btnUpgrade;
			}
		}
		return null;
	}

	[Fact]
	public void HomeButtonsOpenTheirPanelsAndTheArrowsPageThrough()
	{
		Run(5);
		Transform menuCamera = Camera.main.transform;
		List<string> home = Buttons("Play", "Leaderboards", "Options", "Credits", "Upgrades", "OpenFeint");
		Assert.Equal(home, Controls());

		Tap("Play");
		// Play slides one panel (x = 20), and Next slides one more (x = 40).
		Assert.Equal(20f, menuCamera.position.x);
		Assert.Equal(Buttons("Home", "Level 1", "Level 2", "Next"), Controls());
		Tap("Next");
		Assert.Equal(40f, menuCamera.position.x);
		Assert.Equal(Buttons("Back", "Tutorial"), Controls());
		Tap("Back");
		Assert.Equal(Buttons("Home", "Level 1", "Level 2", "Next"), Controls());
		Tap("Home");
		Assert.Equal(0f, menuCamera.position.x);
		Assert.Equal(home, Controls());

		// "Instructions": the upgrades, then the store's purchases list
		Tap("Upgrades");
		// The eight Buy entries are one per upgrade row, and all of them carry the same text.
		Assert.Equal(Buttons("Home", "Buy Z-Bucks", "Free Z-Bucks", "Buy", "Buy", "Buy", "Buy", "Buy", "Buy", "Buy", "Buy"), Controls());
		Assert.Contains("[text] Name: Sprinting", Shown());
		Tap("Buy Z-Bucks");
		Assert.Equal(40f, menuCamera.position.x);
		Assert.Contains("[text] Name: Remove Adverts", Shown());
		Assert.Equal(Buttons("Back", "Buy", "Buy", "Buy", "Buy", "Buy"), Controls());
		Tap("Back");
		Tap("Home");

		Tap("Options");
		Assert.Equal(20f, menuCamera.position.x);
		Assert.Contains("[button] Twitter", Controls());
		Assert.Contains("[radio] Low (selected)", Controls());
		Tap("Home");
		Tap("Credits");
		Assert.Equal(Buttons("Home"), Controls());
		Assert.Contains("[text] Credits: Design, code, art and sound: Example Studio", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ZBucksAre15OnAFirstRunSavedOnEveryChangeAndRestoredOnTheNextStart()
	{
		Run(5);
		Assert.Equal("15", Label("Z-BucksTotal"));
		Assert.Equal(15f, PlayerPrefs.GetFloat("zBucks"));

		Tap("Upgrades");
		Tap("Instant Cash");
		// Instant Cash costs 5 here: 15 − 5 = 10. Both the label and the saved float follow at
		// once.
		Assert.Equal("10", Label("Z-BucksTotal"));
		Assert.Equal(10f, PlayerPrefs.GetFloat("zBucks"));
		Assert.Empty(EngineHost.Errors);

		// A new start with the same PlayerPrefs shows the balance saved before it.
		Restart();
		Run(5);
		Assert.Equal("10", Label("Z-BucksTotal"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BuyingAnUpgradeSpendsZBucksMarksTheRowAndTakesEffectInALevel()
	{
		// Seeded before the menu loads so that the balance reads 30.
		PlayerPrefs.SetFloat("zBucks", 30);
		Run(5);
		Tap("Upgrades");
		GameObject buy = BuyButton("Instant Cash");
		Tap("Instant Cash");
		Assert.Equal("Instant Cash Upgrade Purchased", Notice());
		Assert.Equal(1, PlayerPrefs.GetInt("instantcash"));
		Assert.False(buy.renderer.enabled);
		Assert.True(buy.GetComponent<ListItemUpgradeBtn>().m_purchasedIcon.renderer.enabled);
		// 30 − 5 (Instant Cash) leaves 25, and Double Ammo leaves the 5 the next step finds, so it
		// costs 20.
		Tap("Double Ammo");

		// 25 with 5 left: refused, nothing changes
		Tap("Rocket Launcher");
		Assert.Equal("You don't have enough Z-BUCKs for this upgrade", Notice());
		Assert.Equal("5", Label("Z-BucksTotal"));
		// A refused purchase writes no key.
		Assert.False(PlayerPrefs.HasKey("unlockrocket"));

		// Instant cash: the level starts with $300; double ammo leaves the pistol's reserve infinite
		Tap("Home");
		Tap("Play");
		Tap("Level 1");
		// Eleven seconds cover the Loading scene before Game (five, then six more, in the loading
		// test below).
		Run(11);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("$300", Label("CashTotal"));
		Assert.Equal("12 / -", Label("AmmoIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OptionsSaveTheGraphicsTierOnlyUpToTheDevicesAndOpenTheLinks()
	{
		// A 1024x768 tablet other than the Cardhu is judged "low"
		Run(5);
		Tap("Options");
		List<string> options = Buttons("Home", "Register", "Twitter", "Facebook", "YouTube");
		// Buttons sorted only the button lines, so the list is sorted again after the radio lines
		// are added.
		options.AddRange(new string[] { "[radio] Low (selected)", "[radio] N/A (disabled)", "[radio] N/A (disabled)" });
		options.Sort(StringComparer.Ordinal);
		Assert.Equal(options, Controls());
		Assert.Contains("[text] GraphicsNotSupported: Higher settings are not supported on this device", Shown());
		// Tapping a disabled tier leaves the saved tier at "low".
		Tap("N/A");
		Assert.Equal("low", PlayerPrefs.GetString("graphicSpecs"));

		// No frames run between taps, and each link is recorded in the order it was tapped.
		foreach (string link in new string[] { "Register", "Twitter", "Facebook", "YouTube" })
		{
			Commands.Execute("tap " + link);
		}
		Assert.Equal(new string[] { "http://www.game.example", "http://twitter.com/examplestudio", "http://www.facebook.com/ExampleGame",
			"http://www.youtube.com/examplestudio" }, EngineHost.OpenedUrls);
		Assert.Empty(EngineHost.Errors);

		// The Cardhu runs "high": every tier can be chosen, and the level's player wears its skin
		EngineHost.DeviceModel = "NVIDIA Cardhu";
		Restart();
		Run(5);
		Tap("Options");
		Tap("Medium");
		Assert.Equal("medium", PlayerPrefs.GetString("graphicSpecs"));
		Assert.Contains("[radio] Medium (selected)", Controls());
		Assert.Contains("[radio] High", Controls());
		Tap("Home");
		Tap("Play");
		Tap("Level 1");
		Run(11);
		Player player = ThePlayer;
		// Checks that the skin uses the very material object chosen for the medium tier.
		Assert.Same(player.m_materialMedium, player.m_modelSkin.renderer.sharedMaterial);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LevelsLoadThroughTheirLoadingScreensAndThePauseMenuAndBackKeyLeadBackToTheMenu()
	{
		Run(5);
		Tap("Play");
		Commands.Execute("tap Level 1");
		Run(5);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.InRange(GameObject.Find("ProgressBar").GetComponent<UIProgressBar>().width, 4.5f, 5.5f);
		Texture upsell1 = GameObject.Find("AdvertUpsell1").renderer.material.mainTexture;
		Assert.NotNull(upsell1);
		// The two advert slots show different textures.
		Assert.NotSame(upsell1, GameObject.Find("AdvertUpsell2").renderer.material.mainTexture);
		Run(6);
		Assert.Equal("Game", Application.loadedLevelName);

		Tap("Pause");
		Tap("Main Menu");
		// Leaving a level goes through the LoadingToMainMenu scene before MainMenu1.
		Assert.Equal("LoadingToMainMenu", Application.loadedLevelName);
		Run(5);
		Assert.Equal("MainMenu1", Application.loadedLevelName);

		Tap("Play");
		Tap("Next");
		Commands.Execute("tap Tutorial");
		Run(4);
		Assert.Equal("Tutorial", Application.loadedLevelName);

		// The back key while paused: the loading screen starts time again
		Tap("Pause");
		// Pausing stops game time.
		Assert.Equal(0f, Time.timeScale);
		Commands.Execute("hold Escape");
		Run(0.5f);
		Commands.Execute("letgo Escape");
		Assert.Equal("LoadingToMainMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Run(6.5f);
		Assert.Equal("MainMenu1", Application.loadedLevelName);

		// On the menu the back key quits
		Commands.Execute("hold Escape");
		Run(0.5f);
		// Escape is never let go here. Holding it for half a second on the menu is enough to
		// request the quit.
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheScoreCardsExitLeadsBackToTheMenu()
	{
		Run(5);
		Tap("Play");
		Tap("Level 1");
		Run(11);
		// Standing still, the player is overrun
		RunUntil(() => Shown().Contains("[button] Ignore"), 120);
		// The score card's Ignore is tapped first, and then its Main Menu button.
		Tap("Ignore");
		Tap("Main Menu");
		Assert.Equal("LoadingToMainMenu", Application.loadedLevelName);
		Run(6.5f);
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
