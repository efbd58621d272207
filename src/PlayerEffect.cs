/*
 * Shows and hides the player car's effects and their sounds: skid wheels with brake noise, pooled
 * boom, smoke and coin-pickup effects, the acceleration and exhaust effects, and a looping colour
 * flash during warnings. Start finds child objects by name and subscribes to GameManager and
 * PlayerInfo events, which OnDestroy removes. PlayerController and game events call the public
 * methods, and every sound goes through PlayerSound. The exhaust speed-up either stays on while
 * the screen is pressed or switches itself off on a timer.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class PlayerEffect : MonoBehaviour
{
    /// <summary>
    /// 难度提升特效持续时间
    /// </summary>
    [Tooltip("难度提升特效持续时间")]
    public float accelerationEffectTime = 1;

    /// <summary>
    /// 吃到闪电的效果和车的偏移
    /// </summary>
    [Tooltip("吃到闪电的效果和车的偏移")]
    public Vector3 eatEffectOffset = new Vector3(0,0, 1f);
    /// <summary>
    /// 产生爆炸特效的几率
    /// </summary>
    [Tooltip("产生爆炸特效的几率")]
    public int playBoomEffectProbability = 100;
    /// <summary>
    /// Length of one leg of the warning colour flash toward endColor.
    /// </summary>
    public float duration = 0.3f;
    public Color endColor;

    PlayerInfo _pi;
    PlayerSound _ps;
    /// <summary>
    /// True while a speed-up effect is on; it keeps a held press from starting the effect again.
    /// </summary>
    private bool isOpenSpeedUpEffect = false;
    private Transform _accelerationEffect;
    private PenqiEffectController _penqiEffect;
    private Material _mat;
    private Tweener _tweener;
    private GameObject _wheelEffect;

    void Start()
    {
        _pi = GetComponent<PlayerInfo>();
        _ps = GetComponent<PlayerSound>();
        // The exhaust effect starts hidden and is driven by accelerationBegin and accelerationEnd.
        _penqiEffect = transform.FindChild("PenqiEffect").GetComponent<PenqiEffectController>();
        _penqiEffect.gameObject.SetActive(false);
        // Renderer.material gives this car its own material instance, so the warning flash only
        // tints this car.
        _mat = transform.FindChild("obj").GetComponent<Renderer>().material;
        _accelerationEffect = transform.FindChild("AccelerationEffect");
        _wheelEffect = transform.FindChild("wheel").gameObject;
        
        GameManager.Instance.onPreGameOver += OnPreGameOver;
        GameManager.Instance.onGameOver += OnGameOver;
        GameManager.Instance.onLevelUp += OnLevelUp;
        _pi.onMaxSpeedChanged += OnMaxSpeedChanged;
        GameManager.Instance.onShowWarning += OnShowWarning;
        GameManager.Instance.onHideWarning += OnHideWarning;
        GameManager.Instance.onSaveGame += OnSaveGame;

        // Starts with the wheel effect off and the brake sound stopped.
        ShowSkid(false);
    }

    private void OnDestroy()
    {
        GameManager.Instance.onPreGameOver -= OnPreGameOver;
        GameManager.Instance.onGameOver -= OnGameOver;
        GameManager.Instance.onLevelUp -= OnLevelUp;
        _pi.onMaxSpeedChanged -= OnMaxSpeedChanged;
        GameManager.Instance.onShowWarning -= OnShowWarning;
        GameManager.Instance.onHideWarning -= OnHideWarning;
        GameManager.Instance.onSaveGame -= OnSaveGame;
    }

    public void ShowSkid(bool bShow)
    {
        _wheelEffect.SetActive(bShow);
        if (bShow)
        {
            _ps.playSound(_ps.playBraked);
        }
        else
        {
            _ps.stopSound(_ps.playBraked);
        }
    }

    public void BoomEffect()
    {
        // Spawned under the BoomEffect child with a zero local position, so it appears at that
        // child; it is not despawned here.
        GameObject boomEffect = PoolManager.Pools["BoomEffect"].Spawn("BoomEffect", transform.FindChild("BoomEffect")).gameObject;
        boomEffect.transform.localPosition = Vector3.zero;
        _ps.playSound(_ps.playBoom);
    }
    public void GameOverSmoke()
    {
        GameObject GameOverSmokeEffect = PoolManager.Pools["GameOverSmokeEffect"].Spawn("GameOverSmokeEffect").gameObject;
        // A pooled instance reused later keeps the follower it got on its first spawn.
        var comp = GameOverSmokeEffect.GetComponent<SimpleFollowTarget>();
        if (comp == null) comp = GameOverSmokeEffect.AddComponent<SimpleFollowTarget>();
        // The smoke follows the GameOverSmokeEffect child and is turned -90 degrees about x.
        comp.target = transform.FindChild("GameOverSmokeEffect");
        GameOverSmokeEffect.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
    }
    private void OnMotionBlur(bool bKeep = false)
    {
    }
    public void showAccelerationEffect(bool bShow)
    {
        if(bShow) _ps.playSound(_ps.playRush);
        _accelerationEffect.gameObject.SetActive(bShow);
    }

    public void SpeedUpEffect(bool bKeep=false)
    {
        OnMotionBlur(bKeep);

        _penqiEffect.accelerationBegin();

        if (!bKeep)
        {
            // Without bKeep, the effect stops after 1000 * accelerationEffectTime milliseconds,
            // e.g. 1000 ms for the default 1.
            Timer.addTimer((uint)(1000 * accelerationEffectTime), o=>
            {
                isOpenSpeedUpEffect = false;
                _penqiEffect.accelerationEnd();
                _ps.stopSound(_ps.playAcceleration);
            }, 1, null);
        }
        _ps.playSound(_ps.playAcceleration);
    }

    public void PressOnSpeedUpEffect()
    {
        // Only the first press starts the effect; PressUpSpeedUpEffect ends it.
        if (GameManager.Instance.Status < GameStatus.StatusEnd)
        {
            if (!isOpenSpeedUpEffect)
            {
                isOpenSpeedUpEffect = true;
                SpeedUpEffect(true);
            }
        }
    }

    public void PressUpSpeedUpEffect()
    {
        if (isOpenSpeedUpEffect)
        {
            isOpenSpeedUpEffect = false;
            _penqiEffect.accelerationEnd();
            _ps.stopSound(_ps.playAcceleration);
        }
    }

    private void OnPreGameOver()
    {
        OnHideWarning();
        ShowSkid(true);
    }

    private void OnGameOver()
    {
        // Only the selected car's effect reacts. The boom plays only while Energy is above 0; the
        // smoke always plays.
        if (this != SelectCarManager.Instance.CurPlayerEffect) return;
        if (GameManager.Instance.Energy > 0)
        {
            BoomEffect();
        }
        GameOverSmoke();
    }

    private void OnLevelUp()
    {
        // Each level-up during play gives a timed burst of the speed-up effect.
        if (GameManager.Instance.Status < GameStatus.StatusEnd)
        {
            SpeedUpEffect(false);
        }
    }

    private void OnMaxSpeedChanged()
    { }

    public void OnEat()
    {
        Transform eatEffect = PoolManager.Pools["EatCoinsEffect"].Spawn("EatCoinsEffect");
        eatEffect.parent = transform;
        eatEffect.position = transform.position + eatEffectOffset;
        PoolManager.Pools["EatCoinsEffect"].Despawn(eatEffect, 2);
        UI_GameMenu.Instance.CollectEnergyAnimation(transform.position);
        _ps.playSound(_ps.playEat);
    }

    public void OnThrillingTrigger()
    {
        _ps.playSound(_ps.playThrilling);
    }

    private void OnShowWarning()
    {
        // Yoyo loops colour the body back and forth toward endColor, each leg lasting duration
        // seconds, while the warning sound loops.
        _tweener = _mat.DOColor(endColor, duration).SetLoops(9999, LoopType.Yoyo);
        _ps.playSound(_ps.playWarning, true);
    }
    private void OnHideWarning()
    {
        // The tween is completed before the colour is reset, so it cannot overwrite the white
        // afterwards.
        _tweener.Complete();
        _mat.SetColor("_Color", Color.white);
        _ps.stopSound(_ps.playWarning);
    }

    private void OnSaveGame()
    {
        ShowSkid(false);
    }

    public void hideAutoEffect()
    {
        // Hides the DefenseEffect child, when present, once the automatic god is used.
        var trans = transform.FindChild("DefenseEffect");
        if (trans != null)
            trans.gameObject.SetActive(false);
    }
}
