/*
 * Draws a debug panel of buttons in three columns at x 10, 220 and 430. Each button calls one
 * OpenFeintController method with fixed ids and shows the result through the controller's in-game
 * notification. OnGUI runs on every GUI event, and a button's block runs only on the event in
 * which it is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenFeintExample : MonoBehaviour
{ 
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 200, 80), "Open OpenFeint Dashboard"))
		{
			OpenFeintController.ViewDashboard();
		}
		if (GUI.Button(new Rect(10, 110, 200, 80), "Open OpenFeint Leaderboard"))
		{
			OpenFeintController.ViewLeaderboard(784016);
		}
		if (GUI.Button(new Rect(10, 210, 200, 80), "Open OpenFeint Leaderboards"))
		{
			OpenFeintController.ViewLeaderboards();
		}
		if (GUI.Button(new Rect(10, 310, 200, 80), "Open OpenFeint Achievements"))
		{
			OpenFeintController.ViewAchievements();
		}
		
		if (GUI.Button(new Rect(220, 10, 200, 80), "Show current user info"))
		{
			OpenFeintController.User user = OpenFeintController.GetCurrentUser();
			// Joins every User field with " --- " between them. When the read failed it shows
			// False and id -1 from the defaults.
			OpenFeintController.ShowNotification(user.m_isSuccessfullyLoaded + " --- " + user.m_id
			 + " --- " + user.m_followedByLocalUser 
			 + " --- " + user.m_followsLocalUser 
			 + " --- " + user.m_gamerScore 
			 + " --- " + user.m_lastPlayedGameId 
			 + " --- " + user.m_lastPlayedGameName 
			 + " --- " + user.m_latitude 
			 + " --- " + user.m_longitude 
			 + " --- " + user.m_name 
			 + " --- " + user.m_online 
			 + " --- " + user.m_profilePictureSource 
			 + " --- " + user.m_profilePictureUrl 
			 + " --- " + user.m_usesFacebookProfilePicture );
		}
		
		if (GUI.Button(new Rect(220, 110, 200, 80), "Achievement +1%"))
		{
			OpenFeintController.IncreaseAchievementPercentage(1022502, 1, false);
		}
		
		if (GUI.Button(new Rect(220, 210, 200, 80), "Send high score"))
		{
			OpenFeintController.Score userScore = OpenFeintController.GetUserScore(784016);
			// The integer form of Random.Range excludes its upper bound, so values run from 100 to
			// 99999. A failed GetUserScore leaves m_score at 0, so in that case any generated
			// score is reported.
			int generatedScore = Random.Range(100, 100000);
			if(generatedScore > userScore.m_score)
			{
				OpenFeintController.ReportScore(784016, generatedScore);
				
				// press GetHighScores to see it in the list
			}
			else
			{
				// Shows the stored best score, its rank and the location it was sent from, instead
				// of reporting a lower score.
				OpenFeintController.ShowNotification(generatedScore + " is too low. Your high score "
					+ " is " + userScore.m_score + " (#" + userScore.m_rank + ") - sent from " + userScore.m_latitude + ";" + userScore.m_longitude);
			}
		}

		
		if (GUI.Button(new Rect(430, 10, 200, 80), "GetHighScores"))
		{
			// Only loaded entries are listed, each ending in a newline, so the notification shows
			// one score per line.
			List<OpenFeintController.Score> scores = OpenFeintController.GetLeaderboardScores(784016);
			
			string printedScores = string.Empty;
			foreach(OpenFeintController.Score score in scores)
			{
				if(score.m_isSuccessfullyLoaded)
					printedScores += "#" + score.m_rank + ": " + score.m_score + " - " + score.m_userName + " (" + score.m_latitude + ";" + score.m_longitude + ")\n";
			}
			OpenFeintController.ShowNotification(printedScores);
		}
		
		if (GUI.Button(new Rect(430, 110, 200, 80), "GetAchievementById"))
		{
			OpenFeintController.Achievement achievement = OpenFeintController.GetAchievement(1022502);
			if(achievement.m_isSuccessfullyLoaded)
			{
				// m_percentComplete is divided by 100 because the "P" format multiplies by 100;
				// for example, 25 becomes 0.25 and prints as about 25%.
				OpenFeintController.ShowNotification("#" + achievement.m_position + " (" + achievement.m_feintPoints + " points) - " + achievement.m_title + "(" + achievement.m_description + ") is " 
				+ (achievement.m_isSecret ? "secret, " : "not secret, ")
				+ (achievement.m_isUnlocked ? "unlocked and " : "not unlocked and ")
				+ (achievement.m_percentComplete/100).ToString("P") + " complete.");
			}
		}
		
		if (GUI.Button(new Rect(430, 210, 200, 80), "GetAchievements"))
		{
			List<OpenFeintController.Achievement> achievements = OpenFeintController.GetAllGameAchievements();
			
			string printedAchievements = string.Empty;
			foreach(OpenFeintController.Achievement achievement in achievements)
			{
				if(achievement.m_isSuccessfullyLoaded)
					printedAchievements += "#" + achievement.m_position + "-" + achievement.m_id + "(" + achievement.m_feintPoints + " points) - " + achievement.m_title + "(" + achievement.m_description + ") is " 
					+ (achievement.m_isSecret ? "secret, " : "not secret, ")
					+ (achievement.m_isUnlocked ? "unlocked and " : "not unlocked and ")
					+ (achievement.m_percentComplete/100).ToString("P") + " complete.\n";
			}
			// When nothing loaded, for example off Android, the string stays empty and an empty
			// notification is shown.
			OpenFeintController.ShowNotification(printedAchievements);
		}
	}
}
