/*
 * Holds one background-music source and one effect source for the whole game, loading clips from
 * Audio/ by name.
 */
using UnityEngine;

public class AudioManager
{
    /// <summary>
    /// Blocks new music and new effects, but does not stop what is already playing.
    /// </summary>
    public static bool m_isStop;
    public static AudioSource m_bgmSource = new GameObject("BGM").AddComponent<AudioSource>();
    public static AudioSource m_effectSource = new GameObject("Effect").AddComponent<AudioSource>();

    public static void SetBGMVolume(int volume)
    {
        // Volume 0 to 100 maps to 0 to 1, so 50 gives 0.5.
        m_bgmSource.volume = volume / 100.0f;
    }

    public static void PlayBGM(string name)
    {
        if (m_isStop)
        {
            return;
        }
        m_bgmSource.clip = ResourcesLoad.Load<AudioClip>("Audio/" + name);
        m_bgmSource.Play();
    }

    public static void StopBGM()
    {
        m_bgmSource.Stop();
    }

    public static void PlayEffectAudio(string name, bool isLoop, bool isStop)
    {
        if (m_isStop)
        {
            return;
        }
        m_effectSource.PlayOneShot(ResourcesLoad.Load<AudioClip>("Audio/" + name));
    }
}
