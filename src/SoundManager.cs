using UnityEngine;

/// <summary>
/// Plays the clips in Resources "sounds/": effects through one AudioSource, music and looping
/// sounds through another.
/// </summary>
public class SoundManager : Manager<SoundManager>
{
    private AudioSource m_effects;
    private AudioSource m_music;

    public void Awake()
    {
        m_effects = gameObject.AddComponent<AudioSource>();
        m_music = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySound(string name, bool loop = false)
    {
        Play(loop ? m_music : m_effects, name, loop);
    }

    public void PlayMusic(string name)
    {
        Play(m_music, name, true);
    }

    private void Play(AudioSource source, string name, bool loop)
    {
        source.clip = Resources.Load<AudioClip>("sounds/" + name);
        source.loop = loop;
        source.Play();
    }
}
