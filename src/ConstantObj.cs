/*
 * Keeps game-wide state that lives across scene loads, since Awake marks the object with
 * DontDestroyOnLoad. It holds the zBucks balance, mirrors it to the "zBucks" PlayerPrefs key, and
 * shows it on an optional SpriteText label. It answers purchase-code lookups against two inspector
 * item arrays. It also records internet reachability and resolves a graphics tier from the
 * detected hardware and the stored choice. Awake must finish first: it optionally wipes prefs,
 * reads reachability and the device ID, restores the balance, then settles the tier. Update
 * handles the Android back key per scene.
 */
using UnityEngine;

public class ConstantObj : MonoBehaviour
{
    private bool m_isConnectedToInternet;

    /// <summary>
    /// Inspector switch read only in Awake; it wipes every PlayerPrefs key, not only the ones this
    /// class writes.
    /// </summary>
    public bool m_clearPlayerPrefs;

    /// <summary>
    /// Gates most of the diagnostic print calls in this class.
    /// </summary>
    public bool m_debug;

    private string m_uniqueID = string.Empty;

    public GameObject m_zBucksTotalObj;
    /// <summary>
    /// Starting balance: used on a first run, when RestoreZBucks finds no "zBucks" key and stores
    /// this value.
    /// </summary>
    private float m_zBucksTotal = 15;

    /// <summary>
    /// Searched by purchase code for the zBucks unlock check, for prices and by
    /// RefreshCheckAllUpates; each entry needs an ItemObj component.
    /// </summary>
    public GameObject[] m_items;

    /// <summary>
    /// Second item list, searched only by CheckItemPurchasesIsUnlocked.
    /// </summary>
    public GameObject[] m_itemsPurchases;

    private GameObject m_scripts;

    private GameObject m_mainMenuObj;

    /// <summary>
    /// Tier detected from the hardware in Awake; a stored selection is never left above it after
    /// loading.
    /// </summary>
    private string m_minSpecCheck = "low";

    /// <summary>
    /// PlayerPrefs key under which the player's chosen tier is kept.
    /// </summary>
    private string m_selectedMinSpecsKey = "graphicSpecs";

    /// <summary>
    /// Tier the player chose; on a first run it is set to the detected tier.
    /// </summary>
    private string m_selectedMinSpecs = "low";

    //***************************************************************************************
    // PUBLIC FUNCTIONS
    //***************************************************************************************
    public bool IsConnectedToInternet()
    {
        return m_isConnectedToInternet;
    }

    //***
    public void SetMainMenuObj( GameObject a_mainMenuObj )
    {
        // Update only honours Escape-to-quit on the main menu once this has been set.
        m_mainMenuObj = a_mainMenuObj;
    }

    //***
    public string GetUniqueID()
    {
        return m_uniqueID;
    }

    //***
    public float GetZBucks()
    {
        return m_zBucksTotal;
    }

    //***
    public void AddToZBucks( float a_amount )
    {
        // Stores before refreshing the label so the saved and shown balance match; no cap is
        // applied.
        m_zBucksTotal += a_amount;
        StoreZBucks();
        UpdateZBucks();
    }

    //***
    public void SpendZBucks( float a_amount )
    {
        // There is no balance check here, so callers must compare against GetZBucks first;
        // spending 20 from the default 15 would store and show -5.
        m_zBucksTotal -= a_amount;
        StoreZBucks();
        UpdateZBucks();
    }

    //***
    public void StoreZBucks()
    {
        // SetFloat updates PlayerPrefs in memory; it reaches disk on PlayerPrefs.Save or
        // application quit.
        PlayerPrefs.SetFloat( "zBucks", m_zBucksTotal );
    }

    //***
    public void RestoreZBucks()
    {
        // On a first run the key is missing, so the current balance (15 after a fresh start) is
        // written to create it.
        if ( PlayerPrefs.HasKey( "zBucks" ) )
        {
            m_zBucksTotal = PlayerPrefs.GetFloat( "zBucks" );
        }
        else
        {
            StoreZBucks();
        }

        UpdateZBucks();
    }

    //***
    public void UpdateZBucks()
    {
        // The label object is optional; when it is unset the balance changes without display. A
        // balance of 15 renders as "15", 2.5 as "2.5".
        if ( m_zBucksTotalObj )
        {
            m_zBucksTotalObj.GetComponent<SpriteText>().Text = m_zBucksTotal.ToString();
        }
    }

