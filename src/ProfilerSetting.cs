/*
 * Picks a device quality tier once at startup from shadow support, platform and system memory,
 * applies it as the Unity quality level and caps the frame rate at 60; other components read the
 * tier through the static Instance.
 */
using UnityEngine;

public class ProfilerSetting : MonoBehaviour
{
    public static class SettingLevel
    {
        /// <summary>
        /// Matches the highest tier Awake assigns.
        /// </summary>
        public const int High = 2;
    }

    private static ProfilerSetting _instance;
    public static ProfilerSetting Instance
    {
        get { return _instance; }
    }

    private int _level;
    public int Level
    {
        get { return _level; }
    }

    private void Awake()
    {
        _instance = this;
        // Example: an Android device with shadows and 768 MB of memory lands on tier 1, while any
        // device without shadow support gets tier 0 whatever its memory.
        if (SystemInfo.supportsShadows == true)
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                if(SystemInfo.systemMemorySize <= 512)
                {
                    _level = 0;
                }
                else if(SystemInfo.systemMemorySize <= 1024)
                {
                    _level = 1;
                }
                else
                {
                    _level = 2;
                }
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(SystemInfo.systemMemorySize <= 512)
                {
                    _level = 0;
                }
                else
                {
                    _level = 2;
                }
            }
            else
            {
                _level = 2;
            }
        }
        else
        {
            _level = 0;
        }
        // The tier doubles as the index into the project's quality levels.
        QualitySettings.SetQualityLevel(_level);
        Application.targetFrameRate = 60;
    }
}
