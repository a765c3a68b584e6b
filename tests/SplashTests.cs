using UnityEngine;
using Xunit;

/// <summary>
/// The splash scene as the first scene holds it: fade in, hold, then the main menu.
/// </summary>
public class SplashTests : GameTestBase
{
	float SplashAlpha()
	{
		return GameObject.Find("SplashScreen").renderer.material.GetColor("_Color").a;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FadesInHoldsThreeSecondsThenLoadsTheMainMenu(bool a_savedActiveCode)
	{
		if (a_savedActiveCode)
		{
			PlayerPrefs.SetString("activeCode", "saved");
		}
		EngineHost.Step(Dt);
		Assert.InRange(SplashAlpha(), 0.01f, 0.1f);
		Run(0.25f);
		Assert.InRange(SplashAlpha(), 0.5f, 0.7f);
		Run(0.3f);
		Assert.Equal(1f, SplashAlpha());

		Run(2.8f);
		Assert.Equal(Scenes.First, Application.loadedLevelName);
		Run(0.4f);
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
