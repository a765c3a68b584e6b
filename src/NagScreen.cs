using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent controller: once online on m_playAdvertOnScene, it fetches the advert data, shows
/// each advert ID at most once and loads the advert scene.
/// </summary>
public class NagScreen : MonoBehaviour {
    // url address of the "advert data" file .txt that contains the "key value pair(s) of data ...
    public string m_nagDataURL = string.Empty;

    // 'play' the advert on the loaded level/scene called MainMenu1 ... 
    public string m_playAdvertOnScene = "MainMenu1";

    // main system "flags" which control whether the advert screen renders
    // or not depending on the advert .txt file's data being processed
    bool m_nagShow = false;
    Texture2D m_nagAdvert = null;
    bool m_nagDisabled = false;
    bool m_isConnectedToInternet = false;

    // debug flag
    public bool m_debug = true;

    // key-to-value, remote advert data variables ...
    string m_nagID = string.Empty;
    string m_nagImageURLAndroid = string.Empty;
    string m_nagImageURLiOS = string.Empty;
    string m_nagImageURLOther = string.Empty;
    string m_nagAppURLAndroid = string.Empty;
    string m_nagAppURLiOS = string.Empty;
    string m_nagAppURLOther = string.Empty;

    string m_lastSceneName = string.Empty; // cache last scene before switching to advert screen ...
    /// <summary>
    /// NagScene finds this object by the "NagScreen" tag, so this object must carry that tag.
    /// </summary>
    string m_nagSceneName = "NagScene"; // advert ".cs", .unity file and "GameObject" must share same name ...
    /// <summary>
    /// Stops FixedUpdate from starting the coroutine on every physics step while the menu scene
    /// stays loaded.
    /// </summary>
    bool m_init = true; // initialise the IF statement once ...

    // return ref
    public Texture2D GetImage()
    {
        return m_nagAdvert;
    }

    // return ref
    public string GetLastScene()
    {
        return m_lastSceneName;
    }

    // return ref
    public bool IsConnectedToInternet()
    {
        return m_isConnectedToInternet;
    }

    // refresh check internet connection ...
    public void RefreshCheckInternetConnection()
    {
		// there is ONLY 2 major checks for an internet connection right now.
		// the second check is for the app being connected to a mobile neworking signal ...
        if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaLocalAreaNetwork ||
		iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // This flag starts false and is only ever set to true here. FixedUpdate will not start
            // the fetch while it is false.
            m_isConnectedToInternet = true;
        }
        
