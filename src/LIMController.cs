//Load In Memory Controller
using UnityEngine;
using System.Collections;

public class LIMController : MonoBehaviour {
	public GameObject[] m_ObjectsToLoadInMemory;
	private ArrayList m_objectInMemory = new ArrayList();
	
	/// <summary>
	/// Instantiates each listed prefab once at this object's position and keeps the copies.
	/// </summary>
	void Start () {
		foreach(GameObject _obj in m_ObjectsToLoadInMemory){
			GameObject l_ObjInMemory = GameObject.Instantiate(_obj, this.transform.position, this.transform.rotation)as GameObject;
			m_objectInMemory.Add(l_ObjInMemory);
		}
	}
	
	/// <summary>
	/// On the first frame every copy is destroyed, so the copies last only one frame.
	/// </summary>
	void Update () {
	
		for(int i = 0; i < m_objectInMemory.Count; i++){
			GameObject l_obj = m_objectInMemory[i] as GameObject;
			Destroy(l_obj);
		}
		
		// Destroying this removes only the component; its GameObject stays.
		Destroy(this);
	}
}
