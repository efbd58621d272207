/*
 * Plays one-shot sound effects and a looping background track, with a single on/off switch. Awake
 * registers the instance, reads the saved on/off choice from PlayerPrefs, starts the background
 * source if sound is on, and builds a name-to-clip lookup from audioClips, so play2DSound by name
 * works only after Awake. The play calls check isOpenAudio, while stop and unPause do not. Setting
 * IsOpenAudio also starts or stops the background source and saves the choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    static AudioManager _instance;
    public static AudioManager Instance { get { return _instance; } }
    public AudioSource audioSource2D;
    public AudioSource bgmAudioSource;
    public AudioClip[] audioClips;
    private Dictionary<string, AudioClip> dicAudioClip = new Dictionary<string, AudioClip>();
    private bool isOpenAudio = true;
    public bool IsOpenAudio
    {
        set
        {
            // The field is assigned before playBgm runs because playBgm checks isOpenAudio itself
            // and would do nothing while the old value was still false.
            isOpenAudio = value;
            if (value)
            {
                playBgm();
                PlayerPrefs.SetInt("IsOpenAudio", 1);
            }
            else
            {
                stopBgm();
                PlayerPrefs.SetInt("IsOpenAudio", 0);
            }
        }
        get
        {
            return isOpenAudio;
        }
    }

    void Awake()
    {
        _instance = this;
        // Key "IsOpenAudio" defaults to 1, so a first run starts with sound on.
        isOpenAudio = PlayerPrefs.GetInt("IsOpenAudio", 1) == 1;
        if (isOpenAudio)
        {
            bgmAudioSource.Play();
        }
        if (audioClips != null)
        {
            for (int i = 0; i < audioClips.Length; i++)
            {
                // Clips are keyed by asset name. When two clips share a name, only the first one
                // is kept.
                if (!dicAudioClip.ContainsKey(audioClips[i].name))
                {
                    dicAudioClip.Add(audioClips[i].name, audioClips[i]);
                }
            }
        }
    }

    //播放2D声音
    public void play2DSound(string name)
    {
        AudioClip name_audio = getAudioClip(name);
        play2DSound(name_audio);
    }

    public void play2DSound(AudioClip ac)
    {
        if (ac != null)
        {
            if (isOpenAudio)
            {
                audioSource2D.PlayOneShot(ac);
            }
        }
        else
        {
            Debug.LogError("播放失败");
        }

    }

    //播放音效
    public void playSound(AudioSource audioSource)
    {
        if (audioSource != null)
        {
            if (isOpenAudio)
            {
                audioSource.Play();
            }
        }
    }

    public AudioClip getAudioClip(string name)
    {
        AudioClip clip = null;
        if (dicAudioClip.TryGetValue(name, out clip))
        {
            return clip;
        }
        // An unknown name gives null, and play2DSound then logs an error instead of playing a
        // sound.
        return null;
    }
    public void stop(AudioSource audioSource)
    {
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }
    public void unPause(AudioSource audioSource)
    {
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }
    public void stopBgm()
    {
        if (bgmAudioSource != null)
        {
            if (bgmAudioSource.isPlaying)
            {
                bgmAudioSource.Stop();
            }
        }
    }
    public void playBgm()
    {
        if (bgmAudioSource != null)
        {
            if (!bgmAudioSource.isPlaying)
            {
                if (isOpenAudio)
                {
                    bgmAudioSource.Play();
                }
            }
        }
    }
}
