// Stand-in for the OpenFeint Android plugin (not the real plugin or service): a local sign-in and
// achievements service. It records every call in OpenFeintAndroid.Calls, keeps unlocked achievement
// ids, and answers queries with Java bridge stand-ins (empty lists, no user: nobody is logged in).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievement progress is kept in static lists that every instance shares. UnlockAchievement,
/// UpdateAchievement and IncreaseAchievementPercentage all go through SetPercent, which caps the
/// value at 100 and adds the id to UnlockedAchievements, once, when it reaches 100: for example, 60
/// plus an increase of 50 stores 100 and unlocks it. GetAchievements returns one entry for each id
/// that has ever been given a percentage.
/// </summary>
public class OpenFeintAndroid
{
	// Host settings and records, cleared on EngineHost.Reset.
	public static List<string> Calls = new List<string>();
	public static List<int> UnlockedAchievements = new List<int>();
	public static Dictionary<int, float> AchievementPercent = new Dictionary<int, float>();

	static bool s_initialized;

	static OpenFeintAndroid()
	{
		EngineHost.Resetting += () =>
		{
			Calls.Clear();
			UnlockedAchievements.Clear();
			AchievementPercent.Clear();
			s_initialized = false;
		};
	}

	static void Record(string a_name, params object[] a_args)
	{
		Calls.Add(a_args.Length == 0 ? a_name : a_name + "(" + string.Join(",", a_args) + ")");
	}

	public bool IsInitialized
	{
		get { return s_initialized; }
	}

	public bool IsUserLoggedIn()
	{
		return false;
	}

	public void Init(string a_appName, string a_productKey, string a_productSecret, string a_clientApplicationId, int a_orientation)
	{
		Record("Init", a_appName, a_orientation);
		s_initialized = true;
	}

	public void InGameNotification(string a_message, string a_image)
	{
		Record("InGameNotification", a_message);
	}

	public void OpenDashboard()
	{
		Record("OpenDashboard");
	}

	public void OpenLeaderboard(int a_leaderboardId)
	{
		Record("OpenLeaderboard", a_leaderboardId);
	}

	public void OpenLeaderboards()
	{
		Record("OpenLeaderboards");
	}

	public void OpenAchievements()
	{
		Record("OpenAchievements");
	}

	public void UnlockAchievement(int a_id)
	{
		Record("UnlockAchievement", a_id);
		SetPercent(a_id, 100.0f);
	}

	public void UpdateAchievement(int a_id, float a_percentage, bool a_showNotification)
	{
		Record("UpdateAchievement", a_id, a_percentage);
		SetPercent(a_id, a_percentage);
	}

	public void IncreaseAchievementPercentage(int a_id, float a_percentIncrease, bool a_showNotification)
	{
		Record("IncreaseAchievementPercentage", a_id, a_percentIncrease);
		float percent;
		AchievementPercent.TryGetValue(a_id, out percent);
		SetPercent(a_id, percent + a_percentIncrease);
	}

	static void SetPercent(int a_id, float a_percent)
	{
		float percent = Math.Min(a_percent, 100.0f);
		AchievementPercent[a_id] = percent;
		if (percent >= 100.0f && !UnlockedAchievements.Contains(a_id))
		{
			UnlockedAchievements.Add(a_id);
		}
	}

	public void SubmitScore(int a_leaderboardId, long a_score)
	{
		Record("SubmitScore", a_leaderboardId, a_score);
	}

	public void SubmitHighScore(long a_score, string a_displayText, int a_leaderboardId, bool a_silent)
	{
		Record("SubmitHighScore", a_score, a_displayText, a_leaderboardId);
	}

	// Queries: no signed-in user (null), no friends, no scores, and the achievements this service
	// has seen.
	public AndroidJavaObject GetCurrentUser()
	{
		return null;
	}

	public AndroidJavaObject GetCurrentUserFriends()
	{
		return AndroidJavaObject.NewList();
	}

	public AndroidJavaObject GetLeaderboardHighScores(int a_leaderboardId, bool a_onlyFriends)
	{
		return AndroidJavaObject.NewList();
	}

	public AndroidJavaObject GetUserScore(int a_leaderboardId)
	{
		return null;
	}

	public AndroidJavaObject GetAchievementById(int a_id)
	{
		AndroidJavaObject achievement = new AndroidJavaObject("com.openfeint.api.resource.Achievement");
		float percent;
		AchievementPercent.TryGetValue(a_id, out percent);
		achievement.m_values["resourceID"] = a_id.ToString();
		achievement.m_values["percentComplete"] = percent;
		achievement.m_values["isUnlocked"] = UnlockedAchievements.Contains(a_id);
		return achievement;
	}

	public AndroidJavaObject GetAchievements()
	{
		AndroidJavaObject list = AndroidJavaObject.NewList();
		foreach (int id in AchievementPercent.Keys)
		{
			list.m_items.Add(GetAchievementById(id));
		}
		return list;
	}
}
