/*
 * Keeps the screen in landscape on iOS. Start limits keyboard autorotation to the two landscape
 * orientations, and FixedUpdate copies the device's landscape orientation to the screen.
 */
using UnityEngine;

public class iPhoneGameSettings : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeRight = true;
		iPhoneKeyboard.autorotateToLandscapeLeft = true;
	}
	
	void FixedUpdate ()
	{
		// The screen is assigned only when it differs. Portrait or other device orientations leave
		// the screen as it is.
		if ( iPhoneInput.orientation == iPhoneOrientation.LandscapeLeft && iPhoneSettings.screenOrientation != iPhoneScreenOrientation.LandscapeLeft)
		{
			iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
		}

		if ( iPhoneInput.orientation == iPhoneOrientation.LandscapeRight && iPhoneSettings.screenOrientation != iPhoneScreenOrientation.LandscapeRight)
		{
			iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeRight;
		}
	}
}
