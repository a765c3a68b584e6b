using UnityEngine;
using Xunit;

/// <summary>
/// The Tutorial level: its areas and the first spawn open page sequences that pause the game,
/// Next or Cross walks them, the finish page follows all of them, and its score card, walked with
/// the D-pad.
/// </summary>
public class TutorialTests : GameTestBase
{
	const string Page = "[image] TutorialImage: Tutorial page ";

	static bool PageShown()
	{
		return Shown().Contains("[button] Next");
	}

	[Fact]
	public void FromTheMenuTheFirstStepsOpenTheInitPagesWhichPauseUntilNextPassesTheLast()
	{
		Run(5);
		Play("tap Play", "wait 1", "tap Next", "wait 1", "tap Tutorial", "wait 5");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Play("touch 150 150", "wait 0.1", "drag 150 250", "wait 0.5", "up");
		Assert.Contains(Page + "init (touch)", Shown());
		Assert.Equal(0f, Time.timeScale);

		Play("tap Next");
		Assert.Contains(Page + "init.1", Shown());
		Play("tap Next");
		Assert.Contains(Page + "init.2 (touch)", Shown());
		Assert.Equal(0f, Time.timeScale);
		Play("tap Next", "wait " + Dt);
		// the sticks come back a few frames after the page closes, each time
		Assert.DoesNotContain("[stick] ThumbLeft", Shown());
		Play("wait 0.2");
		Assert.False(PageShown());
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[stick] ThumbLeft", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	// Holds a D-pad key for a_seconds of play; Cross passes every page on the way, and the key is
	// pressed again after each (a page's pause lets go of the pad)
	static void Walk(string a_key, float a_seconds)
	{
		Play("hold " + a_key);
		for (float t = 0; t < a_seconds; t += Dt)
		{
			Play("wait " + Dt);
			if (PageShown())
			{
				while (PageShown())
				{
					Play("key JoystickButton0");
				}
				Play("letgo " + a_key, "wait " + Dt, "hold " + a_key);
			}
		}
		Play("letgo " + a_key);
	}

	[Fact]
	public void WithThePadOpenThePagesShowItAndAfterAllSequencesTheFinishPageShows()
	{
		Xperia(true);
		Run(1);
		Application.LoadLevel("Tutorial");
		Run(0.5f);
		Play("hold UpArrow", "wait 0.4");
		Assert.Contains(Page + "init (Xperia)", Shown());

		// the uzi, along to the shotgun, the gun box and the door; then the first spawn's pages
		Walk("UpArrow", 0.1f);
		Walk("RightArrow", 1.3f);
		Walk("UpArrow", 0.6f);
		Walk("LeftArrow", 2.7f);
		Walk("UpArrow", 0.3f);
		Walk("RightArrow", 1.3f);
		for (int i = 0; i < 900 && !Shown().Contains(Page + "finish"); i++)
		{
			Play(PageShown() ? "key JoystickButton0" : "wait " + Dt);
		}
		Assert.Contains(Page + "finish", Shown());
		Assert.Equal(0f, Time.timeScale);
		Play("key JoystickButton0");
		Assert.False(PageShown());
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheTutorialScoreCardShowsTheNoteInsteadOfTheSubmitFormAndTheDpadWalksIt()
	{
		Xperia(true);
		Run(1);
		Application.LoadLevel("Tutorial");
		Run(0.2f);
		Player player = ThePlayer;
		for (int i = 0; i < 60 * 30 && !player.GetIsDead(); i++)
		{
			Play(PageShown() ? "key JoystickButton0" : "wait " + Dt);
		}
		Play("wait 3");
		Assert.Contains("[text] HighScoreNote: When you play the real levels (not this tutorial), you can submit high scores online and also earn z-Bucks per wave!", Shown());
		Assert.DoesNotContain("[button] Submit", Shown());

		Play("key DownArrow");
		Assert.Contains("[button] Main Menu (pulsing)", Shown());
		Play("key UpArrow");
		Assert.Contains("[button] Try Again (pulsing)", Shown());
		Play("key DownArrow", "key JoystickButton0");
		Assert.Equal("LoadingToMainMenu", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
