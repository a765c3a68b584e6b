/*
 * Plays a random clip from m_clips as a one-shot on this object's AudioSource, either once in
 * Awake when m_playOnAwake is set or on each Play call. When a clip has played before and more
 * than one is listed, it rerolls until it picks a different clip.
 */
using UnityEngine;

public class MultiAudio : MonoBehaviour 
{ 
	public bool m_playOnAwake;
    public AudioClip[] m_clips;
    /// <summary>
    /// Last clip played, compared by reference to decide whether a roll repeats it.
    /// </summary>
    private AudioClip m_previousAudioClipPlayed;

	void Awake()
	{
        if (m_playOnAwake)
        {
            if (m_clips.Length > 0)
            {
                // The integer overload of Random.Range excludes its maximum, so with three clips
                // the index is 0, 1 or 2.
                int _randomIndex = Random.Range(0, m_clips.Length);

                if (m_previousAudioClipPlayed)
                {
                    if (m_clips.Length > 1)
                    {
                        while (m_previousAudioClipPlayed == m_clips[_randomIndex])
                        {
                            _randomIndex = Random.Range(0, m_clips.Length);
                        }
                    }
                }

                // Requires an AudioSource on this object; PlayOneShot lets clips overlap rather
                // than cutting off the one already playing.
                audio.PlayOneShot(m_clips[_randomIndex]);
                m_previousAudioClipPlayed = m_clips[_randomIndex];
            }
         }
	}

    public void Play()
    {
        if (m_clips.Length > 0)
        {
            int _randomIndex = Random.Range(0, m_clips.Length);

            if (m_previousAudioClipPlayed)
            {
                if (m_clips.Length > 1)
                {
                    while (m_previousAudioClipPlayed == m_clips[_randomIndex])
                    {
                        _randomIndex = Random.Range(0, m_clips.Length);
                    }
                }
            }

            audio.PlayOneShot(m_clips[_randomIndex]);
            m_previousAudioClipPlayed = m_clips[_randomIndex];
        }
    }
}
