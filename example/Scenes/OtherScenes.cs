using UnityEngine;

/// <summary>
/// The small scenes: "NagScene" (the full-screen upsell), "Trailer" (the movie), the
/// activation-code scene (CodeScreen) and "OpenFeintExample" (the OpenFeint test panel, which
/// nothing in the game loads; the start reaches it with --scene). Each holds the object its script
/// runs on.
/// </summary>
public static class OtherScenes
{
	public static void BuildNagScene()
	{
		SceneParts.Camera("Main Camera");
		GameObject obj = new GameObject("NagScene");
		obj.AddComponent<AudioSource>();
		obj.AddComponent<NagScene>().m_debug = false;
	}

	public static void BuildTrailer()
	{
		SceneParts.Camera("Main Camera");
		GameObject obj = new GameObject("Trailer");
		obj.AddComponent<AudioSource>();
		obj.AddComponent<GUITexture>();
		obj.AddComponent<VideoController>().movieName = "trailer";
	}

	public static void BuildCodeScene()
	{
		SceneParts.Camera("Main Camera");
		GameObject obj = new GameObject("CodeScreen");
		obj.AddComponent<AudioSource>();
		obj.AddComponent<CodeScreen>().m_debug = false;
	}

	public static void BuildOpenFeintExample()
	{
		SceneParts.Camera("Main Camera");
		GameObject obj = new GameObject("OpenFeintExample");
		obj.AddComponent<OpenFeintController>();
		obj.AddComponent<OpenFeintExample>();
	}
}