    //***
    //***
    // checks this upgrade is already unlocked
    // dont use is never refreshes the list on a restore purchased click
    //***
    public bool CheckItemZBucksIsUnlocked( string a_itemID )
    {
        // Linear scan by purchase code. A matching but unpurchased item does not end the search,
        // so with duplicate codes any purchased copy returns true. No match, or an empty array,
        // gives false.
        int totalItemCount = m_items.Length;
        for ( int i = 0; i < totalItemCount; i++ )
        {
            if ( a_itemID == m_items[i].GetComponent<ItemObj>().m_purchaseCode )
            {
                if ( m_debug )
                {
                    print( "*** a_itemID ID ( " + a_itemID + " ) == item ID ( " + m_items[i].GetComponent<ItemObj>().m_purchaseCode + " ) " );
                }

                if ( m_items[i].GetComponent<ItemObj>().m_isPurchased )
                {
                    if ( m_debug )
                    {
                        print( "*** item ID *HAS BEEN* purchased: " + a_itemID );
                    }

                    return true;
                }
                else
                {
                    if ( m_debug )
                    {
                        print( "*** this product is *NOT* purchased" );
                    }
                }

            }
        }

        return false;
    }

    //***
    public bool CheckItemPurchasesIsUnlocked( string a_itemID )
    {
        // Same scan as CheckItemZBucksIsUnlocked, but over m_itemsPurchases.
        int totalItemCount = m_itemsPurchases.Length;
        for ( int i = 0; i < totalItemCount; i++ )
        {
            if ( a_itemID == m_itemsPurchases[i].GetComponent<ItemObj>().m_purchaseCode )
            {
                if ( m_debug )
                {
                    print( "*** a_itemID ID ( " + a_itemID + " ) == item ID ( " + m_itemsPurchases[i].GetComponent<ItemObj>().m_purchaseCode + " ) " );
                }

                if ( m_itemsPurchases[i].GetComponent<ItemObj>().m_isPurchased )
                {
                    print( "*** item ID *HAS BEEN* purchased: " + a_itemID );

                    return true;
                }
                else
                {
                    if ( m_debug )
                    {
                        print( "*** this product is *NOT* purchased" );
                    }
                }

            }
        }

        return false;
    }

    //***
    // get suggested retail price
    //***
    public float GetZBuckItemCost( string a_itemID )
    {
        // The first match wins. 0 is returned both for an unknown code and for an item costing 0,
        // so callers cannot tell these apart.
        int totalItemCount = m_items.Length;
        for ( int i = 0; i < totalItemCount; i++ )
        {
            if ( a_itemID == m_items[i].GetComponent<ItemObj>().m_purchaseCode )
            {
                return m_items[i].GetComponent<ItemObj>().m_cost;
            }
        }

        return 0.0f;
    }

    //***
    public void RefreshCheckInternetConnection()
    {
        // Each call reads the reachability again, so a device that went offline reads false.
        if ( iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork ||
            iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork )
        {
            // WiFi and carrier data both count as online; any other reachability value gives
            // false.
            m_isConnectedToInternet = true;
        }
        else
        {
            m_isConnectedToInternet = false;
        }


        if ( m_debug ) { print( "m_isConnectedToInternet: " + m_isConnectedToInternet ); }
    }

    //***
    public string GetMinimumSpecs()
    {
        return m_minSpecCheck;
    }

    //***
    public string GetSelectedMinimumSpecs()
    {
        return m_selectedMinSpecs;
    }

    //***
    public void SetSelectedMinimumSpecs( string a_specs )
    {
        m_selectedMinSpecs = a_specs;
        // Stored at once, without the clamp that Awake applies; a tier above the detected one is
        // kept until the next Awake lowers it.
        PlayerPrefs.SetString( m_selectedMinSpecsKey, m_selectedMinSpecs );
    }

    //***************************************************************************************
    // PRIVATE
    //***************************************************************************************
    void Awake()
    {
        DontDestroyOnLoad( this ); // keep this persistent across scenes!

        // Cleared before the balance and tier are restored below, so they start from their defaults.
        if ( m_clearPlayerPrefs )
        {
            PlayerPrefs.DeleteAll();
        }

        // Order matters here: reachability and device ID come first, then the balance, then the
        // tier, which needs the detected tier before the stored one can be clamped.
        RefreshCheckInternetConnection();

        if ( m_debug ) { print( "m_uniqueID: " + iPhoneSettings.uniqueIdentifier ); }
        m_uniqueID = iPhoneSettings.uniqueIdentifier;

        RestoreZBucks();

        bool foundMinSpecPref = false;
        if ( PlayerPrefs.HasKey( m_selectedMinSpecsKey ) )
        {
            m_selectedMinSpecs = PlayerPrefs.GetString( m_selectedMinSpecsKey );
            foundMinSpecPref = true;
        }

        // Detection runs on every launch, so prefs carried over to weaker hardware get lowered
        // below.
        m_minSpecCheck = CheckMinimumSpecs();

        // On a first run the detected tier becomes both the stored and the selected tier. Later, a
        // stored tier above the detected one drops to it: stored "high" on a device detected as
        // "medium" becomes "medium", while stored "low" on a "high" device stays "low". The
        // lowered value is not written back to prefs here.
        if ( !foundMinSpecPref )
        {
            PlayerPrefs.SetString( m_selectedMinSpecsKey, m_minSpecCheck );
            m_selectedMinSpecs = m_minSpecCheck;
        }
        else
        {
            // if stored uptions from a high end device to a low end device
            if ( ( m_selectedMinSpecs == "medium" && m_minSpecCheck == "low" ) ||
                ( m_selectedMinSpecs == "high" && m_minSpecCheck == "low" ) ||
                ( m_selectedMinSpecs == "high" && m_minSpecCheck == "medium" )
                )
            {
                m_selectedMinSpecs = m_minSpecCheck;
            }
        }

        if ( m_debug ) { print( "m_selectedMinSpecs: " + m_selectedMinSpecs ); }
    }

