using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Base of the level tests: plays from the splash through the menu into Level 1 (or the
/// Tutorial) as the start does, or enters the Game level straight after the splash, and works the
/// on-screen sticks the way a player's thumbs do (each stick's screen centre with its finger). The
/// player shows at (512, 595) on a 1024x768 screen, so the mouse at (900, 595) aims east.
/// </summary>
public abstract class LevelTestBase : GameTestBase
{
	protected const string LeftStick = "150 150 0";
	protected const string RightStick = "874 150 1";

	/// <summary>
	/// The splash, then Play and the level's button, until the level has loaded.
	/// </summary>
	protected void StartLevel(string a_button = "Level 1")
	{
		RunUntil(() => Application.loadedLevelName == "MainMenu1", 6);
		Commands.Execute("tap Play");
		Run(1.5f);
		if (a_button == "Tutorial")
		{
			Commands.Execute("tap Next");
			Run(1.5f);
		}
		Commands.Execute("tap " + a_button);
		RunUntil(() => Application.loadedLevelName == "Game" || Application.loadedLevelName == "Tutorial", 15);
		Run(Dt);
	}

	/// <summary>
	/// Buys a shop item on the main menu the way its Buy button does; a store item is then paid
	/// by the store (this test's own call).
	/// </summary>
	protected void Buy(string a_name)
	{
		RunUntil(() => Application.loadedLevelName == "MainMenu1", 6);
		ConstantObj constantObj = GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>();
		List<GameObject> items = new List<GameObject>(constantObj.m_items);
		items.AddRange(constantObj.m_itemsPurchases);
		ItemObj item = items.Find(t_item => t_item.GetComponent<ItemObj>().m_name == a_name).GetComponent<ItemObj>();
		item.Purchase();
		if (!item.m_virtualCurrency)
		{
			IABAndroid.HostCompletePurchase(item.m_purchaseCode);
		}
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

	protected static bool Playing(string a_clip)
	{
		return ThePlayer.transform.GetChild(0).animation.IsPlaying(a_clip);
	}

	// An enemy of the level's first kind, let in the way a spawner does
	protected static AI Enemy(float a_x, float a_z)
	{
		GameObject enemy = (GameObject)UnityEngine.Object.Instantiate(Waves.m_enemies[0], new Vector3(a_x, 1, a_z), Quaternion.identity);
		Waves.AddEnemyToList(enemy);
		return enemy.GetComponent<AI>();
	}

	protected static WaveController Waves
	{
		get { return GameObject.FindWithTag("Scripts").GetComponent<WaveController>(); }
	}

	/// <summary>
	/// The enemies alive, nearest the player first.
	/// </summary>
	protected static List<AI> Enemies()
	{
		List<AI> enemies = new List<AI>();
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(AI)))
		{
			if (!((AI)obj).IsDead())
			{
				enemies.Add((AI)obj);
			}
		}
		Vector3 player = ThePlayer.transform.position;
		enemies.Sort((a, b) => (a.transform.position - player).sqrMagnitude.CompareTo((b.transform.position - player).sqrMagnitude));
		return enemies;
	}

	/// <summary>
	/// The barricade (EntryPoint) of the spawner at a window, e.g. "Lobby_West".
	/// </summary>
	protected static EntryPoint Barricade(string a_window)
	{
		return GameObject.Find("EnemySpawnTrigger_" + a_window).transform.GetChild(0).GetComponent<EntryPoint>();
	}

	/// <summary>
	/// The "[seen]" lines about what is named a_name (a_name, then its direction from the player).
	/// </summary>
	protected static List<string> Seen(string a_name)
	{
		return Shown().FindAll(t_line => t_line.StartsWith("[seen] " + a_name + " "));
	}

	protected static string Name(Component a_obj)
	{
		return a_obj.name.Replace("(Clone)", string.Empty);
	}

	// A stick's finger pushed from its centre towards the world direction a_to (x right, z up the
	// screen); the camera looks north, so screen up is world z.
	protected static void Push(string a_stick, Vector3 a_to)
	{
		string[] centre = a_stick.Split(' ');
		Vector3 d = new Vector3(a_to.x, 0, a_to.z).normalized * 90;
		Commands.Execute(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", int.Parse(centre[0]) + d.x, int.Parse(centre[1]) + d.z, centre[2]));
	}

	/// <summary>
	/// Holds the left stick towards a point on the floor until the player is within a_reach of it.
	/// </summary>
	protected void WalkTo(Vector3 a_point, float a_reach = 0.5f)
	{
		a_point.y = 1;
		Commands.Execute("touch " + LeftStick);
		Run(Dt);
		for (int i = 0; i < 300 && (a_point - ThePlayer.transform.position).magnitude > a_reach; i++)
		{
			Push(LeftStick, a_point - ThePlayer.transform.position);
			Run(Dt);
		}
		Commands.Execute("up 0");
		Run(0.1f);
	}

	/// <summary>
	/// Fires with the right stick at a_target (else the nearest enemy), turning to follow it, while
	/// a_go holds (at most a_seconds); taps a tutorial page's Next away.
	/// </summary>
	protected void Shoot(Func<bool> a_go, float a_seconds, AI a_target = null)
	{
		Commands.Execute("touch " + RightStick);
		Run(Dt);
		for (int frame = 0; frame * Dt < a_seconds && a_go(); frame++)
		{
			if (frame % 30 == 0 && Shown().Contains("[button] Next"))
			{
				// the page hid the sticks: lift the finger, turn the page, put it down again once
				// the sticks are back (a few frames after the page closes)
				Commands.Execute("up 1");
				Commands.Execute("tap Next");
				Run(0.2f);
				Commands.Execute("touch " + RightStick);
				Run(Dt);
			}
			List<AI> enemies = Enemies();
			AI target = a_target ? a_target : enemies.Count > 0 ? enemies[0] : null;
			if (target)
			{
				Push(RightStick, target.transform.position - ThePlayer.transform.position);
			}
			Run(Dt);
		}
		Commands.Execute("up 1");
		Run(Dt);
	}
}
