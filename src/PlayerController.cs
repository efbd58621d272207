/*
 * Moves the player car forward each frame by shifting its rigidbody along z at
 * PlayerInfo.CurSpeed, and asks CarController for a new car each time the distance covered reaches
 * the current level's car-to-car spacing. Screen handlers shift the car two road units left or
 * right with a DOTween move timed by turnClip, start the god (invincible) state, or pass press and
 * release on to PlayerInfo and PlayerEffect. A trigger contact with a car either smashes through
 * it in god state, uses up one automatic god, or starts the crash: PreGameOver, a random tilt,
 * gravity and braking. Once the crash turns the box collider solid, OnCollisionEnter plays impact
 * effects, and OnSaveGame puts the car back in its lane. GameManager events are subscribed in
 * Start and removed in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;
using System;
using PathologicalGames;

public class PlayerController : MonoBehaviour
{
    public delegate void PlayerControllerEvent();

    /// <summary>
    /// Only the clip's length is used, as the duration of the sideways move in OnTurnLeft and
    /// OnTurnRight.
    /// </summary>
    [Tooltip("计算转弯用时")]
    public AnimationClip turnClip;
    /// <summary>
    /// Only the clip's length is used, as the duration of the OnSmooth move.
    /// </summary>
    public AnimationClip fSmoothClip;
    /// <summary>
    /// 撞击音量上限值
    /// </summary>
    [Tooltip("撞击音量上限值")]
    public float fVolumMax = 100f;
    /// <summary>
    /// 能量耗尽速度线性衰减时间
    /// </summary>
    [Tooltip("能量耗尽速度线性衰减时间")]
    public float fEnergyOutTime = 2f;
    /// <summary>
    /// Added to z in OnSmooth, so -5 ends the move 5 units behind where it started.
    /// </summary>
    public float fSmoothOffset = -5;
    public Ease eSmoothEase = Ease.Linear;

    /// <summary>
    /// 无敌状态维持的时间
    /// </summary>
    public float godStatusTime = 0.9f;
    /// <summary>
    /// 无敌状态必须维持多少秒
    /// </summary>
    [Tooltip("无敌状态必须维持多少秒")]
    public float godStatusMustTime = 0.3f;

    /// <summary>
    /// 倾斜的角度(y轴)
    /// </summary>
    public Vector2 angleYRange = new Vector2(10, 15);
    /// <summary>
    /// 表示围绕X轴旋转(-表示上斜。+表示下斜) 就是翘头
    /// </summary>
    public Vector2 angleXRange = new Vector2(0, 0);

    /// <summary>
    /// The first Road collision after a crash returns early in OnCollisionEnter; OnSaveGame sets
    /// this back to true.
    /// </summary>
    private bool isFirstColliderRoad = true;
    /// <summary>
    /// Each turn flag is set when its move starts and cleared when that move completes. Turning the
    /// other way during a move shows the skid, and repeating the same direction plays the "1"
    /// animation.
    /// </summary>
    private bool isTurnLeft;
    private bool isTurnRight;
    /// <summary>
    /// 是否无敌状态
    /// </summary>
    private bool isGodStatus;
    /// <summary>
    /// Set when the crashed car hits a Car-tagged body; the energy-out tween then stops writing
    /// velocity and drops the car instead.
    /// </summary>
    private bool isCollisionCar;

    /// <summary>
    /// Seconds since OnGod last ran; Update ends god state only after this reaches
    /// godStatusMustTime and the middle touch is released.
    /// </summary>
    private float curTime = 0f;
    /// <summary>
    /// 当前道路
    /// </summary>
    private int curRoad = -1;
    /// <summary>
    /// Distance to travel between car spawns, read for the current level in OnLevelUp.
    /// </summary>
    private float _cur2CarDis;
    /// <summary>
    /// Distance travelled since the last spawn.
    /// </summary>
    private float _curMove;
    /// <summary>
    /// True while the middle of the screen is held, which keeps god state running past
    /// godStatusMustTime.
    /// </summary>
    private bool isKeepTouch;
    private int carLayer;
    private TimerData _td;

    private Rigidbody _rigidbody;
    private BoxCollider _bc;
    private PlayerEffect _pe;
    private PlayerInfo _pi;
    private new Animation _animation;
    private PlayerCarAttribute _pca;
    private PlayerSound _ps;

    // Use this for initialization
    void Start()
    {
        // Used with IgnoreLayerCollision so cars pass through each other during god state.
        carLayer = LayerMask.NameToLayer("Car");
        _bc = GetComponent<BoxCollider>();
        _rigidbody = GetComponent<Rigidbody>();
        _animation = GetComponent<Animation>();
        _pe = GetComponent<PlayerEffect>();
        _pi = GetComponent<PlayerInfo>();
        _pca = GetComponent<PlayerCarAttribute>();
        _ps = GetComponent<PlayerSound>();

        // Sets _cur2CarDis before the first Update; left at 0, _curMove >= _cur2CarDis would hold
        // every frame and spawn a car each frame.
        OnLevelUp();
        GameManager.Instance.onLevelUp += OnLevelUp;
        GameManager.Instance.onGameOver += OnGameOver;
        GameManager.Instance.onGamePause += OnGamePause;
        GameManager.Instance.onGamePauseResume += OnGamePauseResume;
        GameManager.Instance.onPreGameOver += OnPreGameOver;
    }

    private void OnDestroy()
    {
        GameManager.Instance.onLevelUp -= OnLevelUp;
        GameManager.Instance.onGameOver -= OnGameOver;
        GameManager.Instance.onGamePause -= OnGamePause;
        GameManager.Instance.onGamePauseResume -= OnGamePauseResume;
        GameManager.Instance.onPreGameOver -= OnPreGameOver;
    }
    public void onSceneScreenLeft()
    {
        // A left turn moves curRoad down by 2, so it is only allowed while a road remains beyond
        // MinRoad.
        if (GameManager.Instance.Status < GameStatus.StatusEnd && curRoad > GameManager.Instance.MinRoad)
        {
            OnTurnLeft();
        }
    }
    public void onSceneScreenRight()
    {
        if (GameManager.Instance.Status < GameStatus.StatusEnd && curRoad < GameManager.Instance.MaxRoad)
        {
            OnTurnRight();
        }
    }
    /// <summary>
    /// 屏幕中部开始触摸
    /// </summary>
    public void onSceneScreenMid_Begin()
    {
        if (GameManager.Instance.Status < GameStatus.StatusEnd)
        {
            // Holding the middle touch keeps god state, and OnGod restarts curTime on each call.
            isKeepTouch = true;
            OnGod();
        }
    }
    /// <summary>
    /// 屏幕中部结束触摸
    /// </summary>
    public void onSceneScreenMid_End()
    {
        isKeepTouch = false;
    }

    public void onScenePressOn()
    {
        if (GameManager.Instance.Status < GameStatus.StatusEnd)
        {
            _pi.onScenePressOn();
            _pe.PressOnSpeedUpEffect();
        }
    }
    /// <summary>
    /// PlayerInfo is only told before StatusEnd, but the speed-up effect is switched off in any
    /// status; OnPreGameOver also calls this.
    /// </summary>
    public void onScenePressUp()
    {
        if (GameManager.Instance.Status < GameStatus.StatusEnd)
        {
            _pi.onScenePressUp();
        }
        _pe.PressUpSpeedUpEffect();
    }

    // Update is called once per frame
    void Update()
    {
        // While paused the car neither moves nor counts distance for spawning.
        if (GameManager.Instance.IsPause) return;
        // PreEnd is still included, so after a crash the car keeps sliding forward as the brake
        // tween lowers CurSpeed to 0.
        if (GameManager.Instance.Status <= GameStatus.PreEnd)
        {
            // OnGamePause and OnSaveGame make the body kinematic; this turns physics back on once
            // play runs.
            if (_rigidbody.isKinematic)
            {
                _rigidbody.isKinematic = false;
            }
            // For example, CurSpeed 20 over a 0.02 s frame moves the car 0.4 units along z.
            var pos = _rigidbody.position;
            pos.z += _pi.CurSpeed * Time.deltaTime;
            _rigidbody.position = pos;

            if (curTime < godStatusMustTime)
            {
                curTime += (Time.deltaTime);
            }
            else if (!isKeepTouch)
            {
                if (isGodStatus)
                {
                    GodEnd();
                }
            }

            _curMove += Time.deltaTime * _pi.CurSpeed;
            // For example, a spacing of 30 at speed 20 spawns a car every 1.5 s; resetting to 0
            // discards any overshoot.
            if (_curMove >= _cur2CarDis)
            {
                _curMove = 0;
                CarController.Instance.CreateCar();
            }
        }
    }
    //碰撞后进入普通游戏断开阶段状态
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car" || other.tag == "EmptyCar")
        {
            Car car = other.GetComponent<Car>();
            // In god state a Car is knocked away, and a pooled hit effect and crash sound are
            // spawned 2 units ahead, parented to the player, and despawned after 0.5 s and 2 s. An
            // EmptyCar never takes this branch.
            if (isGodStatus && other.tag != "EmptyCar")
            {
                if (car)
                {
                    car.GodHit();
                }
                var emitPos = transform.position + Vector3.forward * 2;

                Transform pengzhuang = PoolManager.Pools["pengzhuang"].Spawn("pengzhuang", emitPos, transform.rotation, transform);
                PoolManager.Pools["pengzhuang"].Despawn(pengzhuang, 0.5f);

                Transform playCollider = PoolManager.Pools["PlayCollider"].Spawn("PlayCollider", emitPos, Quaternion.identity, transform);
                AudioSource audioSource = playCollider.GetComponent<AudioSource>();
                audioSource.volume = 0.8f;
                AudioManager.Instance.playSound(audioSource);
                PoolManager.Pools["PlayCollider"].Despawn(playCollider,2.0f);
            }
            else
            {
                //自动无敌
                if (!_pca.useGod && other.tag != "EmptyCar")
                {
                    // The first real car hit while useGod is false turns on god state. The
                    // recursive call then takes the god branch and smashes the car instead of
                    // crashing.
                    _pca.useGod = true;
                    isGodStatus = true;
                    // Update ends god status once curTime reaches godStatusMustTime, so it waits
                    // autoGodTime from here.
                    curTime = godStatusMustTime - GameData.Instance.autoGodTime;
                    OnTriggerEnter(other);
                    _pe.hideAutoEffect();
                    return;
                }
                // Any hit after the game has reached StatusEnd is ignored.
                if (GameManager.Instance.Status >= GameStatus.StatusEnd) return; //减少延迟
                GameManager.Instance.PreGameOver();

                _animation.Stop();

                // A solid collider makes later contacts arrive in OnCollisionEnter instead of
                // here.
                _bc.isTrigger = false;
                // Yaw is drawn from angleYRange with a random sign, e.g. 12 or -12; pitch is drawn
                // the same way from angleXRange, which with the default (0,0) gives no pitch.
                float y = UnityEngine.Random.Range(angleYRange.x, angleYRange.y);
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    y = -y;
                }
                float x = UnityEngine.Random.Range(angleXRange.x, angleXRange.y);
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    x = -x;
                }
                transform.rotation = Quaternion.Euler(new Vector3(x, y, 0));
                // Physics takes over from here: forward speed is kept as velocity and gravity is
                // turned on.
                _rigidbody.velocity = new Vector3(0, 0, _pi.CurSpeed);
                _rigidbody.useGravity = true;
                // Stops any running turn or smooth move so it does not fight the physics.
                _rigidbody.DOKill(false);
                transform.DOKill(false);

                // GodEnd runs its effects even when god state was not on; OnBrake then tweens
                // speed to 0 and afterwards calls CheckSaveGame.
                GodEnd();
                _pi.OnBrake();

                if (car)
                {
                    car.OnCollision();
                }
                if (other.tag == "EmptyCar")
                {
                    // The empty car becomes solid and the boom effect plays.
                    other.GetComponent<Collider>().isTrigger = false;
                    _pe.BoomEffect();
                }
            }
        }
    }

    //能量耗尽
    public void onEnergyOut()
    {
        // OnBrake lowers CurSpeed while this tween brings the velocity's z down to 0 over
        // fEnergyOutTime. After a car hit, it drops the car instead, and at the end it always
        // drops the car and stops rigidbody tweens.
        _pi.OnBrake();

        DOTween.To(() => _pi.CurSpeed, val =>
        {
            if (!isCollisionCar)
            {
                _rigidbody.velocity = new Vector3(0, 0, val);
            }
            else
            {
                _bc.isTrigger = false;
                _rigidbody.useGravity = true;
            }
        }, 0, fEnergyOutTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            _bc.isTrigger = false;
            _rigidbody.useGravity = true;
            _rigidbody.DOKill(false);
        });
    }
    /// <summary>
    /// 踩到柱幕
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        // Impacts are only handled once the game status has reached StatusEnd; before that the
        // collider is a trigger.
        if (GameManager.Instance.Status >= GameStatus.StatusEnd) //判断是否游戏结束
        {
            bool bBoom = false;
            Vector3 pos = Vector3.zero;
            //获取第一个碰撞的点
            if (collision.contacts.Length > 0)
            {
                // With no contacts, effects spawn at the world origin.
                pos = collision.contacts[0].point;//ContactPoint类，有一个point属性，表示世界坐标中的接触点
            }
            // A Road hit never sets bBoom, so ground contact plays no effect or sound.
            if (collision.transform.tag == "Road")
            {
                if (isFirstColliderRoad)
                {
                    isFirstColliderRoad = false;
                    return;
                }
            }
            else
            {
                float otherSpeed = 0;
                if (collision.transform.tag == "Car")
                {
                    isCollisionCar = true;
                    Car car = collision.transform.GetComponent<Car>();
                    if (car)
                    {
                        otherSpeed = car.Speed;
                    }
                }
                // A body that is not a Car counts as speed 0, so hitting it always plays the
                // effect.
                if (_pi.CurSpeed >= otherSpeed)
                {
                    Transform pengzhuang = PoolManager.Pools["pengzhuang"].Spawn("pengzhuang", pos, transform.rotation);
                    pengzhuang.parent = transform;
                    PoolManager.Pools["pengzhuang"].Despawn(pengzhuang, 0.5f);
                    bBoom = true;
                }
            }
            if (bBoom)
            {
                Transform playCollider = PoolManager.Pools["PlayCollider"].Spawn("PlayCollider", pos, Quaternion.identity, transform);
                AudioSource audioSource = playCollider.GetComponent<AudioSource>();
                // Volume starts as impact speed over fVolumMax, e.g. 50 / 100 = 0.5, and is then
                // reshaped by distance through MathfUtil.InverseLerp.
                audioSource.volume = collision.relativeVelocity.magnitude / fVolumMax;

                float dis = Vector3.Distance(transform.position, collision.transform.position);
                audioSource.volume = MathfUtil.InverseLerp(dis, 50, 0, 0.1f, audioSource.volume);

                AudioManager.Instance.playSound(audioSource);

                PoolManager.Pools["PlayCollider"].Despawn(playCollider, 2f);
            }
        }
    }
    private void OnGameOver()
    { }
    private void OnGamePause()
    {
        // Pause hides the skid, stops animation and freezes the body; resume plays the animation
        // again and unfreezes it.
        _pe.ShowSkid(false);
        _animation.Stop();
        if (!_rigidbody.isKinematic)
        {
            _rigidbody.isKinematic = true;
        }
    }
    private void OnGamePauseResume()
    {
        _animation.Play();
        if (_rigidbody.isKinematic)
        {
            _rigidbody.isKinematic = false;
        }
    }
    private void OnPreGameOver()
    {
        onScenePressUp();
    }

    /// <summary>
    /// 保存进度
    /// </summary>
    public void OnSaveGame()
    {
        // Refills energy and resets the crash: the car stops, becomes kinematic and a trigger
        // again, stands upright without gravity, and its x snaps to the current lane while z is
        // kept.
        GameManager.Instance.Energy = GameData.Instance.origEnergy;
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        _bc.isTrigger = true;
        transform.rotation = Quaternion.identity;
        _rigidbody.useGravity = false;
        // A later crash lands and brakes as the first one did.
        isFirstColliderRoad = true;
        isCollisionCar = false;

        _rigidbody.position = new Vector3(curRoad * GameManager.Instance.RoadDis, 0, _rigidbody.position.z);
    }

    /// <summary>
    /// 无敌状态
    /// </summary>
    public void OnGod()
    {
        // Each call restarts the must-time timer. Car-to-car collisions are disabled, and the
        // effects and GameManager notice run only when entering god state.
        curTime = 0;
        if (!isGodStatus)
        {
            Physics.IgnoreLayerCollision(carLayer, carLayer, true);
            _pca.stateAttribute(true);
            _pe.showAccelerationEffect(true);
            GameManager.Instance.OnGod();
        }
        isGodStatus = true;
    }

    /// <summary>
    /// 无敌状态结束
    /// </summary>
    private void GodEnd()
    {
        // Reverses everything OnGod set, without checking whether god state was on.
        isGodStatus = false;
        Physics.IgnoreLayerCollision(carLayer, carLayer, false);
        _pca.stateAttribute(false);
        _pe.showAccelerationEffect(false);
        GameManager.Instance.OnGodEnd();
    }

    public void OnTurnLeft()
    {
        // The caller checks the road bounds. Animation and sound only play outside god state, but
        // the move always happens.
        curRoad -= 2;
        if (!isGodStatus)
        {
            if (!isTurnLeft)
            {
                if (isTurnRight)
                {
                    _pe.ShowSkid(true);
                }
                else
                {
                    _ps.playSound(_ps.playTurn, false);
                }
                _animation.CrossFade("TurnLeft");
            }
            else
            {
                _pe.ShowSkid(true);
                _animation.CrossFade("TurnLeft1");
            }
        }

        // For example, curRoad 1 becomes -1, and with RoadDis 3 the target x is -3.
        float targetx = curRoad * GameManager.Instance.RoadDis;

        // Killing without completing skips the old move's OnComplete, so the flags set below
        // decide the new state.
        _rigidbody.DOKill(false);
        _rigidbody.DOMoveX(targetx, turnClip.length).OnComplete(() =>
        {
            _pe.ShowSkid(false);
            isTurnLeft = false;
        });

        isTurnLeft = true;
        isTurnRight = false;
    }

    public void OnTurnRight()
    {
        curRoad += 2;
        if (!isGodStatus)
        {
            if (!isTurnRight)
            {
                if (isTurnLeft)
                {
                    _pe.ShowSkid(true);
                }
                else
                {
                    _ps.playSound(_ps.playTurn, false);
                }
                _animation.CrossFade("TurnRight");
            }
            else
            {
                _pe.ShowSkid(true);
                _animation.CrossFade("TurnRight1");
            }
        }

        float targetx = curRoad * GameManager.Instance.RoadDis;

        _rigidbody.DOKill(false);
        _rigidbody.DOMoveX(targetx, turnClip.length).OnComplete(() =>
        {
            _pe.ShowSkid(false);
            isTurnRight = false;
        });

        isTurnRight = true;
        isTurnLeft = false;
    }
    /// <summary>
    /// 平滑移到中心
    /// </summary>
    public void OnSmooth(TweenCallback action)
    {
        // Plays "daoche" and moves to the lane centre, offset by fSmoothOffset in z, over
        // fSmoothClip's length; the callback runs when the move ends.
        _animation.CrossFade("daoche");
        transform.DOMove(new Vector3(curRoad * GameManager.Instance.RoadDis, transform.position.y, transform.position.z + fSmoothOffset), fSmoothClip.length)
            .SetEase(eSmoothEase)
            .OnComplete(() => {
                action();
            });
    }
    private void OnLevelUp()
    {
        // Reads the spawn spacing for the current level.
        _cur2CarDis = DataSetting.Instance.dataList[GameManager.Instance.CurLevel].car2carDis;
    }
}
