/*
 * A purchasable box that gives the player a random gun and, after a set number of purchases, rises
 * into the air and is replaced. Purchase checks cash, picks a gun index the player holds in
 * neither slot, switches to it, counts the sale and spends the cost. Once the count reaches the
 * threshold chosen in Start, FlyAway starts the climb. Update then lifts and spins the box until
 * it passes its target height, asks the GunBoxController to spawn a new box, and destroys this
 * one.
 */
using UnityEngine;

public class GunBox : MonoBehaviour {

    public int m_cost;
    public string m_description = "Purchase Random Gun for $";

    private GameObject m_gameplay;
    private GameObject m_player;

    private string m_animationName = string.Empty;

    public GameObject m_questionMark;

    public GameObject m_pfxFlyAway;
    public GameObject m_audioFlyAway;
    private bool m_flyAway = false;
    private float m_flyAwaySpeed = 25.0f;
    private Vector3 m_flyAwayPos = new Vector3(0, 0, 0);

    private int m_actualPurchasesBeforeMove;
    public int m_minPurchasesBeforeMove = 3;
    public int m_maxPurchasesBeforeMove = 9;

    private int m_incPurchasesBeforeMove;

	private GameObject m_constantObj;

    public string m_purchaseCode = "randomBoxX2";

    //----------------
    public void FlyAway()
    {       
        m_flyAway = true;

        //yay pfx!
        m_pfxFlyAway = Instantiate(m_pfxFlyAway, transform.position, transform.rotation) as GameObject;
        // m_pfxFlyAway now refers to the spawned effect rather than the prefab, and parenting
        // makes it rise with the box.
        m_pfxFlyAway.transform.parent = transform;

        // Resets the purchase count for the next threshold; Purchase refuses sales while the box
        // is flying.
        m_incPurchasesBeforeMove = 0;

        //fly away audio
        if (m_audioFlyAway && !m_audioFlyAway.audio.isPlaying)
            m_audioFlyAway.audio.Play();
    }
    //----------------
    public string GetDescription()
    {
        //checks
        if (m_constantObj && m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
        {
            // The key hint is added only when ConstantObj reports the Other platform; without a
            // ConstantObj the plain text is returned.
            return m_description + " (Press \"E\")";
        }
        else
        {                   
            return m_description;
        }
    }
    //----------------
	// Use this for initialization
	void Start () 
    {
        // Appends the cost once, so a cost of 950 gives "Purchase Random Gun for $950".
        m_description += m_cost; //set up the description
        m_gameplay = GameObject.FindWithTag("Scripts");
        m_player = GameObject.FindWithTag("Player");
		m_constantObj = GameObject.FindWithTag("ConstantObj");

        SetAnimation("idle");

        m_flyAwayPos = transform.position;
        // The fly-away target keeps the box's x and z and sets the height to 50.
        m_flyAwayPos.y = 50.0f;

        //setup the randomness of the move time
        m_actualPurchasesBeforeMove = 1;


        //store the sound effect
        if (m_audioFlyAway)
        {
            // The prefab reference is replaced by a child instance, so the sound plays from the
            // box and is destroyed with it.
            m_audioFlyAway = Instantiate(m_audioFlyAway, transform.position, transform.rotation) as GameObject;
            m_audioFlyAway.transform.parent = transform;
        }

		if (m_constantObj && m_constantObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_purchaseCode))
		{
            // With the unlock, Random.Range on ints excludes the maximum, so the defaults 3 and 9
            // give a threshold of 3 to 8 purchases instead of 1.
            m_actualPurchasesBeforeMove = Random.Range(m_minPurchasesBeforeMove, m_maxPurchasesBeforeMove);  
		}
	}
    //------------------
    public void SetAnimation(string a_name)
    {
        m_animationName = a_name;
        transform.animation.CrossFade(a_name);
    }
    //------------------
    // Update is called once per frame
	void Update () 
    {
        if (m_questionMark)
        {
            float rotateFactor = 75.0f * Time.deltaTime;
            m_questionMark.transform.Rotate(Vector3.up, rotateFactor);
        }

        if (m_flyAway == true)
        {
            Vector3 pos = transform.position;
            pos.y += m_flyAwaySpeed * Time.deltaTime;

            // At 25 units per second, a box starting at height 0 passes 50 after just over two
            // seconds.
            if (pos.y > m_flyAwayPos.y)
            {
                //generate a new gun box
                GameObject.FindWithTag("GunBoxController").GetComponent<GunBoxController>().SpawnGunBox();

                // Destroy takes effect at the end of the frame, so the position and rotation
                // updates below still run this frame.
                GameObject.Destroy(gameObject);
                GameObject.Destroy(this);
            }

            transform.position = pos;

            float rotateFactor = 175.0f * Time.deltaTime;
            transform.Rotate(Vector3.up, rotateFactor);
        }	
	}
    //------------------
    public bool Purchase()
    {
        //cant call this if it is flying away!
        if (m_flyAway)
        {
            // No cash is taken and no gun is given while the box is flying.
            return false;
        }

        // Cash exactly equal to the cost is enough.
        if (m_player.GetComponent<Player>().GetCash() >= m_cost)
        {
            //increment randombox use count
            m_player.GetComponent<Player>().IncreaseRandomBoxUseCount();

			//assume we get a gewehr 1 first
			int newGun = 1;

			//randomize the gun we will get
			//already got this gun, random again
			newGun = Random.Range(0, m_player.GetComponent<Player>().m_guns.Length);

			//exit condition
			int checkLoop = 0;
			bool stopLooping = false;
			while (!stopLooping)
			{
				// && binds tighter than ||, so the loop ends when the gun differs from both held
				// slots, or after 16 rerolls (17 draws). In that second case a gun the player
				// already holds may be given.
				if ((m_player.GetComponent<Player>().GetCurrentGunIndex() != newGun)
					&& (m_player.GetComponent<Player>().GetSecondaryGunIndex() != newGun)
				    || (checkLoop > 15))
					stopLooping = true;
				else
				{
					//pick another random gun
					newGun = Random.Range(0, m_player.GetComponent<Player>().m_guns.Length);
					checkLoop++;
				}
				
			}

            m_player.GetComponent<Player>().SwitchWeapons(newGun);

            //increment the count
            m_incPurchasesBeforeMove++;

            //fly away
            if (m_incPurchasesBeforeMove >= m_actualPurchasesBeforeMove)
            {
                // With the default threshold of 1, every purchase sends the box away.
                FlyAway();
            }

            //spend
            m_player.GetComponent<Player>().SpendCash(m_cost);

            // The cost is deducted after FlyAway, so the sale that triggers departure is still
            // charged.
            return true;
        }

        //don't have the cash
        return false;
    }

}
