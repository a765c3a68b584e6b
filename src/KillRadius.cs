/*
 * Tracks enemies inside a trigger volume and damages them on demand. DamageSurroundEnemies splits
 * m_damage evenly across the enemies it tracks and unlocks achievements based on how many were
 * caught.
 */
using UnityEngine;
using System.Collections;

public class KillRadius : MonoBehaviour {
	
	public float m_damage = 1;
	private ArrayList m_inRadius = new ArrayList();
	
	private void OnTriggerEnter(Collider other){
		// Only objects tagged Enemy are tracked; entering twice without an exit adds a duplicate
		// entry.
		if(other.gameObject.tag == "Enemy"){
			m_inRadius.Add(other.gameObject);	
		}
	}
	
	private void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Enemy"){
			m_inRadius.Remove(other.gameObject);	
		}
	}
	
	public void DamageSurroundEnemies(){
		
		// An enemy destroyed inside the radius never sends OnTriggerExit, so it is dropped here.
		for(int i = m_inRadius.Count - 1; i >= 0; i--){
			if(!(m_inRadius[i] as GameObject)){
				m_inRadius.RemoveAt(i);
			}
		}
		
		int l_score = 1;
		for(int i = 0; i < m_inRadius.Count; i++){
			GameObject l_obj = m_inRadius[i] as GameObject;
			
			if(l_obj && l_obj.GetComponent<AI>()){
				// The share uses the count after pruning, so m_damage 1 over 4 enemies deals 0.25
				// to each. The damage source is the parent object, so this component must sit on a
				// child object.
				l_obj.GetComponent<AI>().TakeDamage((m_damage / m_inRadius.Count), transform.parent.gameObject, "splash");
			
				if(l_obj.GetComponent<AI>().m_health <= 0){
					l_score++;	
				}
			}
			
		}
		
		
		// The thresholds count every tracked enemy, not kills, so seven enemies unlock all three
		// achievements in one call.
		if(m_inRadius.Count >= 3){
			GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(1143352);
		}	
		
		if(m_inRadius.Count >= 5){
			GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(1143382);
		}
		
		if(m_inRadius.Count >= 7){
			GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(1143392);
		}
	}
	
}