		if (m_debug)
        {
            print("m_isConnectedToInternet: " + m_isConnectedToInternet);
        }
    }

    // simple helper function ...
    string PlatformIs() {
            // GetAppURL and CheckNagData choose their per-platform fields by comparing against
            // this result.
            return "Android";		
    }
	
	// return ref
	public string GetAppURL() {
		
		// Returns an empty string when the data file did not supply the matching key.
		if (PlatformIs() == "iOS") {
			if (m_debug)
			{
				print("using 'iOS' App URL = " + m_nagAppURLiOS);
			}
			
			return m_nagAppURLiOS;			
		} else if(PlatformIs() == "Android") {
			if (m_debug)
			{
				print("using 'Android' App URL = " + m_nagAppURLAndroid);
			}
			
			return m_nagAppURLAndroid;
		} else {
			if (m_debug)
			{
				print("using 'Other' App URL = " + m_nagAppURLOther);
			}
			
			return m_nagAppURLOther;	
		}
	}
	
	// Co-routine to ensure correct firing sequence ...
    IEnumerator CheckNagData()
    {
        // if this file request is EMPTY, then we are connecting OK, but nothing was returned
        // this file will control the entire advert system, if this file is EMPTY, no other
        // image name or link will need to be fetched - as this will be all the information that
		// is required to process and display the advert ... 
        WWW www = new WWW(m_nagDataURL);

        yield return www;

        // On a request error nothing is parsed, and the decision below uses whatever the fields
        // already hold.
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

            if (textBody == string.Empty)
            {
                if (m_debug)
                {
                    print("page error - EMPTY STR");
                }
            }
            else
            {
                // if first char = '<', then it's an error ...
                if (textBody[0].ToString()=="<")
                {
                    // _404 ...

                    if (m_debug)
                    {
                        print("page error - 404");
                    }
                }
                else
                {
                    // data from the .txt file was fetched ok. Now we process the data it into it's respective values

                    // sanity check ...
                    if (m_debug)
                    {
                        print("textBody: " + textBody);
                    }

                    if (textBody != string.Empty)
                    {
                        // NOTE$ won't display adverts on differing resolution devices
                        // UNLESS they are designed for the correct screen resolution ...

                        // split by '^' value, in-order to process all values ...
                        string[] strings = textBody.Split('^');

                        string strKey = string.Empty;
                        string strValue = string.Empty;

                        foreach (string tmpStr in strings)
                        {
                            // if this string is one of the 'nag' keys and no key is
                            // pending yet, remember it as the key for the next value ...
                            if ((tmpStr == "nagid") ||
                                (tmpStr == "nagimageandroid") ||
                                (tmpStr == "nagappandroid") ||
								(tmpStr == "nagimageios") ||
								(tmpStr == "nagappios") ||
								(tmpStr == "nagimageother") ||
								(tmpStr == "nagappother") ||
                                (tmpStr == "nagshow"))
                            {
                                // A key name is only taken as a key when none is pending. If a
                                // value itself equals a key name, it is stored as the value.
                                if (strKey == string.Empty)
                                {
                                    // it's a "nag key", so assign the string this:
                                    strKey = tmpStr;

                                    // sanity check ...
                                    if (m_debug)
                                    {
                                        print("strKey: " + strKey);
                                    }

                                    continue;
                                }
                            }

                            // a key is pending, so this string is its value ...
                            if (strKey == "nagid")
                            {
                                strValue = tmpStr;

                                // sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagID = strValue;
                            }
                            else if (strKey == "nagimageandroid")
                            {
                                strValue = tmpStr;

                                // sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagImageURLAndroid = strValue;
                            }
                            else if (strKey == "nagappandroid")
                            {
                                strValue = tmpStr;

                                // sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagAppURLAndroid = strValue;
                            }
							else if (strKey == "nagimageios")
                            {
                                strValue = tmpStr;

                                // sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagImageURLiOS = strValue;									
							}
							else if (strKey == "nagappios")
                            {
                                strValue = tmpStr;

                                // sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagAppURLiOS = strValue;
							}
							else if (strKey == "nagimageother")
                            {
                                strValue = tmpStr;

                                // sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagImageURLOther = strValue;
							}
							else if (strKey == "nagappother")
                            {
                                strValue = tmpStr;

                                // sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagAppURLOther = strValue;						
                            }
                            else if (strKey == "nagshow")
                            {
                                strValue = tmpStr;
								
								// sanity check ...
                                if (m_debug)
                                {
                                    print("strValue: " + strValue);
                                }

                                // set data ...
                                m_nagShow = bool.Parse(strValue);
                            }

                            // Cleared after every value, and also after any unknown token that
                            // arrives with no key pending, so such tokens are skipped.
                            strKey = string.Empty;
                        }
                    }
                }
            }
        }

        // nagShow (m_nagShow) is only set to TRUE, when the advert (.txt) file is considered fit to load,
        // and active to show on the system ....

        if (!m_nagShow)
        {
            if (m_debug)
            {
                print("Do nothing as the advert is set to FALSE, see if it is TRUE later");
            }
        }
        else
        {
            // The advert needs both a store URL and an image URL for the current platform. If
            // either is missing, nothing is shown.
            bool appURLNotEmpty = false;
			
			if (PlatformIs() == "iOS") {
            	if(m_nagAppURLiOS != string.Empty) {
					appURLNotEmpty = true;
				}
				else 	if (m_debug)
	                {
	                    print("m_nagAppURLiOS -> the app URL being used is empty in the .php file ...");
	                }
			}
			else if(PlatformIs() == "Android") {
            	if(m_nagAppURLAndroid != string.Empty) {
					appURLNotEmpty = true;
				}
				else 	if (m_debug)
	                {
	                    print("m_nagAppURLAndroid -> the app URL being used is empty in the .php file ...");
	                }
			}
			else {
            	if(m_nagAppURLOther != string.Empty) {
					appURLNotEmpty = true;
				}
				else 	if (m_debug)
	                {
	                    print("m_nagAppURLOther -> the app URL being used is empty in the .php file ...");
	                }
            }

            WWW wwwImage = null;

            if (m_nagShow)
            {
				if(PlatformIs() == "iOS") {
					if(m_nagImageURLiOS != string.Empty) {
	                	// fetch advert image by finding out which platform the app is running on ...
		                if (m_debug)
		                {
		                    print("using 'iOS' image = " + m_nagImageURLiOS);
		                }
						
	                	wwwImage = new WWW(m_nagImageURLiOS);
					}
					else
					{
		                if (m_debug)
		                {
		                    print("m_nagImageURLiOS -> wwwImage is NULL due to the image URL being empty in the .php file ...");
		                }						
					}
				}
				else if(PlatformIs() == "Android") {
					if(m_nagImageURLAndroid != string.Empty) {
	                	// fetch advert image by finding out which platform the app is running on ...
		                if (m_debug)
		                {
		                    print("using 'Android' image = " + m_nagImageURLAndroid);
		                }
						
	                	wwwImage = new WWW(m_nagImageURLAndroid);
					}
					else
					{
		                if (m_debug)
		                {
		                    print("m_nagImageURLAndroid -> wwwImage is NULL due to the image URL being empty in the .php file ...");
		                }						
					}
				}
				else
				{
					if(m_nagImageURLOther != string.Empty) {
	                	// fetch advert image by finding out which platform the app is running on ...
		                if (m_debug)
		                {
		                    print("using 'Other' image = " + m_nagImageURLOther);
		                }
						
	                	wwwImage = new WWW(m_nagImageURLOther);
					}
					else
					{
		                if (m_debug)
		                {
		                    print("m_nagImageURLOther -> wwwImage is NULL due to the image URL being empty in the .php file ...");
		                }						
					}
				}
            }

            // The image request is already running at this point, but it is only awaited if the
            // advert turns out to be new.
            if (appURLNotEmpty && wwwImage != null)
            {
                // OK the advert data .txt file is considered safe: it holds the advert ID,
                // the image and app URLs for this platform and the nagShow flag ...

                if (PlayerPrefs.HasKey("m_nagID"))
                {
                    string previousID = PlayerPrefs.GetString("m_nagID");

                    if (m_debug)
                    {
                        print("PlayerPrefs.GetString(m_nagID): " + previousID + " == m_nagID: " + m_nagID);
                    }

                    // PlayerPrefs keeps the last ID across runs, so an advert with the same ID is
                    // shown only once per install.
                    if (previousID == m_nagID)
                    {
                        if (m_debug)
                        {
                            print(" -> Already seen this advert ...");                            
                        }

                        m_nagShow = false;
                    }
                    else
                    {
                        if (m_debug)
                        {
                            print(" -> New advert not displayed yet ...");
                        }
                    }
                }

                if (m_nagShow)
                {
                    yield return wwwImage;

                    m_nagAdvert = wwwImage.texture;

                    
                    // this makes sure, the advert image is always at a certain resolution to fit in the space more flexibly ...

                    // 1024 x 720

                    if (m_nagAdvert.width != 1024 || m_nagAdvert.height != 720)
                    {
                        m_nagShow = false;
                        // Set in both branches, so FixedUpdate never starts another fetch for the
                        // lifetime of this object.
                        m_nagDisabled = true;
                    }
                    else
                    {

                        if (m_debug)
                        {
                            print("image loaded");
                        }
                        m_nagDisabled = true;

                        // load advert ... only over the scene that asked for it, not over a
                        // level the player went on to while the image was downloading
                        if (Application.loadedLevelName == m_lastSceneName)
                        {
                            // update prefs with new ID, once its image is loaded and shown ...
                            PlayerPrefs.SetString("m_nagID", m_nagID);

                            if (m_debug)
                            {
                                print("m_nagID STORED: " + m_nagID);
                            }

                            Application.LoadLevel(m_nagSceneName);
                        }
                    }
                }
            }
        }
    }

    // Use this for initialization
    void Awake() {
        // these objects must survive scene (level) changes ...
        DontDestroyOnLoad(gameObject);
    }
	
	// Use this for initialization
	void Start () {
        if (m_debug)
        {
            print("NagScreen -> void Start()");
        }

        // refresh and check whether connected
        RefreshCheckInternetConnection();
    }

    void FixedUpdate()
    {
        // this system will only trigger ONCE on a loaded up level.
        // though different times to "play" the advert can be set here ...

        if (!m_nagDisabled && Application.loadedLevelName == m_playAdvertOnScene && m_init)
        {
            // Returns before clearing m_init, so the check repeats on each step while offline.
            if (!m_isConnectedToInternet)
            {
                return;
            }

            // on the splash screen, the first scene is MainMenu1
            if (m_debug)
            {
                print("NagScreen -> Application.loadedLevelName == m_playAdvertOnScene");
            }

            // store previous scene before switching ...
            m_lastSceneName = Application.loadedLevelName;

            StartCoroutine(CheckNagData());

            m_init = false;
        }

        // reset to false when using the in-game back-button ...
        // no more cross scene Instantiation errors ...
        if (Application.loadedLevelName != m_playAdvertOnScene)
        {
            // Re-arms the trigger whenever another scene is loaded, so returning to the menu can
            // start a fetch again unless m_nagDisabled is set.
            m_init = true;
        }
    }
}
