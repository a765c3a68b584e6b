using UnityEngine;
using Xunit;

/// <summary>
/// The start: the splash leads to the main menu, which shows the first-run Z-Bucks balance, and
/// Play then Level 1 reach the loading screen.
/// </summary>
public class StartTests : GameTestBase
{
	[Fact]
	public void SplashLeadsToMainMenuWithBalance15ThenLevel1Loads()
	{
		Run(1);
		Assert.Equal(Scenes.First, Application.loadedLevelName);

		Run(5);
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		Assert.Equal("15", Label("Z-BucksTotal"));

		Commands.Execute("tap Play");
		Run(1);
		Commands.Execute("tap Level 1");
		Run(0.5f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
