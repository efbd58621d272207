/*
 * Turns hard shadows on for the attached light when the game nears game over and off when the game
 * is saved, only at quality level High or above; the handlers are added in Start and removed in
 * OnDestroy.
 */
using UnityEngine;

public class LightSetting : MonoBehaviour
{
    Light _light;

    void Start()
    {
        _light = GetComponent<Light>();
        GameManager.Instance.onPreGameOver += OnPreGameOver;
        GameManager.Instance.onSaveGame += OnSaveGame;
    }

    void OnDestroy()
    {
        GameManager.Instance.onPreGameOver -= OnPreGameOver;
        GameManager.Instance.onSaveGame -= OnSaveGame;
    }

    void OnPreGameOver()
    {
        if (ProfilerSetting.Instance.Level >= ProfilerSetting.SettingLevel.High)
        {
            _light.shadows = LightShadows.Hard;
        }
    }
    void OnSaveGame()
    {
        if (ProfilerSetting.Instance.Level >= ProfilerSetting.SettingLevel.High)
        {
            _light.shadows = LightShadows.None;
        }
    }
}
