/*
 * Connects the Android offer SDK and turns rewards earned there into in-game currency through a
 * game server. Awake fixes a per-install code, Start connects the SDK and hooks the offers button,
 * and the button registers the combined user ID before opening offers. ClaimTapJoyCurrency starts
 * a check that asks the server what this ID is owed and starts one Claim per positive entry. Each
 * successful Claim credits ConstantObj and adds to a running total that Update announces.
 */
using UnityEngine;
using System.Collections;

public class TapJoyController : MonoBehaviour
{	
	public AndroidJavaClass tapjoyConnect;
	public AndroidJavaObject tapjoyConnectInstance;
  	public AndroidJavaObject currentActivity;

    bool queryFeaturedApp = false;
    bool queryDisplayAd = false;
    bool queryTapPoints = false;
    bool querySpendPoints = false;
    bool queryAwardPoints = false;

    public bool m_debug;
    public GameObject m_showOffersBtn;

    /// <summary>
    /// Appended to the device ID in GetUniqueID; kept in PlayerPrefs so the install keeps the same
    /// user ID across sessions.
    /// </summary>
    string m_randomCode = string.Empty;
    string m_urlClaim = "http://www.game-server.example/tyclaim.php";
    string m_urlClaimed = "http://www.game-server.example/tyclaimed.php";

    /// <summary>
    /// m_claimFinsihed is false while a check runs, which blocks a second check and holds back the
    /// notification in Update.
    /// </summary>
    int m_totalAmountClaimed;
    int m_totalAmountClaimedPrev;
    bool m_claimFinsihed = true;

	IEnumerator CheckForTapJoyCurrency()
	{
        // Resetting the total here means it counts only claims started by this check.
        m_totalAmountClaimed = 0;
        m_claimFinsihed = false;
        string uniqueID = GetUniqueID();

	    // When ConstantObj reports UnityEditor as the device ID and debugging is on, a fixed test
	    // ID lets the request be tried from the editor.
	    if (uniqueID == "UnityEditor" + m_randomCode && m_debug)
	    {
	        print("uniqueID BEFORE: " + uniqueID);
            uniqueID = "TEST_DEVICE_ID";   // test device for testing purposes
            print("uniqueID AFTER: " + uniqueID);
	    }

        string snuid = "snuid=" + uniqueID;

        WWW www = new WWW(m_urlClaim + "?" + snuid);

	    if (m_debug)
        {
            print("URL: " + m_urlClaim + "?" + snuid);
        }

        // Suspends the coroutine until the download completes.
        yield return www;

        if (www.error != null)
        {
            if (m_debug)
            {
                print("www.error: " + www.error);
            }
        }
        else
        {
            string textBody = www.text;
            // An empty body or one starting with '<', an HTML page rather than data, is logged as
            // an error and nothing is claimed.
            if (textBody == string.Empty)
            {
                if (m_debug)
                {
                    print("page error - EMPTY STR");
                }
            }
            else if (textBody[0].ToString() == "<")
            {
                if (m_debug)
                {
                    print("page error - 404");
                }
            }
            else
            {
                if (m_debug)
                {
                    print("textBody: " + textBody);
                }

                if (textBody != string.Empty)
                {
                    string idCheck = string.Empty;
                    int currencyCheck = 0;

                    if (m_debug)
                    {
                        print("got here: 2");
                    }

                    // The reply alternates keys and values separated by '^'. For
                    // "snuid^abc^currency^50", "snuid" sets the key, "abc" becomes idCheck,
                    // "currency" sets the key, and "50" becomes the amount paired with the latest
                    // snuid.
                    string[] strings = textBody.Split('^');
                    string strKey = string.Empty;
                    string strValue = string.Empty;

                    foreach (string tmpStr in strings)
                    {
                        if (m_debug) { print("got here: 3"); }
                        // A key word is taken as a key only when no key is pending; otherwise it
                        // is read as a value.
                        if (tmpStr == "snuid" || tmpStr == "currency")
                        {
                            if (strKey == string.Empty)
                            {
                                strKey = tmpStr;
                                if (m_debug) { print("strKey: " + strKey); }
                                continue;
                            }
                        }

                        if (m_debug) { print("got here: 4"); }
                        if (strKey == "snuid")
                        {
                            strValue = tmpStr;
                            if (m_debug) { print("strValue: " + strValue); }
                            idCheck = strValue;
                        }
                        else if (strKey == "currency")
                        {
                            strValue = tmpStr;
                            if (m_debug) { print("strValue: " + strValue); }
                            currencyCheck = int.Parse(strValue);

                            // Claims only entries whose ID matches this install and whose amount
                            // is positive; each starts its own Claim, so several may run at once.
                            if (idCheck == uniqueID && currencyCheck > 0)
                            {
                                if (m_debug) { print("claim tapjoy id: " + idCheck); }
                                if (m_debug) { print("claim tapjoy currency: " + currencyCheck); }

                                StartCoroutine(Claim(idCheck, currencyCheck));
                            }
                        }

                        // Cleared after every value, so the next token is read as a key.
                        strKey = string.Empty;
                    }

                    
                }
            }
        }

        // Reached after every outcome except an exception, which reopens ClaimTapJoyCurrency and
        // lets Update announce the total.
        m_claimFinsihed = true;
	}

