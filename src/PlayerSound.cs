/*
 * AudioClass pairs an AudioSource with optional volume and pitch settings. PlayerSound plays and
 * stops those through AudioManager, and each frame sets the engine loop's pitch from the car's
 * current speed.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClass
{
    public AudioSource _audioSource;
    /// <summary>
    /// When false, playSound applies maxVolume and maxPitch; the min values are only read for the
    /// engine pitch.
    /// </summary>
    public bool useDefaultSetting = true;
    public float minVolume = 1;
    public float maxVolume = 1;
    public float minPitch = 1;
    public float maxPitch = 1;
}

public class PlayerSound : MonoBehaviour
{
    #region major sound
    public AudioClass playAcceleration;
    public AudioClass playBoom;
    public AudioClass playBraked;//碰撞，刹车和轮胎摩擦声
    public AudioClass playJumpEnd;
    public AudioClass playDrive;
    public AudioClass playEat;
    public AudioClass playJump;
    public AudioClass playLevelUp;
    public AudioClass playThrilling;
    public AudioClass playWarning;
    public AudioClass playRush;
    public AudioClass playTurn;
    #endregion

    private PlayerInfo _pi;
    void Start()
    {
        _pi = GetComponent<PlayerInfo>();
    }
    // Update is called once per frame
    void Update()
    {
        if(playDrive != null && playDrive._audioSource != null &&  playDrive._audioSource.isPlaying)
        {
            // Pitch follows CurSpeed within 0 to MaxSpeed, mapped to minPitch to maxPitch through
            // MathfUtil.InverseLerp.
            playDrive._audioSource.pitch = MathfUtil.InverseLerp(_pi.CurSpeed, 0, _pi.MaxSpeed, playDrive.minPitch, playDrive.maxPitch);
        }
    }
    public void playSound(AudioClass _audioClass,bool isLoop=false)
    {
        if (_audioClass != null && _audioClass._audioSource != null)
        {
            // The loop flag is set on every play, so a one-shot play clears an earlier loop.
            _audioClass._audioSource.loop = isLoop;
            if(!_audioClass.useDefaultSetting)
            {
                _audioClass._audioSource.volume = _audioClass.maxVolume;
                _audioClass._audioSource.pitch = _audioClass.maxPitch;
            }
            if(AudioManager.Instance != null)
            {
                AudioManager.Instance.playSound(_audioClass._audioSource);
            }
        }
    }
    public void stopSound(AudioClass _audioClass)
    {
        // Stopping does nothing unless the source is playing and an AudioManager exists.
        if (_audioClass != null && _audioClass._audioSource != null && _audioClass._audioSource.isPlaying)
        {
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.stop(_audioClass._audioSource);
            }
        }
    }

    public void playDriveSound()
    {
        // The engine sound loops until stopSound is called.
        playSound(playDrive, true);
    }
}
