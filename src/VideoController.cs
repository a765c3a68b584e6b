/*
 * Plays movieName plus ".mp4" full screen, cancellable by input, while m_nextScene loads
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
[RequireComponent (typeof (GUITexture))]

public class VideoController : MonoBehaviour  {

    public   string movieName;
    public string m_nextScene = "MainMenu1";

    private bool m_startedLevelLoading = false;

    void Awake ()
    {

    }

    void Start () {
   		
        StartCoroutine(LoadLevel());

        string movieFile = movieName + ".mp4";

        iPhoneUtils.PlayMovie(movieFile, new Color(0, 0, 0, 0), iPhoneMovieControlMode.CancelOnInput);

    }
    void Update() 
    {
        // The flag is set in the coroutine's first step, which runs inside StartCoroutine, so this
        // starts a load only if Start has not.
        if(m_startedLevelLoading == false)
        {
           StartCoroutine(LoadLevel());
        }
    }

    IEnumerator LoadLevel() 
    {
        m_startedLevelLoading = true;
		
        AsyncOperation async = Application.LoadLevelAsync(m_nextScene);
  
        yield return async;
	}    
}
