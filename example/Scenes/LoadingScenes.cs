using UnityEngine;

/// <summary>
/// The loading screens: "Loading" (to the game), "LoadingTutorial" (to the tutorial), each a
/// progress bar with two upsell images, and "LoadingToMainMenu" (an animated "Loading" text).
/// </summary>
public static class LoadingScenes
{
	public static void BuildLoading()
	{
		GameObject obj = BuildLoadingScreen("Loading");
		obj.AddComponent<Loading>().m_progressBar = obj.transform.GetChild(0).gameObject;
	}

	public static void BuildLoadingTutorial()
	{
		GameObject obj = BuildLoadingScreen("LoadingTutorial");
		obj.AddComponent<LoadingTutorial>().m_progressBar = obj.transform.GetChild(0).gameObject;
	}

	public static void BuildLoadingToMainMenu()
	{
		SceneParts.Camera("Main Camera");
		GameObject text = SceneParts.Label("LoadingText", null, "Loading", new Vector3(0, 0, 0));
		text.AddComponent<LoadingToMainMenu>();
	}

	// The camera, the upsell images and the page holding the progress bar (its first child). The
	// page slides towards x 9.245 at the same y and z.
	static GameObject BuildLoadingScreen(string a_name)
	{
		SceneParts.Camera("Main Camera");

		GameObject page = SceneParts.Obj(a_name, null, new Vector3(0, 4.36f, -8.55f));
		SceneParts.Sprite("ProgressBar", page, new Vector3(0, 0, -8.55f)).AddComponent<UIProgressBar>();

		GameObject upsell = new GameObject("AdvertsUpsell");
		AdvertsUpsellLoading adverts = upsell.AddComponent<AdvertsUpsellLoading>();
		adverts.m_advertUpsellObj1 = SceneParts.Sprite("AdvertUpsell1", null, new Vector3(-3, -2, 0));
		adverts.m_advertUpsellObj2 = SceneParts.Sprite("AdvertUpsell2", null, new Vector3(3, -2, 0));
		adverts.m_advertUpsellAds = new Texture2D[] { new Texture2D(256, 128), new Texture2D(256, 128), new Texture2D(256, 128) };
		return page;
	}
}
