using UnityEngine;
using Xunit;

/// <summary>
/// Scene objects that keep or remove themselves by platform, the screen turning with the phone,
/// and the main menu's older 3D buttons.
/// </summary>
public class PlatformTests : GameTestBase
{
	[Fact]
	public void OnAPhoneTheSwitchButtonStaysAndTheScreenTurnsOnPcTheyGo()
	{
		EnterLevel();
		Assert.Contains("[button] Switch", Shown());
		Assert.False(iPhoneKeyboard.autorotateToPortrait);
		Play("turn right", "wait 0.1");
		Assert.Equal(iPhoneScreenOrientation.LandscapeRight, iPhoneSettings.screenOrientation);
		Play("turn left", "wait 0.1");
		Assert.Equal(iPhoneScreenOrientation.LandscapeLeft, iPhoneSettings.screenOrientation);

		EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		Restart();
		EnterLevel();
		Assert.DoesNotContain("[button] Switch", Shown());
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
		// by touch
		Play("touch 166 523 0", "wait " + Dt);
		Assert.Contains("[image] Sign-Play: Play (down)", Shown());
		Play("up 0", "wait 1");
		Assert.Contains("[button] Home", Shown());

		// by mouse
		Play("tap Home", "wait 1");
		Press(166, 523);
		Assert.Contains("[image] Sign-Play: Play (down)", Shown());
		Assert.Contains("[button] Play", Shown());
		EngineHost.MouseUp(0);
		Play("wait 1");
		Assert.Contains("[button] Home", Shown());

		Play("tap Home", "wait 1");
		Assert.Contains("[image] Sign-Play: Play", Shown());
		Press(166, 384);
		Assert.Contains("[image] Sign-Level1: Level 1 (down)", Shown());
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		EngineHost.MouseUp(0);
		Play("wait " + Dt);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
