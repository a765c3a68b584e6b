/*
 * Drives level 1 through the test host and checks what a player would see and keep. Each test may
 * first buy an item, change the culture or set the screen size, and then starts the level. It then
 * advances game time, issues touch, tap and typing commands, and asserts on the lines in Shown(),
 * on Time.timeScale, on PlayerPrefs values and on the loaded level name. Drop tests reach the
 * level's ObjectDropController through its tag, then either narrow its drop table or instantiate
 * one of its drop prefabs just above the player. Every test ends by checking that the host logged
 * no errors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1 around the fight: repairing barricades, power-ups, the pause menu, game over and
/// the score card, the lights and effects, the HUD on other screens.
/// </summary>
public class LevelTests : LevelTestBase
{
	/// <summary>
	/// The expected times are the barricade's 50 points (the 50/50 shown afterwards) divided by 15,
	/// about 3.33 s, or by 37.5 with Quick Repair, about 1.33 s. The check allows 0.2 s either way.
	/// </summary>
	[Theory]
	[InlineData(false, 50 / 15.0f)]
	[InlineData(true, 50 / 37.5f)]
	public void StandingAtABrokenBarricadeRepairsItForCashShowingItsBars(bool a_quickRepair, float a_seconds)
	{
		if (a_quickRepair)
		{
			// The purchase is made before StartLevel, so the level starts with it in effect.
			Buy("Quick Repair");
		}
		StartLevel();
		RunUntil(() => Barricade("Lobby_West").IsBroken(), 40);
		WalkTo(new Vector3(-17.5f, 1, 0));
		// Timing starts only after the walk, so the measured span covers the repair itself.
		float start = Time.time;
		Assert.Contains("[seen] barricade Lobby_West: broken", Shown());
		Run(0.2f);
		Assert.Contains("[gui Label] Fixing", Shown());
		Assert.Contains("[gui DrawTexture] BarricadeRepair", Shown());

		RunUntil(() => !Barricade("Lobby_West").IsBroken(), 5);
		Assert.InRange(Time.time - start, a_seconds - 0.2f, a_seconds + 0.2f);
		// One more frame is run before the full 50/50 reading is expected.
		Run(Dt);
		Assert.Contains("[seen] barricade Lobby_West: 50/50", Shown());
		Run(0.2f);
		Assert.Contains("[gui DrawTexture] BarricadeHealth", Shown());
		// The HUD test shows $0 at the start of a level, so this whole $25 comes from the repair.
		Assert.Contains("[text] CashTotal: $25", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// The lookup by tag runs on every use, so it always finds the controller of the level that is
	/// loaded now.
	/// </summary>
	static ObjectDropController Drops
	{
		get { return GameObject.FindWithTag("ObjectDropController").GetComponent<ObjectDropController>(); }
	}

	// Fires straight up the screen for a_seconds
	void Fire(float a_seconds)
	{
		// The stick is touched and given one frame before it is pushed, and after a_seconds it is
		// lifted with the "up 1" command.
		Commands.Execute("touch " + RightStick);
		Run(Dt);
		Push(RightStick, Vector3.forward);
		Run(a_seconds);
		Commands.Execute("up 1");
		Run(Dt);
	}

	[Fact]
	public void AKilledEnemyDropsBulletTimeAndWalkingIntoItSlowsTimeWithItsIcon()
	{
		StartLevel();
		// This level's drop table: bullet time, every time
		Drops.m_dropObjects = new GameObject[] { Drops.m_dropObjects[0] };
		Drops.m_dropPercentage = 100;
		// The magnum kills with one shot, well before the enemy reaches the player
		ThePlayer.SwitchWeapons(4);
		// The first enemy is let within 9 units, and it must still be more than 6 away, so the
		// shots start before it reaches the player.
		RunUntil(() => Enemies().Count > 0 && (Enemies()[0].transform.position - ThePlayer.transform.position).magnitude < 9, 60);
		Assert.True((Enemies()[0].transform.position - ThePlayer.transform.position).magnitude > 6);
		Shoot(() => !UnityEngine.Object.FindObjectOfType(typeof(ObjectDropType)), 10);
		Vector3 drop = ((Component)UnityEngine.Object.FindObjectOfType(typeof(ObjectDropType))).transform.position;
		// The drop must lie within 0.1 units, measured on the ground plane (x and z), of a dead
		// enemy.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(AI)), t_ai => ((AI)t_ai).IsDead() &&
			new Vector2(drop.x - ((AI)t_ai).transform.position.x, drop.z - ((AI)t_ai).transform.position.z).magnitude < 0.1f);
		Assert.DoesNotContain("[image] IconBulletTime", Shown());

		WalkTo(drop, 1.5f);
		// Walking onto the drop must remove it from view as it is picked up.
		Assert.Empty(Seen("PowerUp_BulletTime"));
		Assert.Contains("[image] IconBulletTime", Shown());
		Assert.Equal(0.4f, Time.timeScale);
		// It lasts 5 seconds of game time: 12.5 at 0.4
		float start = Time.realtimeSinceStartup;
		RunUntil(() => Time.timeScale == 1, 14);
		// Time.realtimeSinceStartup is unaffected by timeScale, so 5 game seconds at 0.4 take 12.5
		// real seconds. The range allows for frame steps.
		Assert.InRange(Time.realtimeSinceStartup - start, 12.0f, 12.6f);
		Assert.DoesNotContain("[image] IconBulletTime", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MaxAmmoRefillsBothWeaponsAndInstantKillMakesEveryHitKill()
	{
		StartLevel();
		Fire(1);
		ThePlayer.SwitchWeapons(1);
		Fire(1);
		// After firing both weapons, the full 30 / 180 reading must be gone before the drop is
		// tested.
		Assert.DoesNotContain("[text] AmmoIndicator: 30 / 180", Shown());

		// Dropped where the player stands
		UnityEngine.Object.Instantiate(Drops.m_dropObjects[1], ThePlayer.transform.position + new Vector3(0, 4.5f, 0), Quaternion.identity);
		Run(0.2f);
		Assert.Contains("[text] AmmoIndicator: 30 / 180", Shown());
		Commands.Execute("tap Switch");
		Run(0.2f);
		// After the switch, the other weapon shows a full 12 with no reserve ("-").
		Assert.Contains("[text] AmmoIndicator: 12 / -", Shown());

		RunUntil(() => Enemies().Count > 0 && (Enemies()[0].transform.position - ThePlayer.transform.position).magnitude < 12, 60);
		AI enemy = Enemies()[0];
		UnityEngine.Object.Instantiate(Drops.m_dropObjects[2], ThePlayer.transform.position + new Vector3(0, 4.5f, 0), Quaternion.identity);
		Run(0.2f);
		Assert.Contains("[image] IconInstantKill", Shown());
		float health = enemy.m_health;
		// Shooting stops at the first hit that changes the health. Instant kill must take it
		// straight to 0.
		Shoot(() => enemy.m_health == health, 10, enemy);
		Assert.Equal(0f, enemy.m_health);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// While paused, two seconds pass but the countdown stays at 10. After Resume, one second takes
	/// it to 9.
	/// </summary>
	[Fact]
	public void PauseStopsTimeAndHidesTheSticksResumeGoesOnAndMainMenuLeaves()
	{
		StartLevel();
		Commands.Execute("tap Pause");
		Run(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("[button] Wave Starting in 10 (disabled)", Shown());
		Assert.Contains("[button] Resume", Shown());
		Assert.Contains("[button] Main Menu", Shown());
		Assert.Contains("[image] MenuBackground", Shown());
		Assert.DoesNotContain("[stick] ThumbLeft", Shown());
		Assert.DoesNotContain("[stick] ThumbRight", Shown());

		Commands.Execute("tap Resume");
		Run(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[button] Wave Starting in 9 (disabled)", Shown());
		Assert.Contains("[stick] ThumbLeft", Shown());
		Assert.Contains("[stick] ThumbRight", Shown());
		Assert.DoesNotContain("[button] Resume", Shown());
		Assert.DoesNotContain("[image] MenuBackground", Shown());

		Commands.Execute("tap Pause");
		Run(0.5f);
		Commands.Execute("tap Main Menu");
		Run(Dt);
		Assert.Equal("LoadingToMainMenu", Application.loadedLevelName);
		// Leaving from the pause menu must restore the time scale to 1, or the next level would
		// start frozen.
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WhenThePlayerDiesTheScoreCardCountsUpHisGameAndSubmitThenTryAgainPlaysAgain()
	{
		// on a phone whose language writes decimals with a comma
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Buy("Double Z-Bucks");
		StartLevel();
		// Wave 1 shot down (2 Z-Bucks), wave 2 reached (an achievement, 1 Z-Buck), then overrun
		RunUntil(() => !Waves.IsWaveOver(), 11);
		Shoot(() => !Waves.IsWaveOver(), 150);
		RunUntil(() => Shown().Contains("[button] Submit"), 180);
		Assert.DoesNotContain("[button] Try Again", Shown());
		Gameplay gameplay = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>();
		// Accuracy is read as soon as Submit shows and rounded half away from zero to two places.
		// For example, 37 hits from 80 shots gives 0.4625, which becomes 0.46 and is shown as 46%.
		double accuracy = Math.Round((double)gameplay.GetNumberBulletsHit() / gameplay.GetNumberBulletsFired(), 2, MidpointRounding.AwayFromZero);
		Run(2);
		Assert.Contains("[text] Waves: 2", Shown());
		Assert.Contains("[text] Kills: 12", Shown());
		Assert.Contains("[text] Accuracy: " + (int)Math.Round(accuracy * 100) + "%", Shown());
		Assert.Contains("[text] Cash: $" + ThePlayer.GetCash(), Shown());
		Assert.Contains("[text] ZBucksMadeAmount: 2", Shown());
		// 18 matches the 15 Z-Bucks the HUD test starts with, plus the 2 for the wave and the 1
		// for the achievement.
		Assert.Equal(18f, PlayerPrefs.GetFloat("zBucks"));
		Assert.Equal(1, PlayerPrefs.GetInt("achievement1143212"));
		Assert.Contains("[seen] lightmap Death", Shown());

		// The typed name must be saved as "playername" once Submit is tapped. Only then is Try
		// Again offered.
		Commands.Execute("tap PlayerName");
		Commands.Execute("type Tester");
		Commands.Execute("tap Submit");
		Run(1);
		Assert.Equal("Tester", PlayerPrefs.GetString("playername"));
		Assert.Contains("[button] Try Again", Shown());
		Assert.Contains("[button] Main Menu", Shown());

		Commands.Execute("tap Try Again");
		Run(Dt);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Contains("[text] WaveIndicator: Wave 1", Shown());
		// The new game must show no line of the old score card.
		Assert.DoesNotContain("[text] Kills: 12", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DyingInBulletTimeThenTryingAgainPlaysTheNewGameAtFullSpeed()
	{
		StartLevel();
		UnityEngine.Object.Instantiate(Drops.m_dropObjects[0], ThePlayer.transform.position + new Vector3(0, 4.5f, 0), Quaternion.identity);
		Run(0.2f);
		Assert.Equal(0.4f, Time.timeScale);
		// The damage is large enough to kill the player outright while bullet time is still
		// running.
		ThePlayer.TakeDamage(100000);
		RunUntil(() => Shown().Contains("[button] Ignore"), 10);
		Commands.Execute("tap Ignore");
		Run(0.5f);
		Commands.Execute("tap Try Again");
		Run(Dt);
		Assert.Equal("Game", Application.loadedLevelName);
		// Try Again must reset the 0.4 scale left by bullet time.
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Gives the first lightmap line, or null when none is shown, since List.Find returns the
	/// default.
	/// </summary>
	static string Lightmap()
	{
		return Shown().Find(t_line => t_line.StartsWith("[seen] lightmap "));
	}

	[Fact]
	public void InTheFlickerZoneTheLightsFlickerWithSparksTheTVAndTheirSound()
	{
		StartLevel();
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(LIMController)));
		Assert.Equal("[seen] lightmap LightsOn", Lightmap());
		AudioSource sound = GameObject.FindWithTag("Scripts").GetComponent<Lighting>().m_lightsFlickerAudio.audio;

		// Into the zone behind the counter: the first flicker, 5 switches after the first 0.28 s
		WalkTo(new Vector3(0, 1, 8));
		Commands.Execute("touch " + LeftStick);
		Run(Dt);
		// offs counts only changes into LightsOff, so 3 means three separate dark spells in the 75
		// frames.
		int offs = 0;
		bool sparks = false;
		bool tvOff = false;
		string last = Lightmap();
		for (int i = 0; i < 75; i++)
		{
			Push(LeftStick, Vector3.forward);
			// Past z = 14 the stick is lifted, which keeps the player inside the zone.
			if (ThePlayer.transform.position.z > 14)
			{
				Commands.Execute("up 0");
			}
			Run(Dt);
			List<string> shown = Shown();
			string now = Lightmap();
			offs += now != last && now == "[seen] lightmap LightsOff" ? 1 : 0;
			sparks |= shown.Contains("[seen] PFX_Sparks");
			// The TV must be missing from view on at least one frame while the lights are off.
			tvOff |= now == "[seen] lightmap LightsOff" && !shown.Contains("[seen] TV");
			last = now;
		}
		Assert.Equal(3, offs);
		Assert.Equal("[seen] lightmap LightsOn", last);
		Assert.True(sparks);
		Assert.True(tvOff);

		// The next flicker, 8 to 25 seconds on, plays the flicker sound
		int played = sound.oneShotCount;
		RunUntil(() => Lightmap() == "[seen] lightmap LightsOff", 26);
		Assert.Equal(played + 1, sound.oneShotCount);

		// Out of the zone the lights come on and stay on
		WalkTo(new Vector3(0, 1, 0));
		Assert.Equal("[seen] lightmap LightsOn", Lightmap());
		Run(3);
		Assert.Equal("[seen] lightmap LightsOn", Lightmap());
		Assert.Empty(EngineHost.Errors);
	}

	// On the wider screens of phones and tablets the top row moves out sideways, keeping its height
	[Fact]
	public void TheHudIsScaledToTheScreen()
	{
		EngineHost.SetScreen(1280, 800);
		StartLevel();
		List<string> shown = Shown();
		foreach (string line in new string[] { "[text] AmmoIndicator: 12 / -", "[text] CashTotal: $0", "[text] Z-BucksTotal: 15",
			"[image] GunSlot1: Icon_Pistol", "[image] CashIcon", "[bar] HealthBar: 100%" })
		{
			Assert.Contains(line, shown);
		}
		Vector3 cash = GameObject.FindWithTag("CashTotal").transform.localPosition;
		// At 1280 × 800 the aspect is 1.6, which differs from 4/3 by about 0.2667. So x is 378 ×
		// 1.2667 = 478.8, checked to three decimals, while y stays 316.
		Assert.Equal(378 * (1 + Math.Abs(4 / 3.0f - 1280 / 800f)), cash.x, 3);
		Assert.Equal(316f, cash.y);
		Assert.Empty(EngineHost.Errors);
	}
}
