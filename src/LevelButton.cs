using UnityEngine;

/// <summary>
/// Level select button; m_levelNum is not used, any release loads the Game scene.
/// </summary>
public class LevelButton : GUIButton {
	
	
	public int m_levelNum = 1;
	
	GameObject m_mainCamera = null;
	
	void Start ()
	{
		m_mainCamera = GameObject.FindWithTag("MainCamera");
	}
	
	void Update ()
	{
	}

  	//called when the pointer first goes down on the trigger
    public override void OnDown(Vector2 a_input){		
		base.OnDown(a_input);
	}
	
	//called when the pointer goes up on the trigger
	public override void OnUp(){

		base.OnUp();
		
		Application.LoadLevel("Game");

	}
	
	//called while the pointer is still down on the trigger
    public override void OnDrag(Vector2 a_input) {
		base.OnDrag(a_input);
		
	}
}
