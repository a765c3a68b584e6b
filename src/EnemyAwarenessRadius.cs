/*
 * Tracks whether this enemy has noticed the player; every trigger callback on the radius goes to
 * one shared handler.
 */
using UnityEngine;

public class EnemyAwarenessRadius : MonoBehaviour 
{
	public GameObject m_parent;
    public float m_findNewPlayerDistance = 35.0f;
	private bool m_playerActiviated = false;
    private Collider m_collider;
    private float m_recalculateSnycPlayerTimer;
    private float m_recalculateSnycPlayerTimerMax = 2.5f;

    public void SetPlayerActiviated(bool a_value)
    {
        m_playerActiviated = a_value;
    }

    public bool GetPlayerActiviated()
    {
        return m_playerActiviated;
    }

	void OnTriggerEnter(Collider other) 
	{
        CheckCollision(other);
	}

    void OnTriggerExit(Collider other) 
    {
        CheckCollision(other);
    }

    void OnTriggerStay(Collider other) 
    {
        CheckCollision(other);
    }

    private void CheckCollision(Collider other)
    {
    }
	
	/// <summary>
	/// Forwards the animation to the parent AI and marks the player as noticed, so any animation
	/// set through here also sets the flag.
	/// </summary>
	private void SetAnimation(string a_animationName)
	{
		m_parent.GetComponent<AI>().SetAnimation(a_animationName);
        SetPlayerActiviated(true);
	}
}
