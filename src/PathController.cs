/*
 * Steers an AI toward the player, or through registered path nodes when a wall blocks the line to
 * the player. FixedUpdate tests that line against the wall layer. If it is clear, the player
 * becomes the target; otherwise FindPathNode picks a visible node nearest the player, skipping
 * recently visited ones. The target is passed to the AI component each physics step. Update
 * separately moves the AI to the player's sector point when it has gone long without targeting the
 * player and is far away.
 */
using System.Collections;
using UnityEngine;


public class PathController : MonoBehaviour 
{
	private GameObject m_pathSystem = null;
	private GameObject m_player = null;
	private GameObject m_gotoObject = null;
	private GameObject m_pathNodeDest = null;

	private float m_findPathTimer = 0;
	private float m_findPathTimerMax = 3.5f;

	private float m_thresholdToGotoObject = 4.0f;

	/// <summary>
	/// History of recently chosen nodes, capped at four by dropping the oldest; nodes in it are
	/// skipped when choosing the next one.
	/// </summary>
	private ArrayList m_visitedPathNodes = new ArrayList();
	private int m_visitedPathNodesMax = 4;

	private float m_timeSinceTargetedPlayer = 0;
	private float m_timeSinceTargetedPlayerMax = 20.0f;

	private float m_safeDistanceFromPlayer = 50;

	/// <summary>
	/// Wall layer index; 1 &lt;&lt; 19 forms the mask passed to Physics.Linecast.
	/// </summary>
	private int m_wallLayer = 19;

	public void SetTimeSinceTargetedPlayer(float a_time)
	{
		m_timeSinceTargetedPlayer = a_time;
	}

	public void SetPlayer(GameObject a_player)
	{
		m_player = a_player;
	}

	public GameObject GetPlayer()
	{
		return m_player;
	}

	public GameObject GetGoToObject()
	{
		return m_gotoObject;
	}
	public void SetGoToObject(GameObject a_gotoObject)
	{
		m_gotoObject = a_gotoObject;
	}

	public void ResetPathing()
	{
		m_visitedPathNodes.Clear();
		m_gotoObject = gameObject;
	}



	void Start() 
	{
		m_pathSystem 			= GameObject.FindWithTag("Scripts");
		m_player				= GetComponent<AI>().GetPlayer();
	}

	void Update()
	{
	    
		if( m_player == null )
			return;
			
		if( m_gotoObject != m_player )
		{
			m_timeSinceTargetedPlayer += 1.0f * Time.deltaTime;
			// After 20 seconds without the player as target and more than 50 units from it, the AI
			// is moved to the sector point and pathing restarts from itself.
			if( m_timeSinceTargetedPlayer >= m_timeSinceTargetedPlayerMax )
			{
				Vector3 distVector = ( transform.position - m_player.transform.position );
				float d = distVector.magnitude;
				if( d > m_safeDistanceFromPlayer )
				{
					GameObject sectorPoint = m_player.GetComponent<Player>().GetSectorPoint();
					if( sectorPoint != null )
					{
						transform.position = sectorPoint.transform.position;
						
						m_gotoObject = gameObject;
						m_visitedPathNodes.Clear();

						m_timeSinceTargetedPlayer = 0;

						gameObject.GetComponent<AI>().ResetEyes();
					}
				}
			}
		}
		else
		{
			m_timeSinceTargetedPlayer = 0;
		}
	    
	}

