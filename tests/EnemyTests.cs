using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemies in Level 1: they come for the player and hurt him; his shots hurt and kill them.
/// </summary>
public class EnemyTests : LevelTestBase
{
	static float Distance(AI a_enemy)
	{
		Vector3 d = a_enemy.transform.position - ThePlayer.transform.position;
		return new Vector3(d.x, 0, d.z).magnitude;
	}

	static float HealthBar()
	{
		return GameObject.FindWithTag("HealthBar").GetComponent<UIProgressBar>().width;
	}

	[Fact]
	public void AnEnemyWhoseEnemyAttackRadiusOverlapsThePlayerDamagesThePlayersHealth()
	{
		StartLevel();
		RunUntil(() => Enemies().Count > 0 && Distance(Enemies()[0]) < 2.6f, 60);
		AI enemy = Enemies()[0];
		RunUntil(() => Shown().Contains("[gui DrawTexture] HitIndicator"), 2);
		Assert.Contains(Seen(Name(enemy)), t_line => t_line.EndsWith(": attack"));
		// one hit of a runner: its 8 and the first wave's 0.25 more
		Assert.Contains("[bar] HealthBar: 90%", Shown());
		Assert.Equal(0f, enemy.m_speed);
		Vector3 toPlayer = ThePlayer.transform.position - enemy.transform.position;
		Assert.True(Vector3.Dot(enemy.transform.forward, toPlayer.normalized) > 0.99f);

		// The last of the wave hurts him some more; once it is shot, his health comes back at 1 a
		// second (a tenth of the bar)
		Shoot(() => Waves.GetOverallDeadCount() < 11, 150);
		float hurt = HealthBar();
		RunUntil(() => HealthBar() < hurt, 30);
		Shoot(() => !Waves.IsWaveOver(), 30);
		float health = HealthBar();
		Run(2);
		Assert.InRange(HealthBar() - health, 0.19f, 0.21f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WithTheArmourUpgradeTheArmourTakesTheHitsFirst()
	{
		Buy("Armor");
		StartLevel();
		Assert.Contains("[bar] ArmorBar: 100%", Shown());
		RunUntil(() => Shown().Contains("[gui DrawTexture] HitIndicator"), 60);
		Assert.Contains("[bar] ArmorBar: 80%", Shown());
		Assert.Contains("[bar] HealthBar: 100%", Shown());

		// behind the shut door, beside a stronger enemy: his fifth hit is bigger than the armour
		// left, the rest goes to health and the armour is spent
		ThePlayer.transform.position = new Vector3(0, 1, 30);
		Enemy(1, 30);
		RunUntil(() => !Shown().Contains("[bar] HealthBar: 100%"), 10);
		Assert.Contains("[bar] HealthBar: 90%", Shown());
		Assert.Contains("[bar] ArmorBar: 0%", Shown());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AHitTintsTheEnemyAndCostsItHealthItsDeathIsCountedAndPaidAndTheBodyGoes()
	{
		StartLevel();
		RunUntil(() => Enemies().Count > 0 && Distance(Enemies()[0]) < 15, 60);
		AI enemy = Enemies()[0];
		float health = enemy.m_health;
		Shoot(() => enemy.m_health == health, 5, enemy);
		Assert.Equal(health - 1, enemy.m_health);
		Assert.Contains(Seen(Name(enemy)), t_line => t_line.EndsWith(" (red)"));

		// The pistol kills it whole, or (about one time in four) takes its head
		Shoot(() => !enemy.IsDead(), 10, enemy);
		Run(0.5f);
		Assert.True(Seen(Name(enemy)).Exists(t_line => t_line.EndsWith(": death")) || Seen(Name(enemy) + "_Headless").Count > 0);
		int kills = Waves.GetOverallDeadCount();
		int hits = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetNumberBulletsHit();
		Assert.InRange(kills, 1, 12);
		Assert.Contains("[text] CashTotal: $" + (hits + 10 * kills), Shown());
		RunUntil(() => !enemy, 15);
		Assert.True(!enemy);
		Assert.Empty(EngineHost.Errors);
	}

	// The shotgun's blast also lands on the enemies its pellets have just killed: each kill is
	// still paid once
	[Fact]
	public void ShotgunBlastsOnAGroupPayEachKillOnce()
	{
		StartLevel();
		ThePlayer.SwitchWeapons(9);
		for (int round = 0; round < 2; round++)
		{
			RunUntil(() => Enemies().Count > 1 && Distance(Enemies()[1]) < 15, 60);
			Shoot(() => Enemies().Count > 0, 10);
		}
		int kills = Waves.GetOverallDeadCount();
		int hits = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetNumberBulletsHit();
		Assert.InRange(kills, 6, 12);
		Assert.Contains("[text] CashTotal: $" + (hits + 10 * kills), Shown());
		Assert.Empty(EngineHost.Errors);
	}

	// The gun box hands the player the weapon; what kills the enemy decides how it dies (the
	// chainsaw's cut and the rocket's gibs: LevelBuyTests, LevelControlsTests)
	[Theory]
	[InlineData(9, "_Headless ")]
	[InlineData(5, ": death flame")]
	[InlineData(7, " with a bolt")]
	public void TheWeaponThatKillsAnEnemyDecidesItsDeath(int a_weapon, string a_seen)
	{
		StartLevel();
		ThePlayer.SwitchWeapons(a_weapon);
		RunUntil(() => Enemies().Count > 0 && Distance(Enemies()[0]) < 12, 60);
		AI enemy = Enemies()[0];
		Shoot(() => !enemy.IsDead(), 10, enemy);
		Run(0.2f);
		Assert.Contains(Shown(), t_line => t_line.StartsWith("[seen] " + Name(enemy)) && t_line.Contains(a_seen));
		Assert.Empty(EngineHost.Errors);
	}

	// A hit that does not kill, landing while its projectile still flies: the laser sets the
	// enemy alight and the shotgun takes its head, at once
	[Theory]
	[InlineData(5, "lazer", ": death flame")]
	[InlineData(9, "normal", "_Headless ")]
	public void AHitThatDoesNotKillStillBurnsOrBeheadsWhileItsProjectileFlies(int a_weapon, string a_hit, string a_seen)
	{
		StartLevel();
		RunUntil(() => Enemies().Count > 0 && Distance(Enemies()[0]) < 12, 60);
		AI enemy = Enemies()[0];
		GameObject bullet = (GameObject)UnityEngine.Object.Instantiate(ThePlayer.m_guns[a_weapon].GetComponent<Gun>().m_projectile);
		bullet.GetComponent<Projectile>().SetGunID(a_weapon);
		enemy.QueueProjectileToHit(0.5f, bullet, a_hit, 0);
		Run(0.2f);
		UnityEngine.Object.Destroy(bullet);
		Assert.True(enemy.IsDead());
		Assert.Contains(Shown(), t_line => t_line.StartsWith("[seen] " + Name(enemy)) && t_line.Contains(a_seen));
		Assert.Empty(EngineHost.Errors);
	}
}
