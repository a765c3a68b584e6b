using UnityEngine;

/// <summary>
/// Persists across scenes so the dashboard button delegate and achievement rewards stay available.
/// </summary>
public class OpenFeintDOA : MonoBehaviour {

	/// <summary>
	/// Achievement ids passed to UnlockAchievement. The real OpenFeint ids are not in the code;
	/// these stand in for them and differ from every other id unlocked in src.
	/// </summary>
	public class ACHIEVEMENTS
	{
		public const int M5_CHEMICAL_BOMB = 9900005;
		public const int M12_PROXIMITY_MINE = 9900012;
	}

	public GameObject m_openFeintBtn;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);	
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Call this once the button exists. Each call adds another delegate, and the handler would
	/// then run once per added delegate.
	/// </summary>
	public void ApplyDelegate()
	{
		if(m_openFeintBtn)
		{
			m_openFeintBtn.GetComponent<UIButton>().AddInputDelegate( OpenFeintBtn );
		}
	}

	void OpenFeintBtn( ref POINTER_INFO ptr )
	{
		// Reacts to TAP or RELEASE, the end of a touch, so one touch opens the dashboard once.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			GameObject constantObject = GameObject.FindWithTag("ConstantObj");
			if(constantObject)
			{
				ConstantObj co = constantObject.GetComponent<ConstantObj>();
				co.RefreshCheckInternetConnection();
				if(!co.IsConnectedToInternet())
				{
					GameObject msgObject = GameObject.FindWithTag("NotificationObj");
					if(msgObject)
					{
					    NotificationObj no = msgObject.GetComponent<NotificationObj>();
    					no.SetText("OpenFeint requires an internet connection");
						no.Display(true, 5);
					}
					return;
				}
				// The connectivity check runs first, so an offline player sees the internet
				// message even on an unsupported platform.
				if(co.PlatformIs() == "Other")
				{
					GameObject msgObject = GameObject.FindWithTag("NotificationObj");
					if(msgObject)
					{
					    NotificationObj no = msgObject.GetComponent<NotificationObj>();
    					no.SetText("OpenFeint is not supported in this version");
						no.Display(true, 5);
					}
					return;
				}
			}
			
			OpenFeintController.ViewDashboard();
		}		
	}
	
	/// <summary>
	/// The PlayerPrefs key "achievement"+id records the reward, for example "achievement12". That
	/// way 1 Z-Buck is granted at most once per id, even across sessions.
	/// </summary>
	public void UnlockAchievement(int a_id)
	{
		OpenFeintController.UnlockAchievement(a_id);
		
		//SET PREFERENCE FOR AWARDED Z-BUCKS
		string achievementString = "achievement"+a_id;
		if(!PlayerPrefs.HasKey(achievementString))
		{
			// The key is set only with the Z-Buck, so a reward the scene could not give stays due.
			GameObject zBuckCount = GameObject.FindWithTag("Z-BucksTotal");
			GameObject constantObject = GameObject.FindWithTag("ConstantObj");
			if(zBuckCount && constantObject)
			{
				PlayerPrefs.SetInt(achievementString, 1);
				constantObject.GetComponent<ConstantObj>().AddToZBucks(1);
				zBuckCount.GetComponent<Pulse>().SetPlusEnabled(true, true);
				zBuckCount.GetComponent<SpriteText>().Text = constantObject.GetComponent<ConstantObj>().GetZBucks().ToString();
			}
		}
	}
}
