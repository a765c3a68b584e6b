using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The Xperia Play (R800i) in a level and in the main menu: the slider, the rear touchpad and the
/// pad buttons as the start types them, against what the screen shows.
/// </summary>
public class XperiaTests : GameTestBase
{
	internal static List<string> Screen()
	{
		return ScreenPrinter.Collect();
	}

	internal static void Xperia(bool a_sliderOpen)
	{
		EngineHost.DeviceModel = "Sony Ericsson R800i";
		AndroidDevice.SliderOpen = a_sliderOpen;
	}

	internal static void Play(params string[] a_commands)
	{
		foreach (string command in a_commands)
		{
			Commands.Execute(command);
		}
	}

	internal static Transform Player()
	{
		return GameObject.FindWithTag("Player").transform;
	}

	void LoadGame()
	{
		Run(1);
		Application.LoadLevel("Game");
		Run(1);
	}

	[Fact]
	public void SlidOpenInALevelThePadsMoveAimAndFireStartPausesAndTheDpadWalksTheMenu()
	{
		Xperia(true);
		LoadGame();
		Assert.DoesNotContain("[stick] ThumbLeft", Screen());
		Assert.DoesNotContain("[stick] ThumbRight", Screen());

		// left pad forward: the player walks up the screen (+z)
		Play("pad 180 80", "wait 0.5", "padup", "wait 0.2");
		Assert.True(Player().position.z > 2);

		// right pad from its centre to the right: the player turns right and fires as the finger moves
		Play("pad 786 180 1", "wait 0.2");
		for (int x = 800; x < 860; x += 10)
		{
			Play("paddrag " + x + " 180 1", "wait 0.1");
		}
		Play("padup 1", "wait 0.2");
		Assert.True(Player().forward.x > 0.9f);
		Assert.Contains("[text] AmmoIndicator: 10 / -", Screen());

		Play("key Return");
		Assert.Contains("[button] Resume (pulsing)", Screen());
		Play("key DownArrow");
		Assert.Contains("[button] Main Menu (pulsing)", Screen());
		Play("key UpArrow", "key JoystickButton0", "wait 0.2");
		Assert.DoesNotContain("[button] Resume", Screen());
		Assert.Equal(1f, Time.timeScale);

		Play("slide closed", "wait 0.2");
		Assert.Contains("[stick] ThumbLeft", Screen());
		Assert.Contains("[stick] ThumbRight", Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OnAnotherPhoneThePadAndItsButtonsDoNothingAndTheSticksStay()
	{
		AndroidDevice.SliderOpen = true;
		LoadGame();
		Play("pad 180 80", "wait 0.5", "padup", "key Return", "wait 0.2");
		Assert.Equal(0f, Player().position.z);
		Assert.DoesNotContain("[button] Resume", Screen());
		Assert.Contains("[stick] ThumbLeft", Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AtAWallGunTheOpenPadShowsTheSquareHintAndSquareTriesToBuy()
	{
		Xperia(true);
		LoadGame();
		// the D-pad walks the player to the uzi on the east wall
		Play("hold UpArrow", "wait 0.5", "letgo UpArrow", "hold RightArrow", "wait 1.5", "letgo RightArrow", "key JoystickButton1", "wait 0.2");
		Assert.Contains("[text] Instructions: Press SQUARE to Purchase", Screen());
		Assert.DoesNotContain("[button] Buy", Screen());
		// no cash yet
		Assert.True(GameObject.FindWithTag("Scripts").GetComponent<BuyBtn>().m_audioNotEnoughCash.audio.isPlaying);

		// closing the slider hides the hint (the Buy button comes with the next buy point)
		Play("slide closed", "wait 0.2");
		Assert.DoesNotContain("[text] Instructions: Press SQUARE to Purchase", Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MainMenuLoadedWithTheSliderOpenTakesThePadsAndShowsItsEvents()
	{
		Xperia(true);
		Run(5);
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		Assert.Contains("[button] Play (pulsing)", Screen());
		Assert.Contains("[gui Label] Phone slid open", Screen());

		Play("key DownArrow", "key DownArrow");
		Assert.Contains("[button] Options (pulsing)", Screen());
		Assert.Contains("[gui Label] DownArrowButton pressed", Screen());
		Play("key JoystickButton0", "wait 1");
		Assert.Contains("[radio] Low (selected) (pulsing)", Screen());

		Play("slide closed", "wait 0.2");
		Assert.Contains("[radio] Low (selected)", Screen());
		Assert.Contains("[gui Label] Phone slid closed", Screen());
		Assert.Empty(EngineHost.Errors);
	}
}
