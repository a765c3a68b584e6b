/*
 * Shows the mouse cursor at start unless GameSettings reports a mobile build.
 */
using UnityEngine;

public class CursorActive : MonoBehaviour {
	
	void Start(){
		if(this.GetComponent<GameSettings>().IsForMobile() == false)
			Screen.showCursor = true;
	}
}
