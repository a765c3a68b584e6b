using UnityEngine;
using Xunit;

/// <summary>
/// Moving, aiming and firing (the target lock, the hit cast, a rocket's blast), reloading and
/// switching, both sticks at once, and the player's death, in the Game level entered after the
/// splash and played through the start's commands: the on-screen sticks by touches (the scene's
/// FingerManager sends them on), the EZ GUI buttons by taps, and on PC the keys, axes and mouse.
/// </summary>
public class LevelControlsTests : LevelTestBase
{
	// The stick pushed fully up walks at full speed, the keys at 80% of it
	[Theory]
	[InlineData(false, 12.0f)]
	[InlineData(true, 9.6f)]
	public void StickOrKeysWalkThePlayerWithTheWalkClipAndTheCameraFollows(bool a_pc, float a_speed)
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
		Vector3 pos = ThePlayer.transform.position;
		Assert.InRange(pos.z, a_speed * 0.95f, a_speed * 1.05f);
		Assert.InRange(pos.x, -0.1f, 0.1f);
		Assert.True(Vector3.Dot(ThePlayer.transform.forward, Vector3.forward) > 0.99f);
		Assert.True(Playing("shfoward"));
		// the camera follows 20 behind (a frame late)
		Vector3 camera = GameObject.FindWithTag("MainCamera").transform.position;
		Assert.InRange(pos.z - 20 - camera.z, 0, 0.5f);

		Do(a_pc ? "axis Vertical 0" : "up");
		Run(0.5f);
		Assert.Equal(pos.z, ThePlayer.transform.position.z, 0);
		Assert.True(Playing("shidle"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RightStickTurnsAndFiresAndTheLockHitsAVisibleEnemyAimedAwayFrom()
	{
		EnterLevel(false);
		AI enemy = Enemy(-17, -17);
		Do("touch " + RightStick, "drag 974 150 1");
		Run(1.5f);
		Assert.True(Vector3.Dot(ThePlayer.transform.forward, Vector3.right) > 0.99f);
		Assert.True(enemy.IsDead());
		Gameplay gameplay = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>();
		Assert.Equal(3, gameplay.GetNumberBulletsHit());
		Assert.Equal(12 - gameplay.GetNumberBulletsFired() + " / -", Label("AmmoIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MouseAimsAndTheLeftButtonHitsTheEnemyInTheLineOfFire()
	{
		EnterLevel(true);
		Do("axis Vertical -1");
		Run(1);
		Do("axis Vertical 0");
		Vector3 pos = ThePlayer.transform.position;
		AI enemy = Enemy(pos.x + 10, pos.z);
		Do("mouse 900 595", "mousedown");
		Run(0.5f);
		Do("mouseup");
		Run(0.3f);
		Assert.True(Vector3.Dot(ThePlayer.transform.forward, Vector3.right) > 0.99f);
		Assert.Equal("10 / -", Label("AmmoIndicator"));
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
		ThePlayer.SwitchWeapons(1);
		Run(0.5f);
		Assert.Equal("30 / 180", Label("AmmoIndicator"));
		LineRenderer laser = ThePlayer.GetComponent<LineRenderer>();
		Assert.False(laser.enabled);
		Do(a_pc ? "mousedown" : "touch " + RightStick);
		Run(a_pc ? 0.5f : 3.3f);
		Do(a_pc ? "mouseup" : "up 1");
		Assert.NotEqual("30 / 180", Label("AmmoIndicator"));
		if (a_pc)
		{
			Do("click 512 300 1");
		}
		// the clip is full again, from the reserve
		int fired = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetNumberBulletsFired();
		Assert.Equal("30 / " + (180 - fired), Label("AmmoIndicator"));

		Do(a_pc ? "key Q" : "tap Switch");
		Assert.Equal(1, ThePlayer.GetSecondaryGunIndex());
		Assert.Equal("12 / -", Label("AmmoIndicator"));
		Assert.Equal("Icon_Pistol", GameObject.FindWithTag("GunSlot1").renderer.material.mainTexture.name);
		Assert.Equal("Icon_Uzi", GameObject.FindWithTag("GunSlot2").renderer.material.mainTexture.name);
		// the pistol has a laser sight
		Assert.True(laser.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	// Level geometry on the layer the hit casts test (8): the shot is spent on it
	[Theory]
	[InlineData(0, "11 / -")]
	[InlineData(8, "3 / 24")]
	public void AShotIntoAWallOnTheHitLayerIsSpentOnIt(int a_weapon, string a_ammo)
	{
		EnterLevel(true);
		ThePlayer.SwitchWeapons(a_weapon);
		Run(0.6f);
		GameObject wall = new GameObject("Wall");
		wall.layer = 8;
		wall.transform.position = new Vector3(5, 1, 0);
		wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 10);
		Do("click 900 595");
		Run(0.2f);
		Assert.Equal(a_ammo, Label("AmmoIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ARocketsBlastAlsoKillsTheEnemyBesideTheOneItHits()
	{
		EnterLevel(true);
		ThePlayer.SwitchWeapons(3);
		Run(0.6f);
		AI hit = Enemy(10, 0);
		AI beside = Enemy(11, 2.5f);
		Run(0.1f);
		Do("click 900 595");
		Run(0.2f);
		Assert.True(hit.IsDead());
		Assert.True(beside.IsDead());
		Assert.Contains(Shown(), t_line => t_line.StartsWith("[seen] " + Name(hit)) && t_line.Contains("_Gibs"));
		Assert.Equal("1 / 9", Label("AmmoIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BothSticksWorkAtOnce()
	{
		EnterLevel(false);
		Do("touch " + LeftStick, "touch " + RightStick, "drag 250 150", "drag 874 250 1");
		Run(1);
		Assert.True(ThePlayer.transform.position.x > 5);
		Assert.True(Vector3.Dot(ThePlayer.transform.forward, Vector3.forward) > 0.99f);
		Assert.True(GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetNumberBulletsFired() > 1);

		// lifting the aiming finger leaves the walking one
		Do("up 1");
		float x = ThePlayer.transform.position.x;
		Run(0.5f);
		Assert.True(ThePlayer.transform.position.x > x + 2);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void HealthFallingToExactlyZeroPlaysTheDeathClipAndSound()
	{
		EnterLevel(false);
		ThePlayer.TakeDamage(100);
		Assert.True(Playing("death"));
		Assert.Equal("PlayerDeath", ThePlayer.audio.lastOneShot.name);
		Run(0.2f);
		Assert.True(ThePlayer.GetIsDead());
		Assert.Empty(EngineHost.Errors);
	}
}
