/*
 * Wraps an Android OpenFeint bridge object behind static calls, so game code can open dashboards,
 * submit scores and achievements, and read users, achievements and scores without touching JNI.
 * The first Awake creates the one shared bridge and runs Init, and the static methods act on that
 * shared bridge. Every public call first checks that the runtime platform is Android; otherwise it
 * does nothing, or returns a default struct or an empty list. Reads copy Java objects into the
 * User, Achievement and Score structs. After each bridge call they check for a pending Java
 * exception and clear it, which leaves the default values in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenFeintController : MonoBehaviour
{
	
	/// <summary>
	/// Static, so every instance and static method shares it. It is null until the first Awake, and
	/// being set is the sign that setup has already run.
	/// </summary>
	static OpenFeintAndroid openFeintAndroid;
	
	void Awake()
	{
		// Only the first instance builds the bridge. A controller created later, for example in
		// another scene, finds the static field set and removes this component instead.
		if(openFeintAndroid == null)
		{
			// Keeps the instance that did setup alive across scene loads.
			DontDestroyOnLoad(this);
			openFeintAndroid = new OpenFeintAndroid();
			
			// Init must come after the assignment above, because it calls into openFeintAndroid.
			Init();
		}
		else
		{
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Passed to the bridge as plain ints through m_orientation: Unspecified is -1 and the others
	/// run from 0 to 10.
	/// </summary>
	public enum AndroidOrientation
	{
	    Unspecified = -1,
		
		//! Landscape orientation
		Landscape = 0,
		
		//! Portrait orientation
		Portrait = 1,
		
		//! User orientation
		User = 2,
		
		//! Behind
		Behind = 3,
		
		//! Rotates according to the sensor
		Sensor = 4,
		
		//! NoSensor
		NoSensor = 5,
		
		//! SensorLandscape
		SensorLandscape = 6,
		
		//! SensorPortait
		SensorPortait = 7,
		
		//! ReverseLandscape
		ReverseLandscape = 8,
		
		//! ReversePortait
		ReversePortait = 9,
		
		//! FullSensor
		FullSensor = 10
	}
	
	/// <summary>
	/// Static settings read only when Init calls the bridge. Changing them after that call has no
	/// effect on the running bridge.
	/// </summary>
	public static string m_appName = "Dead on Arrival";
	public static string m_productKey = "YOUR_OPENFEINT_PRODUCT_KEY";
	public static string m_productSecret = "YOUR_OPENFEINT_PRODUCT_SECRET";
	public static string m_clientApplicationId = "YOUR_OPENFEINT_CLIENT_APPLICATION_ID";
	public static AndroidOrientation m_orientation = AndroidOrientation.Sensor;
	
	public static void Init()
	{
		// Skips setup when the bridge reports a logged-in user or that it is already initialized,
		// so a second call to Init does not initialize again.
		if(Application.platform == RuntimePlatform.Android && !openFeintAndroid.IsUserLoggedIn() 
				&& !openFeintAndroid.IsInitialized
				)
		{
			// The orientation enum goes through as its int value; for example, Sensor is sent as
			// 4.
			openFeintAndroid.Init(m_appName, m_productKey, m_productSecret, m_clientApplicationId, (int)m_orientation);
		}
	}
	
	public static void ShowNotification(string message)
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.InGameNotification(message, string.Empty);
	}
	
	public static void ViewDashboard()
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.OpenDashboard();
	}
	
	public static void ViewLeaderboard(int id)
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.OpenLeaderboard(id);
	}
	
	public static void ViewLeaderboards()
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.OpenLeaderboards();
	}
	
	public static void ViewAchievements()
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.OpenAchievements();
	}
	
	/// <summary>
	/// A plain value copy of a Java user object. m_isSuccessfullyLoaded separates a filled struct
	/// from the defaults returned when the read failed.
	/// </summary>
	public struct User
	{
		public string m_id;
		public bool	m_followedByLocalUser;
		public bool	m_followsLocalUser;
		public int	m_gamerScore;
		public string m_lastPlayedGameId;
		public string m_lastPlayedGameName;
		public double m_latitude;
		public double m_longitude;
		public string m_name;
		public bool	m_online; 
		public string m_profilePictureSource;
		public string m_profilePictureUrl;
		public bool	m_usesFacebookProfilePicture;
		public bool m_isSuccessfullyLoaded;
	}
	
	public static User GetCurrentUser()
	{
		// The defaults are id "-1" and not loaded. They are returned unchanged off Android, when
		// the call raises a Java exception, or when it returns null.
		User returnUser = new User();
		returnUser.m_id = "-1";
		
		returnUser.m_isSuccessfullyLoaded = false;
		
		if(Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaObject OpenFeintUserAndroid = openFeintAndroid.GetCurrentUser();
			// Further JNI calls are not allowed while a Java exception is pending, so it is
			// cleared here and the default user is returned.
			if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
			   AndroidJNI.ExceptionClear();
			else
			{
				if(OpenFeintUserAndroid != null)
				{
					returnUser.m_isSuccessfullyLoaded = true;
					// userID is read through a Java method call, while every other value is read
					// as a Java field.
					returnUser.m_id = OpenFeintUserAndroid.Call<string>("userID");
					returnUser.m_followedByLocalUser = OpenFeintUserAndroid.Get<bool>("followedByLocalUser");
					returnUser.m_followsLocalUser = OpenFeintUserAndroid.Get<bool>("followsLocalUser");
					returnUser.m_gamerScore = OpenFeintUserAndroid.Get<int>("gamerScore");
					returnUser.m_lastPlayedGameId = OpenFeintUserAndroid.Get<string>("lastPlayedGameId");
					returnUser.m_lastPlayedGameName = OpenFeintUserAndroid.Get<string>("lastPlayedGameName");
					returnUser.m_latitude = OpenFeintUserAndroid.Get<double>("latitude");
					returnUser.m_longitude = OpenFeintUserAndroid.Get<double>("longitude");
					returnUser.m_name = OpenFeintUserAndroid.Get<string>("name");
					returnUser.m_online = OpenFeintUserAndroid.Get<bool>("online");
					returnUser.m_profilePictureSource = OpenFeintUserAndroid.Get<string>("profilePictureSource");
					returnUser.m_profilePictureUrl = OpenFeintUserAndroid.Get<string>("profilePictureUrl");
					returnUser.m_usesFacebookProfilePicture = OpenFeintUserAndroid.Get<bool>("usesFacebookProfilePicture");
				}
			}
		}
		
		return returnUser;
	}

	/// <summary>
	/// Builds one User per element of the Java list the bridge returns. An element whose get raises
	/// an exception or returns null is skipped, so the result can be shorter than the Java size,
	/// and it is empty off Android or when the first call fails.
	/// </summary>
	public static List<User> GetCurrentUserFriends()
	{
		List<User> friends = new List<User>();
		
		if(Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaObject OpenFeintFriendsAndroid = openFeintAndroid.GetCurrentUserFriends();
			if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
			   AndroidJNI.ExceptionClear();
			else
			{
				if(OpenFeintFriendsAndroid != null)
				{
					// size and get are Java List calls; the loop indexes 0 to size-1.
					int friendsCount = OpenFeintFriendsAndroid.Call<int>("size");
					for(int i=0; i<friendsCount; ++i)
					{
						AndroidJavaObject OpenFeintUserAndroid =  OpenFeintFriendsAndroid.Call<AndroidJavaObject>("get", i);
						
						if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
						   AndroidJNI.ExceptionClear();
						else
						{
							if(OpenFeintUserAndroid != null)
							{
								User returnUser = new User();
								// No default id is set here, because an entry is added only after
								// all of its fields have been read.
								returnUser.m_isSuccessfullyLoaded = true;
								returnUser.m_id = OpenFeintUserAndroid.Call<string>("userID");
								returnUser.m_followedByLocalUser = OpenFeintUserAndroid.Get<bool>("followedByLocalUser");
								returnUser.m_followsLocalUser = OpenFeintUserAndroid.Get<bool>("followsLocalUser");
								returnUser.m_gamerScore = OpenFeintUserAndroid.Get<int>("gamerScore");
								returnUser.m_lastPlayedGameId = OpenFeintUserAndroid.Get<string>("lastPlayedGameId");
								returnUser.m_lastPlayedGameName = OpenFeintUserAndroid.Get<string>("lastPlayedGameName");
								returnUser.m_latitude = OpenFeintUserAndroid.Get<double>("latitude");
								returnUser.m_longitude = OpenFeintUserAndroid.Get<double>("longitude");
								returnUser.m_name = OpenFeintUserAndroid.Get<string>("name");
								returnUser.m_online = OpenFeintUserAndroid.Get<bool>("online");
								returnUser.m_profilePictureSource = OpenFeintUserAndroid.Get<string>("profilePictureSource");
								returnUser.m_profilePictureUrl = OpenFeintUserAndroid.Get<string>("profilePictureUrl");
								returnUser.m_usesFacebookProfilePicture = OpenFeintUserAndroid.Get<bool>("usesFacebookProfilePicture");
								
								friends.Add(returnUser);		
							}
						}
					}
				}
			}
		}
		
		return friends;
	}

	/// <summary>
	/// On failure GetAchievement returns m_id -1 and m_isSuccessfullyLoaded false. m_feintPoints
	/// holds the Java field named gamerscore.
	/// </summary>
	public struct Achievement
	{
	    public long m_id;
	    public string m_title;
	    public string m_description;
	    public float m_percentComplete;
	    public bool m_isUnlocked;
    	public bool m_isSecret;
    	public int m_feintPoints;
    	public int m_position;
    	public bool m_isSuccessfullyLoaded;
	}
	
	/// <summary>
	/// On success, m_id is the id that was passed in rather than a value read from Java.
	/// </summary>
	public static Achievement GetAchievement(int id)
	{
		Achievement achievement = new Achievement();
		achievement.m_id = -1;
		
		achievement.m_isSuccessfullyLoaded = false;	
		
		if(Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaObject OFAchievementAndroid = openFeintAndroid.GetAchievementById(id);
			if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
			   AndroidJNI.ExceptionClear();
			else
			{
				if(OFAchievementAndroid != null)
				{
					achievement.m_id = id;
					achievement.m_isSuccessfullyLoaded = true;
					achievement.m_title = OFAchievementAndroid.Get<string>("title");
					achievement.m_description = OFAchievementAndroid.Get<string>("description");;
					achievement.m_percentComplete = OFAchievementAndroid.Get<float>("percentComplete");
					achievement.m_isUnlocked = OFAchievementAndroid.Get<bool>("isUnlocked");
					achievement.m_isSecret = OFAchievementAndroid.Get<bool>("isSecret");
					achievement.m_feintPoints = OFAchievementAndroid.Get<int>("gamerscore");
					achievement.m_position = OFAchievementAndroid.Get<int>("position");
				}
			}
		}
		
		return achievement;
	}
	
	public static List<Achievement> GetAllGameAchievements()
	{
		// Empty when not on Android or when the bridge call fails. Elements that raise an
		// exception or are null are left out.
		List<Achievement> achievements = new List<Achievement>();
		
		if(Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaObject OFAchievementsAndroid = openFeintAndroid.GetAchievements();
			if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
			   AndroidJNI.ExceptionClear();
			else
			{
				if(OFAchievementsAndroid != null)
				{
					int achievementsCount = OFAchievementsAndroid.Call<int>("size");
					for(int i=0; i<achievementsCount; ++i)
					{
						Achievement archievement = new Achievement();;
						AndroidJavaObject OFAchievementAndroid = OFAchievementsAndroid.Call<AndroidJavaObject>("get", i);
						if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
						   AndroidJNI.ExceptionClear();
						else
						{
							if(OFAchievementAndroid != null)
							{
								archievement.m_isSuccessfullyLoaded = true;
								// Here the id comes from the Java resourceID string parsed as a
								// long; for example, "42" becomes 42.
								archievement.m_id = long.Parse(OFAchievementAndroid.Call<string>("resourceID"));
								archievement.m_title = OFAchievementAndroid.Get<string>("title");
								archievement.m_description = OFAchievementAndroid.Get<string>("description");;
								archievement.m_percentComplete = OFAchievementAndroid.Get<float>("percentComplete");
								archievement.m_isUnlocked = OFAchievementAndroid.Get<bool>("isUnlocked");
								archievement.m_isSecret = OFAchievementAndroid.Get<bool>("isSecret");
								archievement.m_feintPoints = OFAchievementAndroid.Get<int>("gamerscore");
								archievement.m_position = OFAchievementAndroid.Get<int>("position");
							
								achievements.Add(archievement);
							}
						}
					}
				}
			}
		}
		
		return achievements;
	}
	
	/// <summary>
	/// Each of the three achievement calls only forwards its arguments to the bridge, and only on
	/// Android.
	/// </summary>
	public static void UpdateAchievement(int id, float percentage, bool showNotification)
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.UpdateAchievement(id, percentage, showNotification);
	}
	
	public static void IncreaseAchievementPercentage(int id, float percentIncrease, bool showNotification)
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.IncreaseAchievementPercentage(id, percentIncrease, showNotification);
	}
	
	public static void UnlockAchievement(int id)
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.UnlockAchievement(id);
	}
	
	/// <summary>
	/// m_userName comes from the name field of the nested Java user object that each score holds.
	/// </summary>
	public struct Score
	{
		public string 	m_displayText;
		public double	m_latitude;
		public int		m_leaderboardId;
		public double	m_longitude;
		public int		m_rank;
		public long		m_score;
		public string	m_userName;
		public bool m_isSuccessfullyLoaded;
	}
	
	/// <summary>
	/// There are two overloads. This one calls SubmitScore; the other calls SubmitHighScore with
	/// display text and a silent flag, passing the score before the leaderboard id.
	/// </summary>
	public static void ReportScore(int leaderboard, long score)
	{
		if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.SubmitScore(leaderboard, score);
	}
	
	public static void ReportScore(int leaderBoardId, long highscore, string displayText, bool silent)
	{
	if(Application.platform == RuntimePlatform.Android )
			openFeintAndroid.SubmitHighScore(highscore, displayText, leaderBoardId, silent);
	}
	
	/// <summary>
	/// Shared by GetLeaderboardScores, which passes onlyFriends false, and GetFriendsScores, which
	/// passes true. It returns an empty list off Android or when the bridge call fails, and it
	/// skips elements that raise an exception or are null.
	/// </summary>
	private static List<Score> RetrieveScores(int leaderboard, bool onlyFriends)
	{
		List<Score> scores = new List<Score>();
		
		if(Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaObject OFScoresAndroid = openFeintAndroid.GetLeaderboardHighScores(leaderboard, onlyFriends);
			if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
			   AndroidJNI.ExceptionClear();
			else
			{
				if(OFScoresAndroid != null)
				{
					int scoreCount = OFScoresAndroid.Call<int>("size");
					for(int i=0; i<scoreCount; ++i)
					{
						Score score = new Score();;
						AndroidJavaObject OFScoreAndroid =  OFScoresAndroid.Call<AndroidJavaObject>("get", i);
						
						if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
						   AndroidJNI.ExceptionClear();
						else
						{
							if(OFScoreAndroid != null)
							{
								score.m_isSuccessfullyLoaded = true;
								score.m_displayText = OFScoreAndroid.Get<string>("displayText");
								score.m_latitude = OFScoreAndroid.Get<double>("latitude");
								score.m_leaderboardId = OFScoreAndroid.Get<int>("leaderboardId");
								score.m_longitude = OFScoreAndroid.Get<double>("longitude");
								score.m_rank = OFScoreAndroid.Get<int>("rank");
								score.m_score = OFScoreAndroid.Get<long>("score");
								
								// The user name sits on a nested Java object, so a second Get is
								// needed to reach it.
								AndroidJavaObject OpenFeintUserAndroid = OFScoreAndroid.Get<AndroidJavaObject>("user");
								score.m_userName = OpenFeintUserAndroid.Get<string>("name");
							
								scores.Add(score);
							}
						}
					}
				}				
			}
		}
		
		
		return scores;
	}

	public static List<Score> GetLeaderboardScores(int leaderboard)
	{
		return RetrieveScores(leaderboard, false);
	}
	
	public static List<Score> GetFriendsScores(int leaderboard)
	{
		return RetrieveScores(leaderboard, true);
	}
	
	/// <summary>
	/// Returns the local user's score on one leaderboard. The default has m_score 0 and is not
	/// loaded, and callers can compare against it directly.
	/// </summary>
	public static Score GetUserScore(int leaderboard)
	{
		Score score = new Score();
		score.m_isSuccessfullyLoaded = false;
		
		if(Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaObject OFScoreAndroid = openFeintAndroid.GetUserScore( leaderboard);
			if(AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
			   AndroidJNI.ExceptionClear();
			else
			{
				if(OFScoreAndroid != null)
				{
					score.m_isSuccessfullyLoaded = true;
					score.m_displayText = OFScoreAndroid.Get<string>("displayText");
					score.m_latitude = OFScoreAndroid.Get<double>("latitude");
					score.m_leaderboardId = OFScoreAndroid.Get<int>("leaderboardId");
					score.m_longitude = OFScoreAndroid.Get<double>("longitude");
					score.m_rank = OFScoreAndroid.Get<int>("rank");
					score.m_score = OFScoreAndroid.Get<long>("score");
					
					AndroidJavaObject OpenFeintUserAndroid = OFScoreAndroid.Get<AndroidJavaObject>("user");
					score.m_userName = OpenFeintUserAndroid.Get<string>("name");
				}
			}
		}
		
		return score;
	}
}