	void FixedUpdate()
	{
		// Retries finding a player each physics step unless the AI is dead.
		if( m_player == null )
		{
			if( !GetComponent<AI>().IsDead() )
			{
				GetComponent<AI>().FindPlayer();
				m_player = GetComponent<AI>().GetPlayer();
			}
			if( m_player == null )
			{
				return;
			}
		}

		if( m_gotoObject != null )
		{
			// A spawn node target is handed to the AI and must be within 4 units before the line
			// check runs.
			if( m_gotoObject.GetComponent<PathNodeSpawn>() )
			{
				GetComponent<AI>().SetPlayer( m_gotoObject, false );
				Vector3 distVector = ( m_gotoObject.transform.position - transform.position );
				float d = distVector.magnitude;
				if( d > m_thresholdToGotoObject )
				{
					return;
				}
			}
		}
		else
		{
			return;
		}

		RaycastHit hit = new RaycastHit();
		Vector3 start = transform.position;
		Vector3 end = m_player.transform.position;
		int l = ( 1 << m_wallLayer );
		if( Physics.Linecast( start, end, out hit, l) )
		{
			FindPathNode();
		}
		else
		{
			m_gotoObject = m_player;
			m_visitedPathNodes.Clear();
		}
		

		GetComponent<AI>().SetPlayer( m_gotoObject, false );
	}

	void FindPathNode()
	{
		if( m_visitedPathNodes.Count >= m_visitedPathNodesMax )
		{
			m_visitedPathNodes.RemoveAt(0);
		}

		// Retargeting itself gives a distance of zero, which passes the check below, so the search
		// runs at once.
		if( m_gotoObject == m_player )
	    {
	        m_gotoObject = gameObject;
	    }

		Vector3 distVector = ( m_gotoObject.transform.position - transform.position );
		float d = distVector.magnitude;
		// While the current node is more than 4 units away, it stays the target.
		if( d > m_thresholdToGotoObject )
		{
			return;
		}
				
		if( m_pathSystem.GetComponent<PathSystem>().m_pathNodes.Count <= 0 )
			return;
	
	
		int s = m_pathSystem.GetComponent<PathSystem>().m_pathNodes.Count;
		GameObject potentialPathNode = null;
		// First pass: the starting candidate is the first node with a clear line that is not in
		// the history. If none qualifies, the last node in the list stays the candidate.
		for (int i=0; i<s; i++) {
			potentialPathNode = m_pathSystem.GetComponent<PathSystem>().m_pathNodes[i] as GameObject;

			RaycastHit hit = new RaycastHit();
			Vector3 start = transform.position;
			Vector3 end = potentialPathNode.transform.position;
			int l = ( 1 << m_wallLayer );

			if( Physics.Linecast( start, end, out hit, l) )
			{
				continue;
			}

			bool isOld = false;
			for (int j=0; j<m_visitedPathNodes.Count; j++) {
				GameObject visitedPathNode = m_visitedPathNodes[j] as GameObject;
				if( potentialPathNode == visitedPathNode )
				{
					isOld = true;
				}
			}
			
			if( !isOld )
			{
				break;
			}
		}
	
		// Second pass: any visible, unvisited node closer to the player replaces the candidate,
		// leaving the nearest such node.
		for (int i=0; i<s; i++) 
		{
			GameObject pathNode = m_pathSystem.GetComponent<PathSystem>().m_pathNodes[i] as GameObject;

			RaycastHit hit = new RaycastHit();
			Vector3 start = transform.position;
			Vector3 end = pathNode.transform.position;
			int l = ( 1 << m_wallLayer );

			if( Physics.Linecast( start, end, out hit, l ) )
			{
				continue;
			}

			Vector3 destNodeDist = ( potentialPathNode.transform.position - m_player.transform.position );
			float chosenPathNodeDist = destNodeDist.magnitude;
			Vector3 nodeDistVector = ( pathNode.transform.position - m_player.transform.position );
			float nodeDist = nodeDistVector.magnitude;
			if( nodeDist < chosenPathNodeDist )
			{
				bool isSame = false;
				for (int j=0; j<m_visitedPathNodes.Count; j++) {
					GameObject visitedPathNode = m_visitedPathNodes[j] as GameObject;
					if( pathNode == visitedPathNode )
					{
						isSame = true;
					}
				}

				if( !isSame )
				{
					potentialPathNode = pathNode;	
					destNodeDist = nodeDistVector;
					chosenPathNodeDist = nodeDist;
				}
			}
		}

	    m_gotoObject = potentialPathNode;
		// The chosen node is recorded even when it came from the fallback.
		m_visitedPathNodes.Add(potentialPathNode);
	}
}