    IEnumerator Claim(string a_id, int a_currency)
    {
        string snuid = "snuid=" + a_id;
        string currency = "currency=" + a_currency;

        // Currency is credited only when this request returns without an error.
        WWW www = new WWW(m_urlClaimed + "?" + snuid + "&" + currency);

        if (m_debug)
        {
            print("URL: " + m_urlClaimed + "?" + snuid + "&" + currency);
        }

        yield return www;

        if (www.error != null)
        {
            if (m_debug)
            {
                print("www.error: " + www.error);
            }
        }
        else
        {
            if (m_debug)
            {
                print("currency claimed");
            }

            GameObject _constantObj = GameObject.FindWithTag("ConstantObj");
            _constantObj.GetComponent<ConstantObj>().AddToZBucks(a_currency);
            m_totalAmountClaimed += a_currency;
        }
    }

    void Awake()
    {
        if (PlayerPrefs.HasKey("m_randomCode"))
        {
            m_randomCode = PlayerPrefs.GetString("m_randomCode");
        }
        else
        {
            // Random.Range excludes 100000, so the code is the prefix plus a five-digit number
            // from 10000 to 99999.
            m_randomCode = "doa" + Random.Range(10000, 100000);
            PlayerPrefs.SetString("m_randomCode", m_randomCode);
        }

        if (m_debug)
        {
            print("m_randomCode: " + m_randomCode);
        }
    }

    void Start ()
	{
        // Java interop setup; the connect instance fetched last is what BtnShowOffers calls later.
        JavaVM.AttachCurrentThread();
        AndroidJavaClass tapjoyLogClass = new AndroidJavaClass("com.tapjoy.TapjoyLog");
        tapjoyLogClass.CallStatic("enableLogging", true);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        tapjoyConnect =new AndroidJavaClass("com.tapjoy.TapjoyConnect");
        tapjoyConnect.CallStatic("requestTapjoyConnect", currentActivity, "YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
        tapjoyConnectInstance = tapjoyConnect.CallStatic<AndroidJavaObject>("getTapjoyConnectInstance");

        if (m_showOffersBtn)
        {
            m_showOffersBtn.GetComponent<UIButton>().AddInputDelegate(BtnShowOffers);
        }
	}

    public void ClaimTapJoyCurrency()
    {
        if (m_claimFinsihed)
        {
            StartCoroutine(CheckForTapJoyCurrency());
        }
    }

    void Update()
    {
        // The total is reset only when the next check begins, so this stays true on every frame
        // until then.
        if (m_totalAmountClaimed > 0 && m_claimFinsihed)
        {
            if (m_debug)
            {
                print("m_totalAmountClaimed: " + m_totalAmountClaimed);
            }

            GameObject _notificationObj = GameObject.FindWithTag("NotificationObj");
            if (_notificationObj)
            {
                // For example, claims of 50 and 25 produce "You have been awarded 75 FREE
                // Z-Bucks".
                _notificationObj.GetComponent<NotificationObj>().SetText("You have been awarded " + m_totalAmountClaimed + " FREE Z-Bucks");
                _notificationObj.GetComponent<NotificationObj>().Display(true, 10.0f);
            }
        }
    }
    private void TapPointsReceived(int a_points)
    {
      
        print("MY CLASS: TapJoy - Tap Points: " + a_points);
    }

    private void TapPointsFailed(string error)
    {
        print("MY CLASS: TapJoy - Tap Points FAILED: " + error);
    }

    void BtnShowOffers(ref POINTER_INFO ptr)
    {
        // Acts on release, release-off or tap; other pointer events are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            GameObject _constantObj = GameObject.FindWithTag("ConstantObj");
            if (_constantObj)
            {
                // Refreshes the connection state before testing it; no connection, or the platform
                // "Other", shows a message and returns without opening offers.
                _constantObj.GetComponent<ConstantObj>().RefreshCheckInternetConnection();

                if (!_constantObj.GetComponent<ConstantObj>().IsConnectedToInternet())
                {
                    GameObject _notificationObj = GameObject.FindWithTag("NotificationObj");
                    if (_notificationObj)
                    {
                        _notificationObj.GetComponent<NotificationObj>().SetText("FREE Z-Bucks requires an internet connection");
                        _notificationObj.GetComponent<NotificationObj>().Display(true, 5.0f);
                    }
                    
                    return;
                }

                if (_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
                {
                    GameObject _notificationObj = GameObject.FindWithTag("NotificationObj");
                    if (_notificationObj)
                    {
                        _notificationObj.GetComponent<NotificationObj>().SetText("FREE Z-Bucks is not supported in this version");
                        _notificationObj.GetComponent<NotificationObj>().Display(true, 5.0f);
                    }

                    return;
                }
            }

            // This is the same ID that CheckForTapJoyCurrency sends as snuid, so server rewards
            // match back to this install.
            tapjoyConnectInstance.Call("setUserID", GetUniqueID());
            tapjoyConnectInstance.Call("showOffers");
        }
    }

    string GetUniqueID()
    {
        // Device ID "abc" with code "doa12345" gives "abcdoa12345"; an object tagged ConstantObj
        // must exist.
        string _id = GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().GetUniqueID() + m_randomCode;

        if (m_debug)
        {
            print("uniqueID: " + _id);
        }

        return _id;
    }
}
