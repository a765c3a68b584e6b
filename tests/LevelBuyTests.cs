using UnityEngine;
using Xunit;

/// <summary>
/// The buy points (wall guns, the door, the gun box) with the Buy button or E, the chainsaw, the
/// drop weapons and the cash that kills earn.
/// </summary>
public class LevelBuyTests : LevelTestBase
{
	[Fact]
	public void ChainsawFromTheWallSpendsFuelCutsTheEnemyInReachAndIsRefilledByBuyingAgain()
	{
		EnterLevel(false);
		ThePlayer.AddCash(1500);
		ThePlayer.transform.position = new Vector3(10, 1, -16);
		Run(0.2f);
		Do("tap Buy");
		Run(0.5f);
		Assert.Equal("100", Label("AmmoIndicator"));
		Assert.Equal("Purchase ammo for $500", Label("Announcement"));
		AI enemy = Enemy(14, -16);
		Do("touch " + RightStick, "drag 974 150 1");
		Run(1);
		Do("up 1");
		Assert.True(enemy.IsDead());
		Assert.True(GameObject.Find("Zombie_CutInHalf(Clone)"));
		Assert.Equal("$510", Label("CashTotal"));
		Assert.InRange(int.Parse(Label("AmmoIndicator")), 90, 95);

		Do("tap Buy");
		Assert.Equal("100", Label("AmmoIndicator"));
		Assert.Equal("$10", Label("CashTotal"));
		// the body goes with its one cut-in-half model
		RunUntil(() => !enemy, 15);
		Assert.False(GameObject.Find("Zombie_CutInHalf(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}

	// (E on PC takes the same path, UseBtn: see the door and the mine)
	[Fact]
	public void NearAWallGunTheAnnouncementShowsThePriceAndBuyingTakesTheGunOrFlashesTheCashRed()
	{
		EnterLevel();
		ThePlayer.transform.position = new Vector3(16, 1, 6);
		Run(0.2f);
		GameObject announcement = GameObject.FindWithTag("Announcement");
		Assert.True(announcement.renderer.enabled);
		Assert.Equal("Purchase gun for $500", Label("Announcement"));
		Do("tap Buy");
		Assert.Equal(new Color(1, 0, 0, 1), GameObject.FindWithTag("CashIcon").renderer.material.GetColor("_Color"));
		Assert.Equal(0, ThePlayer.GetCurrentGunIndex());

		ThePlayer.AddCash(600);
		Do("tap Buy");
		Assert.Equal("$100", Label("CashTotal"));
		Assert.Equal("30 / 180", Label("AmmoIndicator"));
		Assert.Equal("Purchase ammo for $250", Label("Announcement"));
		Run(1);
		Assert.Equal(new Color(1, 1, 1, 1), GameObject.FindWithTag("CashIcon").renderer.material.GetColor("_Color"));

		// walking away hides it
		ThePlayer.transform.position = new Vector3(0, 1, 0);
		Run(0.2f);
		Assert.False(announcement.renderer.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheShotgunOnTheWallIsLockedUntilItsUpgradeIsBought(bool a_unlocked)
	{
		if (a_unlocked)
		{
			PlayerPrefs.SetInt("unlockshotgun", 1);
		}
		EnterLevel(false);
		ThePlayer.AddCash(1000);
		ThePlayer.transform.position = new Vector3(-16, 1, 10);
		Run(0.2f);
		Assert.Equal(a_unlocked ? "Purchase gun for $1000" : "This weapon is locked, you need 10 Z-Bucks to unlock it via the main menu!",
			Label("Announcement"));
		Do("tap Buy");
		Assert.Equal(a_unlocked ? "$0" : "$1000", Label("CashTotal"));
		Assert.Equal(a_unlocked ? 9 : 0, ThePlayer.GetCurrentGunIndex());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheDoorOpensForItsPrice()
	{
		EnterLevel(true);
		ThePlayer.AddCash(800);
		ThePlayer.transform.position = new Vector3(0, 1, 17);
		Run(0.2f);
		Assert.Equal("Open this door for $750", Label("Announcement"));
		Do("key E");
		Assert.Equal("$50", Label("CashTotal"));
		Assert.False(GameObject.Find("DoorBlocker"));
		Assert.False(GameObject.FindWithTag("Announcement").renderer.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheGunBoxGivesAnotherGunForItsPriceThenFliesOffAndComesBack()
	{
		EnterLevel(false);
		ThePlayer.AddCash(1000);
		ThePlayer.transform.position = new Vector3(-12, 1, 15);
		Run(0.2f);
		Assert.Equal("Purchase Random Gun for $950", Label("Announcement"));
		GameObject box = GameObject.FindWithTag("GunBox");
		Do("tap Buy");
		Assert.Equal("$50", Label("CashTotal"));
		Assert.NotEqual(0, ThePlayer.GetCurrentGunIndex());
		Assert.Equal(0, ThePlayer.GetSecondaryGunIndex());
		Run(0.5f);
		Assert.True(box.transform.position.y > 5);

		Run(2.5f);
		Assert.False(box);
		Vector3 place = GameObject.FindWithTag("GunBox").transform.position;
		Assert.True(place == new Vector3(-12, 1, 18) || place == new Vector3(12, 1, 48));
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AMineFromTheWallIsDroppedByTheDropButtonOrOneClickAndBlowsUpTheEnemyThatComes(bool a_pc)
	{
		EnterLevel(a_pc);
		ThePlayer.AddCash(750);
		ThePlayer.transform.position = new Vector3(-10, 1, -16);
		Run(0.2f);
		Do(a_pc ? "key E" : "tap Buy");
		Run(0.5f);
		Assert.Equal("3", Label("AmmoIndicator"));
		if (a_pc)
		{
			Do("mousedown");
			Run(0.5f);
			Do("mouseup");
		}
		else
		{
			// the drop button stands in for the right stick
			Assert.False(GameObject.FindWithTag("ThumbRight").renderer.enabled);
			Assert.True(GameObject.FindWithTag("DropBtn").renderer.enabled);
			Do("tap Drop");
		}
		Assert.Equal("2", Label("AmmoIndicator"));
		DropItem mine = null;
		foreach (Object obj in Object.FindObjectsOfType(typeof(DropItem)))
		{
			if (((DropItem)obj).GetPhase() == "active")
			{
				Assert.Null(mine);
				mine = (DropItem)obj;
			}
		}
		Assert.True((mine.transform.position - new Vector3(-10, 1, -16)).magnitude < 0.01f);

		// walk off; an enemy that comes near sets it off
		ThePlayer.transform.position = new Vector3(-10, 1, -5);
		AI enemy = Enemy(-10, -19);
		Run(2);
		Assert.True(enemy.IsDead());
		Assert.False(mine);

		// the last two dropped, the pistol comes back to hand: the wall sells the empty mines back
		// at the ammo price it shows
		for (int i = 0; i < 2; i++)
		{
			Do(a_pc ? "mousedown" : "tap Drop");
			Run(0.5f);
			Do(a_pc ? "mouseup" : "wait 0");
		}
		Assert.Equal(0, ThePlayer.GetCurrentGunIndex());
		ThePlayer.AddCash(400);
		int cash = ThePlayer.GetCash();
		ThePlayer.transform.position = new Vector3(-10, 1, -16);
		Run(0.2f);
		Assert.Equal("Purchase ammo for $375", Label("Announcement"));
		Do(a_pc ? "key E" : "tap Buy");
		Assert.Equal("$" + (cash - 375), Label("CashTotal"));
		Assert.Equal("3", Label("AmmoIndicator"));
		Assert.Empty(EngineHost.Errors);
	}

	// Past three live mines the oldest goes off by itself: its blast kills the enemy by it, and
	// one that comes in is caught by the next blast, half a second later
	[Fact]
	public void AFourthMineSetsOffTheOldestWhichBlastsEveryHalfSecond()
	{
		EnterLevel(false);
		ThePlayer.AddCash(1125);
		Vector3[] spots = { new Vector3(-10, 1, -5), new Vector3(-2, 1, -5), new Vector3(-10, 1, -10), new Vector3(-2, 1, -10) };
		AI first = null;
		for (int i = 0; i < 4; i++)
		{
			if (i % 3 == 0)
			{
				ThePlayer.transform.position = new Vector3(-10, 1, -16);
				Run(0.2f);
				Do("tap Buy");
				Run(0.5f);
			}
			ThePlayer.transform.position = spots[i];
			Run(0.2f);
			if (i == 3)
			{
				first = Enemy(-9, -5);
				first.m_speed = 0;
			}
			Do("tap Drop");
			Run(i == 3 ? Dt : 0.5f);
		}
		for (float t = 0; t < 5 && !first.IsDead(); t += Dt)
		{
			Run(Dt);
		}
		Assert.True(first.IsDead());
		AI next = Enemy(-9, -4);
		next.m_speed = 0;
		Run(0.3f);
		Assert.False(next.IsDead());
		Run(0.25f);
		Assert.True(next.IsDead());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void KillsAddTheirCashToTheLabel()
	{
		EnterLevel(false);
		Enemy(10, 0);
		Enemy(-10, 0);
		Do("touch " + RightStick, "drag 974 150 1");
		Run(1.5f);
		Do("drag 774 150 1");
		Run(1.5f);
		// a dollar a hit and ten a kill
		Assert.Equal("$26", Label("CashTotal"));
		Assert.Empty(EngineHost.Errors);
	}
}
