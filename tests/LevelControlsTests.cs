using UnityEngine;
using Xunit;

/// <summary>
/// The Game level entered after the splash (whose kept objects it needs), played through the
/// start's commands: the on-screen sticks by touches (the scene's FingerManager sends them on), the
/// EZ GUI buttons by taps, and on PC the keys, axes and mouse. The player shows at (512, 595) on a
/// 1024x768 screen, so the mouse at (900, 595) aims east.
/// </summary>
public abstract class LevelControlsTestBase : GameTestBase
{
	// Screen centres of the sticks
	protected const string LeftStick = "150 150";
	protected const string RightStick = "874 150";

	protected Player m_player;

	protected void EnterLevel(bool a_pc)
	{
		if (a_pc)
		{
			EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		}
		Run(1);
		Application.LoadLevel("Game");
		Run(0.5f);
		m_player = GameObject.FindWithTag("Player").GetComponent<Player>();
	}

	// The start's commands, a frame after each (as lines typed one by one come)
	protected void Do(params string[] a_lines)
	{
		foreach (string line in a_lines)
		{
			Commands.Execute(line);
			EngineHost.Step(Dt);
		}
	}

	protected static string Hud(string a_tag)
	{
		return GameObject.FindWithTag(a_tag).GetComponent<SpriteText>().Text;
	}

	protected bool Playing(string a_clip)
	{
		return m_player.transform.GetChild(0).animation.IsPlaying(a_clip);
	}

	// An enemy of the level's first kind, let in the way a spawner does
	protected static AI Enemy(float a_x, float a_z)
	{
		WaveController waves = GameObject.FindWithTag("Scripts").GetComponent<WaveController>();
		GameObject enemy = (GameObject)Object.Instantiate(waves.m_enemies[0], new Vector3(a_x, 1, a_z), Quaternion.identity);
		waves.AddEnemyToList(enemy);
		return enemy.GetComponent<AI>();
	}
}

/// <summary>
/// Moving, aiming and firing (the target lock, the hit cast, a rocket's blast), reloading and
/// switching, both sticks at once, and the player's death.
/// </summary>
public class LevelControlsTests : LevelControlsTestBase
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void StickOrKeysWalkThePlayerWithTheWalkClipAndTheCameraFollows(bool a_pc)
	{
		EnterLevel(a_pc);
		if (a_pc)
		{
			Do("mouse 512 760", "axis Vertical 1");
		}
		else
		{
			Do("touch " + LeftStick, "drag 150 250");
		}
		Run(1);
		Vector3 pos = m_player.transform.position;
		Assert.InRange(pos.z, 8, 10);
		Assert.InRange(pos.x, -0.1f, 0.1f);
		Assert.True(Vector3.Dot(m_player.transform.forward, Vector3.forward) > 0.99f);
		Assert.True(Playing("shfoward"));
		// the camera follows 20 behind (a frame late)
		Vector3 camera = GameObject.FindWithTag("MainCamera").transform.position;
		Assert.InRange(pos.z - 20 - camera.z, 0, 0.5f);

		Do(a_pc ? "axis Vertical 0" : "up");
		Run(0.5f);
		Assert.Equal(pos.z, m_player.transform.position.z, 0);
		Assert.True(Playing("shidle"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RightStickTurnsAndFiresAndTheLockHitsAVisibleEnemyAimedAwayFrom()
	{
		EnterLevel(false);
		AI enemy = Enemy(-17, -17);
		Do("touch " + RightStick, "drag 974 150");
		Run(1.5f);
		Assert.True(Vector3.Dot(m_player.transform.forward, Vector3.right) > 0.99f);
		Assert.True(enemy.IsDead());
		Gameplay gameplay = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>();
		Assert.Equal(3, gameplay.GetNumberBulletsHit());
		Assert.Equal(12 - gameplay.GetNumberBulletsFired() + " / -", Hud("AmmoIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MouseAimsAndTheLeftButtonHitsTheEnemyInTheLineOfFire()
	{
		EnterLevel(true);
		Do("axis Vertical -1");
		Run(1);
		Do("axis Vertical 0");
		Vector3 pos = m_player.transform.position;
		AI enemy = Enemy(pos.x + 10, pos.z);
		Do("mouse 900 595", "mousedown");
		Run(0.5f);
		Do("mouseup");
		Run(0.3f);
		Assert.True(Vector3.Dot(m_player.transform.forward, Vector3.right) > 0.99f);
		Assert.Equal("10 / -", Hud("AmmoIndicator"));
		Assert.Equal(2, GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetNumberBulletsHit());
		Assert.Equal(1, enemy.m_health, 1);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EmptyClipOrRightButtonReloadsAndSwitchOrQSwapsTheTwoWeapons(bool a_pc)
	{
		EnterLevel(a_pc);
		// the uzi, as a wall gun gives it: in hand, the pistol carried
		m_player.SwitchWeapons(1);
		Run(0.5f);
		Assert.Equal("30 / 180", Hud("AmmoIndicator"));
		LineRenderer laser = m_player.GetComponent<LineRenderer>();
		Assert.False(laser.enabled);
		Do(a_pc ? "mousedown" : "touch " + RightStick);
		Run(a_pc ? 0.5f : 3.3f);
		Do(a_pc ? "mouseup" : "up");
		Assert.NotEqual("30 / 180", Hud("AmmoIndicator"));
		if (a_pc)
		{
			Do("click 512 300 1");
		}
		// the clip is full again, from the reserve
		int fired = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetNumberBulletsFired();
		Assert.Equal("30 / " + (180 - fired), Hud("AmmoIndicator"));

		Do(a_pc ? "key Q" : "tap Switch");
		Assert.Equal(1, m_player.GetSecondaryGunIndex());
		Assert.Equal("12 / -", Hud("AmmoIndicator"));
		Assert.Equal("Icon_Pistol", GameObject.FindWithTag("GunSlot1").renderer.material.mainTexture.name);
		Assert.Equal("Icon_Uzi", GameObject.FindWithTag("GunSlot2").renderer.material.mainTexture.name);
		// the pistol has a laser sight
		Assert.True(laser.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ARocketsBlastAlsoKillsTheEnemyBesideTheOneItHits()
	{
		EnterLevel(true);
		m_player.SwitchWeapons(3);
		Run(0.6f);
		AI hit = Enemy(10, 0);
		AI beside = Enemy(11, 2.5f);
		Run(0.1f);
		Do("click 900 595");
		Run(0.2f);
		Assert.True(hit.IsDead());
		Assert.True(beside.IsDead());
		Assert.Equal("1 / 9", Hud("AmmoIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BothSticksWorkAtOnce()
	{
		EnterLevel(false);
		Do("touch " + LeftStick, "touch " + RightStick + " 1", "drag 250 150", "drag 874 250 1");
		Run(1);
		Assert.True(m_player.transform.position.x > 5);
		Assert.True(Vector3.Dot(m_player.transform.forward, Vector3.forward) > 0.99f);
		Assert.True(GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetNumberBulletsFired() > 1);

		// lifting the aiming finger leaves the walking one
		Do("up 1");
		float x = m_player.transform.position.x;
		Run(0.5f);
		Assert.True(m_player.transform.position.x > x + 2);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void HealthFallingToExactlyZeroPlaysTheDeathClipAndSound()
	{
		EnterLevel(false);
		m_player.TakeDamage(100);
		Assert.True(Playing("death"));
		Assert.Equal("PlayerDeath", m_player.audio.lastOneShot.name);
		Run(0.2f);
		Assert.True(m_player.GetIsDead());
		Assert.Empty(EngineHost.Errors);
	}
}
