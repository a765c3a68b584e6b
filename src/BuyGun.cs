/*
 * Lets the player buy a gun, or ammo for it, from a wall object, and is called by the buy button
 * through GetDescription and Purchase. Start appends the prices to the descriptions and tints the
 * object and all of its children green or red. It does this by whether the gun needs a Z-Bucks
 * unlock and whether that unlock is owned, and a locked gun gets a lock message. GetDescription
 * picks the ammo or the gun text from the player's gun state. Purchase refuses locked guns, then
 * charges either price and switches to the weapon.
 */
using UnityEngine;

//
//	Used For: Allows the player to purchase adivtional guns / ammo
//
public class BuyGun : MonoBehaviour
{
	//
	//	Inisialised Data
	//
	public int m_cost = 0;
	/// <summary>
	/// m_cost buys the gun, and m_costForAmmo refills it when it is in hand or is an out-of-ammo
	/// secondary.
	/// </summary>
	public int m_costForAmmo = 0;
	
	/// <summary>
	/// Start appends the cost once, so a cost of 500 yields "Purchase gun for $500".
	/// </summary>
	public string m_description = "Purchase gun for $";
	public string m_descriptionAmmo = "Purchase ammo for $";
	public string m_descriptionUnavailable = "This weapon is locked, use your Z-Bucks to unlock it in the menu!";

	/// <summary>
	/// When empty, no Z-Bucks unlock is required and the gun is tinted available.
	/// </summary>
	public string m_purchaseCode = string.Empty;

	public int m_weaponNum = 0;

	/// <summary>
	/// Starts true and becomes false only for an owned purchase code, so GetDescription adds the E
	/// hint only to unlocked coded guns.
	/// </summary>
	private bool m_gunLocked = true;

	//
	//	References
	//
	private GameObject m_gameplay = null;
	private GameObject m_player = null;

	//
	//	SubObjects
	//
	public GameObject m_renderObj1 = null;
	public GameObject m_renderObj2 = null;

	private GameObject m_constantObj = null;

	private Color m_tintAvailable = new Color(0.0f, 1.0f, 0.0f, 1.0f);
	private Color m_tintUnavailable = new Color(1.0f, 0.0f, 0.0f, 1.0f);

	// Use this for initialization
	void Start()
	{
		//	Values
		m_description += m_cost;
		m_descriptionAmmo += m_costForAmmo;

		//	Find
		m_constantObj = GameObject.FindWithTag("ConstantObj");

		//	Find
		m_gameplay = GameObject.FindWithTag("Scripts");
		// The player is fetched once here, so Gameplay must already hold it when this Start runs.
		m_player = m_gameplay.GetComponent<Gameplay>().GetPlayer();

		if( m_purchaseCode == string.Empty )
		{
			ColorCheck(gameObject, m_tintAvailable);
		}
		else
		{
			GameObject tempObj = GameObject.FindWithTag("ConstantObj");
			if( tempObj)
			{
				if( tempObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_purchaseCode) )
				{
					ColorCheck(gameObject, m_tintAvailable);
					m_gunLocked = false;
				}
				else
				{
					ColorCheck(gameObject, m_tintUnavailable);
					m_gunLocked = true;
					// Only the gun text is replaced; the ammo text keeps its price.
					m_description = "This weapon is locked, you need " + tempObj.GetComponent<ConstantObj>().GetZBuckItemCost(m_purchaseCode) + " Z-Bucks to unlock it via the main menu!";
				}
			}
		}
	}

	//
	//	Public Functions
	//
	public string GetDescription()
	{
		// The E-key hint is added only on the "Other" platform, and the ammo text is chosen when
		// this gun is in hand or is an empty secondary.
		string returnStr = string.Empty;

		if( m_constantObj )
		{
			if( !m_gunLocked && m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other" )
			{
				returnStr = " (Press \"E\")";
			}
		}

		if( IsEmptySecondary() )
		{
			return m_descriptionAmmo + returnStr;
		}

		if( m_player.GetComponent<Player>().GetCurrentGunIndex() == m_weaponNum )
			return m_descriptionAmmo + returnStr;

		return m_description + returnStr;
	}

	/// <summary>
	/// This gun is the player's secondary, not in hand, and out of ammo: Purchase charges the ammo
	/// price that GetDescription shows.
	/// </summary>
	private bool IsEmptySecondary()
	{
		return m_player.GetComponent<Player>().GetCurrentGunIndex() != m_weaponNum &&
		       m_player.GetComponent<Player>().GetSecondaryGunIndex() == m_weaponNum &&
		       m_player.GetComponent<Player>().IsOutOfAmmoSecondaryGun();
	}

	/// <summary>
	/// Walks every descendant depth-first and tints each GunWall it finds, including one on the
	/// root.
	/// </summary>
	private void ColorCheck(GameObject a_object, Color a_color)
	{
		if( a_object == null )
			return;

		if( a_object.GetComponent<GunWall>() )
		{
			a_object.GetComponent<GunWall>().SetColor(a_color);
		}

		bool searching = true;
		int i = 0;
		while(searching == true)
		{
			if(i >= a_object.transform.childCount)
				break;

			GameObject tempObj = a_object.transform.GetChild(i).gameObject;
			if(tempObj == null )
			{
				searching = false;
			}
			else
			{
				ColorCheck(tempObj, a_color);
			}
			
			++i;
		}
	}

	//
	//	Deal with the purchase of this object
	//
	public bool Purchase()
	{
		//
		//	if we haven't purchased it see if we can purchase it
		//
		GameObject tmpObj = GameObject.FindWithTag("ConstantObj");
		// An empty purchase code always passes this lock check.
		if( tmpObj && !tmpObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_purchaseCode) &&
		    m_purchaseCode != string.Empty)
		{
			print("GAME: Can't purchase this weapon as it is locked");
			return false;
		}

		if( m_player.GetComponent<Player>().GetCurrentGunIndex() == m_weaponNum )
		{
			// Full ammo returns false, which BuyBtn treats as a failed purchase.
			if( m_player.GetComponent<Player>().IsAmmoFull() )
			{
				return false;
			}

			if( m_player.GetComponent<Player>().GetCash() >= m_costForAmmo )
			{
				m_player.GetComponent<Player>().SpendCash(m_costForAmmo);
				m_player.GetComponent<Player>().SwitchWeapons(m_weaponNum);
				return true;
			}
		}
		else
		{
			// Example: with m_cost 1000 and m_costForAmmo 250, an empty secondary costs 250 and
			// any other case costs 1000.
			int cost = IsEmptySecondary() ? m_costForAmmo : m_cost;
			if( m_player.GetComponent<Player>().GetCash() >= cost )
			{
				m_player.GetComponent<Player>().SpendCash(cost);
				m_player.GetComponent<Player>().SwitchWeapons(m_weaponNum);
				return true;
			}
		}

		// Reached when the player doesn't have enough cash for the chosen price.
		return false;
	}
}
