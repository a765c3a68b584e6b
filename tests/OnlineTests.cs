using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The online features against the web stand-in: a high score submitted from the score card and listed
/// on the main menu's leaderboards, the activation-code scene, TapJoy's free Z-Bucks, the upsell
/// screen and the trailer.
/// </summary>
public class OnlineTests : GameTestBase
{
	// Runs frames until a_done holds (or for a_seconds of game time), paced so that the web
	// stand-in's answers can arrive (RunUntil is not: a wait for nothing would pass before an
	// answer came); 10 s of real time at most.
	static void RunPacedUntil(Func<bool> a_done, float a_seconds = 1000)
	{
		Stopwatch watch = Stopwatch.StartNew();
		for (float t = 0; t < a_seconds && !a_done() && watch.Elapsed.TotalSeconds < 10; t += Dt)
		{
			EngineHost.Step(Dt);
			Thread.Sleep(2);
		}
	}

	[Fact]
	public void SubmittedScoreIsSavedAndListedOnTheLeaderboards()
	{
		string name = "Ann" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Run(5);
		Commands.Execute("tap Play");
		Run(1);
		Commands.Execute("tap Level 1");
		Run(12);
		Assert.Equal("Game", Application.loadedLevelName);
		ThePlayer.TakeDamage(100000);
		Run(3);
		Commands.Execute("tap PlayerName");
		Commands.Execute("type " + name);
		Commands.Execute("tap Submit");
		Run(1);
		Assert.Equal(name, PlayerPrefs.GetString("playername"));

		Commands.Execute("tap Try Again");
		Run(1);
		Assert.Equal(name, Commands.FindControl("PlayerName").Text);

		Commands.Execute("key Escape");
		Run(7);
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		Commands.Execute("tap Leaderboards");
		Assert.True(GameObject.Find("LoadingIcon").renderer.enabled);
		RunPacedUntil(() => Shown().Contains("[text] Name: " + name));
		Assert.Null(GameObject.Find("LoadingIcon"));
		List<string> screen = Shown();
		// One record: the PRESS of the tap submits and disables the card's input, so its TAP is not taken
		Assert.Single(screen.FindAll(line => line == "[text] Name: " + name));
		Assert.StartsWith("[text] Description: Waves: 1  Kills: 0  Accuracy: 0%  Cash: $", screen[screen.IndexOf("[text] Name: " + name) + 1]);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OfflineLeaderboardsAndFreeZBucksAskForAConnection()
	{
		// the phone started online and loses its connection in the menu
		Run(5);
		EngineHost.Reachability = iPhoneNetworkReachability.NotReachable;
		Commands.Execute("tap Leaderboards");
		Run(0.5f);
		Assert.Contains("[notice] Online Leader Boards requires an internet connection", Shown());
		Assert.False(GameObject.Find("LoadingText").renderer.enabled);

		Commands.Execute("tap Upgrades");
		Run(2);
		Commands.Execute("tap Free Z-Bucks");
		Run(0.5f);
		Assert.Contains("[notice] FREE Z-Bucks requires an internet connection", Shown());
		Assert.DoesNotContain("showOffers", AndroidDevice.Calls);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CodeSceneMovesStraightOnToTheTrailerAndItsExitQuits()
	{
		Run(5);
		Commands.Execute("load " + Scenes.CodeScene);
		// The form is drawn for the one frame before the trailer loads: Exit, no Submit while the fields are empty
		EngineHost.ClickGUI(new Vector2(712, 576));
		Run(Dt);
		Assert.Equal("Trailer", Application.loadedLevelName);
		Assert.Contains(EngineHost.LastGui, record => record.Kind == "Button" && record.Text == "Exit");
		Assert.DoesNotContain(EngineHost.LastGui, record => record.Text == "Submit");
		Assert.True(EngineHost.QuitRequested);
		Assert.False(PlayerPrefs.HasKey("activeCode"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EarnedTapJoyCurrencyIsCreditedOnce()
	{
		Run(5);
		Commands.Execute("tap Upgrades");
		Run(2);
		Commands.Execute("tap Free Z-Bucks");
		Run(Dt);
		Assert.Contains("showOffers", AndroidDevice.Calls);
		string user = AndroidDevice.Calls.Find(call => call.StartsWith("setUserID("));
		Web.AddEarned(user.Substring(10, user.Length - 11), 7);

		RunPacedUntil(() => Shown().Contains("[notice] You have been awarded 7 FREE Z-Bucks"));
		Assert.Contains("[text] ZBucksTotal: 22", Shown());
		// the next claims find nothing left
		RunPacedUntil(() => false, 35);
		Assert.Contains("[text] ZBucksTotal: 22", Shown());
		Assert.Equal(22.0f, PlayerPrefs.GetFloat("zBucks"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void NewUpsellShowsOnceFullScreenWithGetAppAndClose()
	{
		string id = "nag" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Web.SetNag(id, "http://store.example/full", "http://nag.example/" + id + ".png", true);
		try
		{
			RunPacedUntil(() => Application.loadedLevelName == "NagScene");
			Run(0.5f);
			Assert.Contains(EngineHost.LastGui, record => record.Kind == "DrawTexture" && record.Rect == new Rect(0, 0, 1024, 768));
			Assert.True(EngineHost.ClickGUIByText("Get App"));
			Run(Dt);
			Assert.Equal(new List<string> { "http://store.example/full" }, EngineHost.OpenedUrls);
			Assert.True(EngineHost.ClickGUIByText("Close"));
			Run(Dt);
			Assert.Equal("MainMenu1", Application.loadedLevelName);
			Assert.Equal(id, PlayerPrefs.GetString("m_nagID"));
			Assert.Empty(EngineHost.Errors);

			// the next start fetches the same id and stays on the menu
			EngineHost.Reset();
			Application.LoadLevel(Scenes.First);
			RunPacedUntil(() => false, 10);
			Assert.Equal("MainMenu1", Application.loadedLevelName);
		}
		finally
		{
			Web.SetNag(string.Empty, string.Empty, string.Empty, false);
		}
	}

	[Fact]
	public void TrailerPlaysTheMovieWhileTheMainMenuLoads()
	{
		Run(5);
		Commands.Execute("load Trailer");
		Run(Dt);
		Assert.Equal(new List<string> { "trailer.mp4" }, iPhoneUtils.PlayedMovies);
		Assert.Equal("MainMenu1", Application.loadedLevelName);
		Run(1);
		Assert.Contains("[button] Leaderboards", Shown());
		Assert.Empty(EngineHost.Errors);
	}
}
