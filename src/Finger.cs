/*
 * Data holders for touch input: a Finger with its moved flag, last position and colliders, and a
 * finished touch with its moved flag.
 */
using UnityEngine;
using System.Collections;

public class Finger
{
	public Touch touch;
	public bool moved;
	public Vector2 lastPosition;
	public ArrayList colliders = new ArrayList();
}

public class EndTouchInfo
{
	public Touch touch;     
	public bool moved;   
	
	public EndTouchInfo(Touch touch, bool moved)
	{   
		this.touch = touch;   
		this.moved = moved;        
	}
}
