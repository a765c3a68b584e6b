using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Waves of enemies and the spawners that let them in, in Level 1 as the start builds it.
/// </summary>
public class WaveTests : LevelTestBase
{
	// An enemy's damage, health and speed as its prefab has them
	static AI Prefab(AI a_enemy)
	{
		return Array.Find(Waves.m_enemies, t_prefab => t_prefab.name + "(Clone)" == a_enemy.name).GetComponent<AI>();
	}

	[Fact]
	public void ACountdownThenTheQuotaComesTheWaveEndsWhenAllAreDeadAndTheNextIsHarder()
	{
		StartLevel();
		Assert.Contains("[button] Wave Starting in 10 (disabled)", Shown());
		Assert.Contains("[text] WaveIndicator: Wave 1", Shown());
		Run(10);
		Assert.DoesNotContain(Shown(), t_line => t_line.StartsWith("[button] Wave Starting"));
		RunUntil(() => Enemies().Count > 0, 30);
		AI first = Enemies()[0];
		Assert.Equal(Prefab(first).m_damage + 0.25f, first.m_damage);
		Assert.InRange(first.m_speed, 2.5f, 6.5f);

		// The player shoots them as they come: the twelfth death ends the wave and pays a Z-Buck
		Shoot(() => !Waves.IsWaveOver(), 150);
		Assert.Equal(12, Waves.GetOverallDeadCount());
		Assert.Contains("[button] Wave Starting in 10 (disabled)", Shown());
		Assert.Contains("[text] Z-BucksTotal: 16", Shown());
		Assert.Equal(16f, PlayerPrefs.GetFloat("zBucks"));

		// Wave 2: more health and damage, faster
		Run(10);
		Assert.Contains("[text] WaveIndicator: Wave 2", Shown());
		RunUntil(() => Enemies().Count > 0, 30);
		AI second = Enemies()[0];
		Assert.Equal(Prefab(second).m_damage + 0.5f, second.m_damage);
		Assert.Equal(Prefab(second).m_health * 1.5f, second.m_health);
		Assert.InRange(second.m_speed, 3.0f, 7.0f);
		Assert.Empty(EngineHost.Errors);
	}

	// (the doubled pay of Level 1 is counted on the score card, LevelTests)
	[Fact]
	public void AWaveInTheTutorialPaysNoZBucks()
	{
		StartLevel("Tutorial");
		RunUntil(() => !Waves.IsWaveOver(), 11);
		Shoot(() => !Waves.IsWaveOver(), 150);
		Assert.Equal(2, Waves.GetWaveNum());
		Assert.Equal(15f, PlayerPrefs.GetFloat("zBucks"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheLobbysSpawnersBatterTheirBarricadesThenLetAtMostSixEnemiesIn()
	{
		StartLevel();
		Run(10);
		RunUntil(() => Barricade("Lobby_West").GetHealth() < 50, 10);
		Assert.True(Barricade("Lobby_West").GetHealth() < 50);
		Assert.Empty(Enemies());

		RunUntil(() => Barricade("Lobby_West").IsBroken() && Barricade("Lobby_East").IsBroken() && Barricade("Lobby_South").IsBroken(), 20);
		Assert.True(Barricade("Lobby_South").IsBroken());
		Assert.Equal(50f, Barricade("Hall_West").GetHealth());
		Assert.Equal(50f, Barricade("Hall_East").GetHealth());

		RunUntil(() => Enemies().Count >= 6, 30);
		for (int i = 0; i < 10; i++)
		{
			Run(0.5f);
			Assert.Equal(6, Enemies().Count);
		}
		Assert.Empty(EngineHost.Errors);
	}
}
