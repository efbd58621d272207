/*
 * Cycles scene lighting through preset pairs, either instantly or with linear DOTween fades, and
 * announces whether car lights should be on. One index walks lightSettings1 and lightSettings2
 * together from a random start, and a timer created in Start advances it every changeTime seconds
 * while the game is running.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class GameLightSetting
{
    public Light _light;
    public Color _lightColor;
    public float _intensity;
    public bool _useOpenCarLight;
}

public class LightController : MonoBehaviour
{
    static LightController _instance;
    public static LightController Instance
    {
        get { return _instance; }
    }
    public float changeTime = 120f;

    public GameLightSetting[] lightSettings1;

    public GameLightSetting[] lightSettings2;

    public float duration;

    int _curIndex;
    public delegate void LightControllerEvent(bool bForce = false);
    public event LightControllerEvent onNight;
    public event LightControllerEvent onDaily;

    bool _bOpenLight;
    public bool BOpenLight{
        get{ return _bOpenLight;}
    }

    void Awake()
    {
        _instance = this;
        // Random.Range with int bounds excludes the upper bound, so the start index runs from 0 to
        // Length-1.
        _curIndex = Random.Range(0, lightSettings1.Length);
    }

    void Start()
    {
        if (ProfilerSetting.Instance && ProfilerSetting.Instance.Level >= 0)
        {
            changeLight(true);
            // changeTime is in seconds and the timer takes milliseconds, so the default 120
            // becomes 120000.
            Timer.addTimer((uint)(1000 * changeTime), (object o) => {
                if (GameManager.Instance.Status == GameStatus.Running)
                {
                    changeLight();
                }
            }, 999999);
        }
        else
        {
            enabled = false;
        }
    }

    public void changeLight(bool bForce = false)
    {
        int index = _curIndex;
        // Both arrays are read at the same index, so lightSettings2 needs at least as many entries
        // as lightSettings1.
        var setting = lightSettings1[index];
        if (setting._useOpenCarLight)
        {
            _bOpenLight = true;
            if(onNight!=null)
            {
                // The events always receive false, even when bForce is set.
                onNight(false);
            }
        }
        else
        {
            _bOpenLight = false;
            if(onDaily!=null)
            {
                onDaily(false);
            }
        }
        settingTween(setting, bForce);
        settingTween(lightSettings2[index], bForce);

        _curIndex++;
        // Wraps around: with three settings, index 2 is applied and the next call uses 0.
        if (_curIndex >= lightSettings1.Length)
        {
            _curIndex = 0;
        }
    }

    void settingTween(GameLightSetting _setting, bool bForce = false)
    {
        if (bForce)
        {
            _setting._light.color = _setting._lightColor;
            _setting._light.intensity = _setting._intensity;
        }
        else
        {
            _setting._light.DOColor(_setting._lightColor, duration).SetEase(Ease.Linear);
            DOTween.To(() => _setting._light.intensity, (float val1) => _setting._light.intensity = val1, _setting._intensity, duration)
					.SetEase(Ease.Linear);
        }
    }
}
