using UnityEngine;
using Xunit;

/// <summary>
/// The Xperia Play (R800i) in a level and in the main menu: the slider, the rear touchpad and the
/// pad buttons as the start types them, against what the screen shows.
/// </summary>
public class XperiaTests : GameTestBase
{
	[Fact]
	public void SlidOpenInALevelThePadsMoveAimAndFireStartPausesAndTheDpadWalksTheMenu()
	{
		Xperia(true);
		EnterLevel();
		Run(0.5f);
		Assert.DoesNotContain("[stick] ThumbLeft", Shown());
		Assert.DoesNotContain("[stick] ThumbRight", Shown());

		// left pad forward: the player walks up the screen (+z)
		Play("pad 180 80", "wait 0.5", "padup", "wait 0.2");
		Assert.True(ThePlayer.transform.position.z > 2);

		// right pad from its centre to the right: the player turns right and fires as the finger moves
		Play("pad 786 180 1", "wait 0.2");
		for (int x = 800; x < 860; x += 10)
		{
			Play("paddrag " + x + " 180 1", "wait 0.1");
		}
		Play("padup 1", "wait 0.2");
		Assert.True(ThePlayer.transform.forward.x > 0.9f);
		Assert.Contains("[text] AmmoIndicator: 10 / -", Shown());

		Play("key Return");
		Assert.Contains("[button] Resume (pulsing)", Shown());
		Play("key DownArrow");
		Assert.Contains("[button] Main Menu (pulsing)", Shown());
		Play("key UpArrow", "key JoystickButton0", "wait 0.2");
		Assert.DoesNotContain("[button] Resume", Shown());
		Assert.Equal(1f, Time.timeScale);

		Play("slide closed", "wait 0.2");
		Assert.Contains("[stick] ThumbLeft", Shown());
		Assert.Contains("[stick] ThumbRight", Shown());

		// sliding open while the left stick walks: the player stops and the D-pad walks him
		Play("touch 150 150 0", "wait 0.1", "drag 150 250 0", "wait 0.3", "slide open", "wait 0.1", "up 0", "wait 0.1");
		float z = ThePlayer.transform.position.z;
		Play("wait 0.5");
		Assert.Equal(z, ThePlayer.transform.position.z, 1);
		Play("hold UpArrow", "wait 0.5", "letgo UpArrow");
		Assert.True(ThePlayer.transform.position.z > z + 1);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OnAnotherPhoneThePadAndItsButtonsDoNothingAndTheSticksStay()
	{
		AndroidDevice.SliderOpen = true;
		EnterLevel();
		Run(0.5f);
		Play("pad 180 80", "wait 0.5", "padup", "key Return", "wait 0.2");
		Assert.Equal(0f, ThePlayer.transform.position.z);
		Assert.DoesNotContain("[button] Resume", Shown());
		Assert.Contains("[stick] ThumbLeft", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AtAWallGunTheOpenPadShowsTheSquareHintAndSquareTriesToBuy()
	{
		Xperia(true);
		EnterLevel();
		Run(0.5f);
		// the D-pad walks the player to the uzi on the east wall
		Play("hold UpArrow", "wait 0.5", "letgo UpArrow", "hold RightArrow", "wait 1.5", "letgo RightArrow", "key JoystickButton1", "wait 0.2");
		Assert.Contains("[text] Instructions: Press SQUARE to Purchase", Shown());
		Assert.DoesNotContain("[button] Buy", Shown());
		// no cash yet
		Assert.True(GameObject.FindWithTag("Scripts").GetComponent<BuyBtn>().m_audioNotEnoughCash.audio.isPlaying);

		// closing the slider hides the hint (the Buy button comes with the next buy point)
		Play("slide closed", "wait 0.2");
		Assert.DoesNotContain("[text] Instructions: Press SQUARE to Purchase", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MainMenuLoadedWithTheSliderOpenTakesThePadsAndShowsItsEvents()
	{
		Xperia(true);
		Run(5);
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		Assert.Contains("[button] Play (pulsing)", Shown());
		Assert.Contains("[gui Label] Phone slid open", Shown());

		Play("key DownArrow", "key DownArrow");
		Assert.Contains("[button] Options (pulsing)", Shown());
		Assert.Contains("[gui Label] DownArrowButton pressed", Shown());
		Play("key JoystickButton0", "wait 1");
		Assert.Contains("[radio] Low (selected) (pulsing)", Shown());

		Play("slide closed", "wait 0.2");
		Assert.Contains("[radio] Low (selected)", Shown());
		Assert.Contains("[gui Label] Phone slid closed", Shown());
		Assert.Empty(EngineHost.Errors);
	}
}
