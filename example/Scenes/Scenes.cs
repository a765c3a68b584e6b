using UnityEngine;

/// <summary>
/// The scene registry: one builder per scene name that src loads. The build index is the
/// registration order, so the splash is index 0, as the first scene of the build.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The first scene: the splash.
	/// </summary>
	public const string First = "Splash";

	/// <summary>
	/// The activation-code scene; SplashScreen.m_loadLevel holds this name.
	/// </summary>
	public const string CodeScene = "ActivationCode";

	public static void RegisterAll()
	{
		EngineHost.ClearScenes();
		EngineHost.RegisterScene(First, SplashScene.Build);
		EngineHost.RegisterScene("MainMenu1", MainMenuScene.Build);
		EngineHost.RegisterScene("Loading", LoadingScenes.BuildLoading);
		EngineHost.RegisterScene("LoadingTutorial", LoadingScenes.BuildLoadingTutorial);
		EngineHost.RegisterScene("LoadingToMainMenu", LoadingScenes.BuildLoadingToMainMenu);
		EngineHost.RegisterScene("Game", GameScene.Build);
		EngineHost.RegisterScene("Tutorial", GameScene.BuildTutorial);
		EngineHost.RegisterScene("NagScene", OtherScenes.BuildNagScene);
		EngineHost.RegisterScene("Trailer", OtherScenes.BuildTrailer);
		EngineHost.RegisterScene(CodeScene, OtherScenes.BuildCodeScene);
		EngineHost.RegisterScene("OpenFeintExample", OtherScenes.BuildOpenFeintExample);
	}
}

/// <summary>
/// Small helpers the builders share: plain objects, sprites (a blank MeshRenderer), SpriteText
/// labels and EZ GUI controls, placed at a world position under an optional parent.
/// </summary>
public static class SceneParts
{
	public static GameObject Obj(string a_name, GameObject a_parent, Vector3 a_pos)
	{
		GameObject obj = new GameObject(a_name);
		if (a_parent)
		{
			obj.transform.parent = a_parent.transform;
		}
		obj.transform.position = a_pos;
		return obj;
	}

	public static GameObject Tagged(string a_name, string a_tag)
	{
		GameObject obj = new GameObject(a_name);
		obj.tag = a_tag;
		return obj;
	}

	// An object drawn with a blank placeholder mesh and material.
	public static GameObject Sprite(string a_name, GameObject a_parent, Vector3 a_pos)
	{
		GameObject obj = Obj(a_name, a_parent, a_pos);
		obj.AddComponent<MeshRenderer>();
		return obj;
	}

	public static GameObject Label(string a_name, GameObject a_parent, string a_text, Vector3 a_pos)
	{
		GameObject obj = Sprite(a_name, a_parent, a_pos);
		obj.AddComponent<SpriteText>().Text = a_text;
		return obj;
	}

	public static T Control<T>(string a_name, GameObject a_parent, string a_text, Vector3 a_pos) where T : AutoSpriteControlBase
	{
		GameObject obj = Sprite(a_name, a_parent, a_pos);
		T control = obj.AddComponent<T>();
		control.Text = a_text;
		return control;
	}

	public static GameObject Button(string a_name, GameObject a_parent, string a_text, Vector3 a_pos)
	{
		return Control<UIButton>(a_name, a_parent, a_text, a_pos).gameObject;
	}

	public static GameObject Camera(string a_name)
	{
		GameObject obj = Tagged(a_name, "MainCamera");
		obj.AddComponent<Camera>();
		obj.transform.position = new Vector3(0, 0, -10);
		return obj;
	}

	// Scene data for a panel that starts hidden: renderers off and controls disabled, down the
	// hierarchy.
	public static void Hide(GameObject a_obj)
	{
		if (a_obj.renderer)
		{
			a_obj.renderer.enabled = false;
		}
		AutoSpriteControlBase control = a_obj.GetComponent<AutoSpriteControlBase>();
		if (control)
		{
			control.controlIsEnabled = false;
		}
		UIScrollList list = a_obj.GetComponent<UIScrollList>();
		if (list)
		{
			list.controlIsEnabled = false;
		}
		for (int i = 0; i < a_obj.transform.childCount; i++)
		{
			Hide(a_obj.transform.GetChild(i).gameObject);
		}
	}
}
