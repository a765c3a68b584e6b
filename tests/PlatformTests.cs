using UnityEngine;
using Xunit;
using static XperiaTests;

/// <summary>
/// Scene objects that keep or remove themselves by platform, the screen turning with the phone,
/// and the main menu's older 3D buttons.
/// </summary>
public class PlatformTests : GameTestBase
{
	void LoadGame()
	{
		Run(1);
		Application.LoadLevel("Game");
		Run(0.5f);
	}

	[Fact]
	public void OnAPhoneTheSwitchButtonStaysAndTheScreenTurnsOnPcTheyGo()
	{
		LoadGame();
		Assert.Contains("[button] Switch", Screen());
		Assert.False(iPhoneKeyboard.autorotateToPortrait);
		Play("turn right", "wait 0.1");
		Assert.Equal(iPhoneScreenOrientation.LandscapeRight, iPhoneSettings.screenOrientation);
		Play("turn left", "wait 0.1");
		Assert.Equal(iPhoneScreenOrientation.LandscapeLeft, iPhoneSettings.screenOrientation);

		EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		Restart();
		LoadGame();
		Assert.DoesNotContain("[button] Switch", Screen());
		Play("turn right", "wait 0.1");
		Assert.Equal(iPhoneScreenOrientation.LandscapeLeft, iPhoneSettings.screenOrientation);
		Assert.Empty(EngineHost.Errors);
	}

	// Mouse button 0 down on a screen point for a frame, then up
	static void Press(float a_x, float a_y)
	{
		EngineHost.MouseMove(new Vector2(a_x, a_y));
		EngineHost.MouseDown(0);
		Play("wait " + Dt);
	}

	[Fact]
	public void TheOlderMenuButtonsShowTheirDownLookWhilePressedAndActOnRelease()
	{
		Run(5);
		Press(166, 523);
		Assert.Contains("[image] Sign-Play: Play (down)", Screen());
		Assert.Contains("[button] Play", Screen());
		EngineHost.MouseUp(0);
		Play("wait 1");
		Assert.Contains("[button] Home", Screen());

		Play("tap Home", "wait 1");
		Assert.Contains("[image] Sign-Play: Play", Screen());
		Press(166, 384);
		Assert.Contains("[image] Sign-Level1: Level 1 (down)", Screen());
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		EngineHost.MouseUp(0);
		Play("wait " + Dt);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