    //***
    // for debugging now while testing shop, but should 
    // be used if a hacker force unlocks an upgrade
    //***
    public void RefreshCheckAllUpates()
    {
        int totalItemCount = m_items.Length;
        for ( int i = 0; i < totalItemCount; i++ )
        {
            GameObject itemObj = m_items[i];
            if ( itemObj )
            {
                // Null entries are skipped; each ItemObj re-evaluates its own purchased flag,
                // which the unlock checks above read.
                itemObj.GetComponent<ItemObj>().CheckIfPurchased();
            }
        }  
    }

    //***
    void Start()
    {
        m_scripts = GameObject.FindWithTag( "Scripts" );

        // Repeats the refresh done in RestoreZBucks, this time after every object's Awake has run.
        UpdateZBucks();
    }

    //***
    void Update()
    {
        // The back key is handled only on Android. In the four gameplay and loading scenes it
        // returns to the menu through "LoadingToMainMenu". On "MainMenu1" it quits, but only after
        // SetMainMenuObj has registered a menu. Other scenes ignore it. GetKey stays true on every
        // frame the key is held.
        if ( Application.platform == RuntimePlatform.Android )
        {
            if ( Input.GetKey( KeyCode.Escape ) )
            {
                if ( Application.loadedLevelName == "Game" ||
                    Application.loadedLevelName == "Tutorial" ||
                    Application.loadedLevelName == "Loading" ||
                    Application.loadedLevelName == "LoadingTutorial" )
                {
                    Application.LoadLevel( "LoadingToMainMenu" );
                }
                else
                {
                    // close game if clicking back key on main menu screen
                    if ( m_mainMenuObj && Input.GetKey( KeyCode.Escape ) && Application.loadedLevelName == "MainMenu1" )
                    {
                        Application.Quit();
                    }
                }
            }

        }
    }

    //***
    private string CheckMinimumSpecs()
    {
        // Screens wider than 1000 pixels take the wide branch: "high" for iPad2Gen or one specific
        // device model string, otherwise "low". Narrower screens get "high" when the generation
        // reads Unknown, and "low" otherwise.
        if ( Screen.width > 1000 )
        {
            string minSettings = "low";

            // s1
            if ( iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || SystemInfo.deviceModel == "NVIDIA Cardhu" )
            {
                minSettings = "high";
            }
            // s2
            else
            {
                minSettings = "low";
            }

            return minSettings;
        }
        else
        {
            if ( iPhoneSettings.generation == iPhoneGeneration.Unknown )
            {
                return "high";
            }
            else
            {
                if ( iPhoneSettings.generation == iPhoneGeneration.iPhone ||
                    iPhoneSettings.generation == iPhoneGeneration.iPhone3G ||
                    iPhoneSettings.generation == iPhoneGeneration.iPhone3GS ||
                    iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen ||
                    iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen ||
                    iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen ||
                    iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen ||
                    iPhoneSettings.generation == iPhoneGeneration.iPad1Gen ||
                    iPhoneSettings.generation == iPhoneGeneration.iPhone4 )
                {
                    return "low";
                }
                else
                {
                    return "low";
                }
            }
        }
    }

    //***
    // redundant, rewrote min specs
    // disables sounds on low end devices
    //***
    public bool DeviceSoundEnabled()
    {
        // Uses the same width split: wide screens enable sound only for iPad2Gen, and narrow ones
        // only when the generation reads Unknown.
        if ( Screen.width > 1000 )
        {
            if ( iPhoneSettings.generation == iPhoneGeneration.iPad2Gen )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if ( iPhoneSettings.generation == iPhoneGeneration.Unknown )
        {
            return true;
        }
        else
        {
            if ( iPhoneSettings.generation == iPhoneGeneration.iPhone ||
                iPhoneSettings.generation == iPhoneGeneration.iPhone3G ||
                iPhoneSettings.generation == iPhoneGeneration.iPhone3GS ||
                iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen ||
                iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen ||
                iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen ||
                iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen ||
                iPhoneSettings.generation == iPhoneGeneration.iPad1Gen ||
                iPhoneSettings.generation == iPhoneGeneration.iPhone4 )
            {
                return false;
            }
            else
            {
                return false;
            }
        }
    }

    // for console platform
    public string PlatformIs()
    {
        // Returns a fixed value; Door compares it with "Other" to decide on its key hint.
        return "Android";
    }
}
