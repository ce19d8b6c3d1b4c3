/*
 * Plays the first or second clip of m_audioClip on this object's AudioSource when key 1 or 2 is
 * pressed; ShortGameMgr reads the same keys to switch distance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    AudioSource m_audio;
    public AudioClip[] m_audioClip      ;

    private void Start()
    {
        m_audio = GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            m_audio.clip = m_audioClip[0];
            m_audio.Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            m_audio.clip = m_audioClip[1];
            m_audio.Play();
        }
    }
}
