using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a level shows besides texts and buttons, for ScreenPrinter: the HUD's images and bars
/// (top-level parts of the HUD layer), the named textures OnGUI draws (the hit flash, a
/// barricade's bars), and what the main camera has in view: each enemy with its direction from
/// the player, animation, hit tint and crossbow bolt; the death models and power-ups with their
/// direction; barricades with their health; sparks, the TV and the lightmap in use.
/// </summary>
public static class LevelPrinter
{
	public static void Collect(List<string> a_lines, List<Camera> a_cameras)
	{
		GameObject mainCamera = GameObject.FindWithTag("MainCamera");
		GameObject player = GameObject.FindWithTag("Player");
		if (!player || !mainCamera || !mainCamera.GetComponent<Camera>())
		{
			return;
		}
		List<Camera> world = new List<Camera> { mainCamera.GetComponent<Camera>() };

		foreach (GameObject obj in ScreenPrinter.Shown(typeof(Renderer), a_cameras))
		{
			Transform parent = obj.transform.parent;
			if (obj.layer != GamePrefabs.LayerGui || !parent || parent.parent || obj.GetComponent<SpriteText>())
			{
				continue;
			}
			UIProgressBar bar = obj.GetComponent<UIProgressBar>();
			AutoSpriteControlBase control = obj.GetComponent<AutoSpriteControlBase>();
			Texture texture = obj.renderer.sharedMaterial.mainTexture;
			if (bar)
			{
				a_lines.Add("[bar] " + obj.name + ": " + ((int)(bar.width * 10 / 5) * 5) + "%");
			}
			else if ((!control || string.IsNullOrEmpty(control.Text)) && !(texture && texture.name != string.Empty) &&
				!obj.GetComponent<ThumbLeft>() && !obj.GetComponent<ThumbRight>())
			{
				// (the sticks and named images ScreenPrinter prints itself)
				a_lines.Add("[image] " + obj.name);
			}
		}
		foreach (GuiRecord record in EngineHost.LastGui)
		{
			string name = record.Text == null ? string.Empty : record.Text.Replace("(Clone)", string.Empty);
			if (record.Kind == "DrawTexture" && name != string.Empty)
			{
				a_lines.Add("[gui DrawTexture] " + name);
			}
		}

		foreach (GameObject obj in ScreenPrinter.Shown(typeof(AI), world))
		{
			AI ai = obj.GetComponent<AI>();
			if (ai.m_renderObject && ai.m_renderObject.renderer.enabled)
			{
				bool bolt = ai.m_crossbowBoltAttachPoint && ai.m_crossbowBoltAttachPoint.childCount > 0;
				a_lines.Add("[seen] " + Name(obj) + Where(obj, player) + ": " + Clip(ai.m_model.animation) +
					Tint(ai.m_renderObject.renderer.material.color) + (bolt ? " with a bolt" : string.Empty));
			}
		}
		foreach (Type type in new Type[] { typeof(EnemyHeadless), typeof(EnemyCutInHalf), typeof(EnemyExplode), typeof(ObjectDropType) })
		{
			foreach (GameObject obj in ScreenPrinter.Shown(type, world))
			{
				a_lines.Add("[seen] " + Name(obj) + Where(obj, player));
			}
		}
		foreach (GameObject obj in ScreenPrinter.Shown(typeof(EntryPoint), world))
		{
			EntryPoint entryPoint = obj.GetComponent<EntryPoint>();
			string place = obj.transform.parent ? obj.transform.parent.name.Replace("EnemySpawnTrigger_", string.Empty) : obj.name;
			string health = entryPoint.m_isSmashed ? "broken" : Math.Ceiling(entryPoint.GetHealth()) + "/" + entryPoint.m_health;
			a_lines.Add("[seen] barricade " + place + ": " + health);
		}
		foreach (GameObject obj in ScreenPrinter.Shown(typeof(PFXPool), world))
		{
			if (obj.particleEmitter.emit)
			{
				a_lines.Add("[seen] " + Name(obj));
			}
		}
		foreach (GameObject obj in ScreenPrinter.Shown(typeof(TVFadeObject), world))
		{
			if (obj.renderer.enabled)
			{
				a_lines.Add("[seen] " + obj.name);
			}
		}
		LightmapData[] lightmaps = LightmapSettings.lightmaps;
		if (lightmaps.Length > 0 && lightmaps[0].lightmapFar && !string.IsNullOrEmpty(lightmaps[0].lightmapFar.name))
		{
			a_lines.Add("[seen] lightmap " + lightmaps[0].lightmapFar.name);
		}
	}

	static string Name(GameObject a_obj)
	{
		return a_obj.name.Replace("(Clone)", string.Empty);
	}

	static readonly string[] s_directions = { "north", "north-east", "east", "south-east", "south", "south-west", "west", "north-west" };

	// Which way from the player it lies (the camera looks north)
	static string Where(GameObject a_obj, GameObject a_player)
	{
		Vector3 d = a_obj.transform.position - a_player.transform.position;
		int sector = (int)Math.Round(Math.Atan2(d.x, d.z) / (Math.PI / 4));
		return " " + s_directions[(sector + 8) % 8];
	}

	// The clip playing, or "still" once the death clip has been stopped
	static string Clip(Animation a_animation)
	{
		foreach (AnimationState state in a_animation)
		{
			if (a_animation.IsPlaying(state.name))
			{
				return state.name;
			}
		}
		return "still";
	}

	static string Tint(Color a_color)
	{
		if (a_color.r == 1 && a_color.g == 1 && a_color.b == 1)
		{
			return string.Empty;
		}
		return a_color.r == 1 ? " (red)" : a_color.g == 1 ? " (green)" : a_color.b == 1 ? " (blue)" : " (black)";
	}
}
