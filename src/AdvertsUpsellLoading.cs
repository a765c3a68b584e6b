/*
 * Puts a random upsell texture on each of two objects at start, and redraws the second pick until
 * it differs from the first whenever more than one texture exists.
 */
using UnityEngine;

public class AdvertsUpsellLoading : MonoBehaviour
{
	public GameObject m_advertUpsellObj1;
	public GameObject m_advertUpsellObj2;

	public Texture2D[] m_advertUpsellAds;
	// Use this for initialization
	void Start()
	{
		RefreshAdvertUpsell();
	}
	
	private void RefreshAdvertUpsell()
	{
		if( m_advertUpsellAds.Length <= 0 )
		{
			return;
		}
		
		int rndA = UnityEngine.Random.Range(0, m_advertUpsellAds.Length);
		if( m_advertUpsellObj1 )
		{
			m_advertUpsellObj1.renderer.material.mainTexture = m_advertUpsellAds[rndA];
		}

		int rndB = UnityEngine.Random.Range(0, m_advertUpsellAds.Length);
		// With a single texture the loop is skipped, so both objects show index 0; with two or
		// more it repeats until the two indices differ.
		while(rndA == rndB && m_advertUpsellAds.Length > 1)
		{
			rndB = UnityEngine.Random.Range(0, m_advertUpsellAds.Length);
		}

		if( m_advertUpsellObj2 )
		{
			m_advertUpsellObj2.renderer.material.mainTexture = m_advertUpsellAds[rndB];
		}
	}
}
