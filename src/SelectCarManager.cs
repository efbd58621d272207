/*
 * Drives the car-selection screen. The player steps through carList, this object slides along Z to
 * bring the chosen car into place, and the start button shows either a start label or the unlock
 * price. OnSelectCar caches the chosen car's components, which the Cur* properties expose to other
 * code and OnStartGame uses. Starting with a locked car asks GoodsManager to buy it, and
 * GoodsManager's begin, end and success events grey out the button and refresh the display.
 * Starting with an unlocked car hands it to gameplay, tweens car and camera, saves the choice and
 * disables this selector.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectCarManager : MonoBehaviour
{
    public delegate void SelectCarManagerEvent();
    public event SelectCarManagerEvent onSelectCar;
    public event SelectCarManagerEvent onStartGameClick;
    public event SelectCarManagerEvent onSelectCarEnd;

    private int touchID = 0;
    private static SelectCarManager _instance;
    public static SelectCarManager Instance
    {
        get { return _instance; }
    }

    public float selectMoveDelta = 10.0f;
    public float selectCarMoveTime = 0.8f;
    public DG.Tweening.Ease selectCarMoveEase = DG.Tweening.Ease.Linear;
    public Transform[] carList;
    /// <summary>
    /// Index into carList, restored from and saved to PlayerPrefs under "CurSelectIndex".
    /// </summary>
    private int _curSelectIndex;
    /// <summary>
    /// Previous index, used only to hide the skill tip of the car left behind.
    /// </summary>
    private int _lastSelectIndex;
    public SimpleFollowTarget playerShadow;

    private PlayerController _playerController;
    public PlayerController CurPlayerController
    {
        get { return _playerController; }
    }

    private PlayerEffect _playerEffect;
    public PlayerEffect CurPlayerEffect
    {
        get { return _playerEffect; }
    }

    private PlayerInfo _playerInfo;
    public PlayerInfo CurPlayerInfo
    {
        get { return _playerInfo; }
    }

    private PlayerSound _playerSound;
    public PlayerSound PlayerSound
    {
        get { return _playerSound; }
    }

    private Transform _playerTrans;
    public Transform CurPlayerTrans
    {
        get { return _playerTrans; }
    }

    private PlayerGoodsInfo _playerGoodsInfo;
    public PlayerGoodsInfo PlayerGoodsInfo
    {
        get { return _playerGoodsInfo; }
    }

    private PlayerCarAttribute _playerCarAttribute;
    public PlayerCarAttribute PlayerCarAttribute
    {
        get { return _playerCarAttribute; }
    }

    private Transform mainCamera;
    private Image virtualMoneyIcon;
    private Text virtualMoneyText;
    private Text realMoneyText;
    private Text gameStartText;

    public int CurSelectIndex
    {
        get { return _curSelectIndex; }
    }

    private Button gameStart;

    private GameObject[] skillTipsList;

    private void Awake()
    {
        _instance = this;
        IsClickStart = false;
        // A saved index past the end of a shorter carList is clamped to the last car.
        _curSelectIndex = PlayerPrefs.GetInt("CurSelectIndex", 0);
        if(_curSelectIndex >= carList.Length)
        {
            _curSelectIndex = carList.Length - 1;
        }
    }

    void Start()
    {
        mainCamera = Camera.main.transform;
        // There is one skill tip per car, found by 1-based child names, so the menu needs a
        // CarSkill child for each entry in carList.
        skillTipsList = new GameObject[carList.Length];
        for (int i = 0; i < skillTipsList.Length;i ++)
        {
            skillTipsList[i] = UI_SelectCarMenu.Instance.transform.FindChild("Panel/CarSkill/CarSkill" + (i + 1)).gameObject;
        }

        gameStart = UI_SelectCarMenu.Instance.transform.FindChild("Panel/Button_Start").GetComponent<Button>();
        gameStartText = gameStart.transform.FindChild("gameStartText").GetComponent<Text>();
        virtualMoneyIcon = gameStart.transform.FindChild("virtualMoneyIcon").GetComponent<Image>();
        virtualMoneyText = gameStart.transform.FindChild("virtualMoneyIcon/moneyText").GetComponent<Text>();
        realMoneyText = gameStart.transform.FindChild("realMoneyText").GetComponent<Text>();

        gameStart.onClick.AddListener(OnStartGame);
        // Jumps straight to the saved car's offset before OnSelectCar adds its tween.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + _curSelectIndex * selectMoveDelta);

        OnSelectCar();

        GoodsManager.Instance.onGoodsBuyBegin += OnGoodsBuyBegin;
        GoodsManager.Instance.onGoodsBuyEnd += OnGoodsBuyEnd;
        GoodsManager.Instance.onGoodsBuySuccess += OnGoodsBuySuccess;
    }


    private void OnDestroy()
    {
        GoodsManager.Instance.onGoodsBuyBegin -= OnGoodsBuyBegin;
        GoodsManager.Instance.onGoodsBuyEnd -= OnGoodsBuyEnd;
        GoodsManager.Instance.onGoodsBuySuccess -= OnGoodsBuySuccess;
    }


    private void Update()
    {
        if (Input.touchCount > 0)
        {
        }
    }

    //向左选择车辆
    public void OnSelectLeftCar()
    {
        // Moving "left" raises the index, and the left button is enabled only while a higher index
        // exists.
        if(_curSelectIndex < carList.Length - 1)
        {
            _lastSelectIndex = _curSelectIndex;
            _curSelectIndex++;
            OnSelectCar();
        }
    }

    //向右选择车辆
    public void OnSelectRightCar()
    {
        // Moving "right" lowers the index, stopping at 0.
        if(_curSelectIndex > 0)
        {
            _lastSelectIndex = _curSelectIndex;
            _curSelectIndex--;
            OnSelectCar();
        }
    }

    //点击开始游戏
    public void OnStartGame()
    {
        if(_curSelectIndex < 0 || _curSelectIndex >= carList.Length)
        {
            return;
        }

        // A locked car starts a purchase instead. The screen stays up, and OnGoodsBuySuccess
        // refreshes it once GoodsManager reports success.
        if (_playerGoodsInfo.bUnLock == false)
        {
            GoodsManager.Instance.Buy(_playerGoodsInfo);
        }
        else
        {
            IsClickStart = true;
            // The car is detached from this object before the camera is parented to it, so
            // disabling this object at the end does not take the car with it.
            _playerTrans.parent = null;
            mainCamera.parent = _playerTrans;

            InputManager.Instance.OnSelectCar();
            
            _playerTrans.tag = "Player";
            
            if (onStartGameClick != null)
            {
                onStartGameClick();
            }

            gameStart.gameObject.SetActive(false);

            _playerSound.playDriveSound();
            _playerEffect.ShowSkid(true);
            // The car's smoothing tween ends by levelling the player up, clearing the start
            // effects and raising onSelectCarEnd.
            _playerController.OnSmooth(new DG.Tweening.TweenCallback(() =>
            {
                _playerInfo.OnLevelUp();
                _playerEffect.ShowSkid(false);
                _playerEffect.SpeedUpEffect(false);
                if (onSelectCarEnd != null)
                {
                    onSelectCarEnd();
                }
            }));

            First_Way.Instance.playTween();

            // When the camera tween ends, the game enters the guide if GuidTipsManager asks for it
            // and otherwise starts normally.
            mainCamera.GetComponent<FollowTarget>().OnSmoothBegin(new DG.Tweening.TweenCallback(() =>
            {
                InputManager.Instance.OnCameraSmoothEnd();
                if (GuidTipsManager.Instance.checkShowGuidTips)
                {
                    GameManager.Instance.GameGuide();
                    GuidTipsManager.Instance.beginTips();
                }
                else
                {
                    GameManager.Instance.GameStart();
                }
            }));

            AudioManager.Instance.play2DSound("Start");

            _playerCarAttribute.setAttribute(false);

            // The index is saved only on a successful start, so browsing without starting leaves
            // the stored choice unchanged.
            PlayerPrefs.SetInt("CurSelectIndex", _curSelectIndex);
            gameObject.SetActive(false);
        }
    }

    private void OnSelectCar()
    {
        // Button states are refreshed before the range check, so they stay correct even when the
        // index is out of range.
        UI_SelectCarMenu.Instance.enableLeftSelectButton(_curSelectIndex < carList.Length - 1);
        UI_SelectCarMenu.Instance.enableRightSelectButton(_curSelectIndex >= 1);
        if (_curSelectIndex < 0 || _curSelectIndex >= carList.Length)
        {
            return;
        }

        skillTipsList[_lastSelectIndex].SetActive(false);
        skillTipsList[_curSelectIndex].SetActive(true);

        // Example: with selectMoveDelta 10, selecting index 2 tweens this object to z 20 over
        // selectCarMoveTime.
        this.transform.DOMoveZ(_curSelectIndex * selectMoveDelta, selectCarMoveTime).SetEase(selectCarMoveEase);
        AudioManager.Instance.play2DSound("biaoti");
        _playerTrans = carList[_curSelectIndex];
        playerShadow.target = _playerTrans;

        _playerController = _playerTrans.GetComponent<PlayerController>();
        _playerEffect = _playerTrans.GetComponent<PlayerEffect>();
        _playerInfo = _playerTrans.GetComponent<PlayerInfo>();
        _playerSound = _playerTrans.GetComponent<PlayerSound>();
        _playerGoodsInfo = _playerTrans.GetComponent<PlayerGoodsInfo>();
        _playerCarAttribute = _playerTrans.GetComponent<PlayerCarAttribute>();

        // At most one label shows: the start text when the car is unlocked, otherwise the
        // virtual-coin icon or the real-money price according to unlockType.
        gameStartText.gameObject.SetActive(_playerGoodsInfo.bUnLock);
        virtualMoneyIcon.gameObject.SetActive(!_playerGoodsInfo.bUnLock && _playerGoodsInfo.unlockType == UnlockType.useVirtual);
        realMoneyText.gameObject.SetActive(!_playerGoodsInfo.bUnLock && _playerGoodsInfo.unlockType == UnlockType.useReal);
        
        if(_playerGoodsInfo.bUnLock == true)
        {

        }
        else if(_playerGoodsInfo.unlockType == UnlockType.useReal)
        {
            string str = "zh";
            str = TalnonexSocial.USocial.getLocaleLanguageCode();
            // Locale codes starting with "zh" show the price field after a ￥ sign, and all others
            // show the dollar field after a $ sign, both with two decimals, so 6 gives "6.00".
            if(str.StartsWith("zh"))
            {
                realMoneyText.text = "￥" + _playerGoodsInfo.price.ToString("0.00");
            }
            else
            {
                realMoneyText.text = "$" + _playerGoodsInfo.dollar.ToString("0.00");
            }
        }
        else if (_playerGoodsInfo.unlockType == UnlockType.useVirtual)
        {
            // The virtual price is truncated, not rounded, so 99.9 shows as "99".
            virtualMoneyText.text = ((int)_playerGoodsInfo.price).ToString();
        }

        if(onSelectCar != null)
        {
            onSelectCar();
        }
    }

    /// <summary>
    /// Disabling the Button component blocks further clicks while a purchase is in progress, and
    /// OnGoodsBuyEnd undoes both changes.
    /// </summary>
    private void OnGoodsBuyBegin()
    {
        gameStart.image.color = Color.gray;
        gameStart.enabled = false;
        gameStart.transform.FindChild("virtualMoneyIcon").GetComponent<Image>().color = Color.gray;
    }

    private void OnGoodsBuyEnd()
    {
        gameStart.image.color = Color.white;
        gameStart.enabled = true;
        gameStart.transform.FindChild("virtualMoneyIcon").GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Re-running the selection refreshes the labels, so a car that was just bought shows as
    /// startable.
    /// </summary>
    private void OnGoodsBuySuccess()
    {
        OnSelectCar();
    }

    /// <summary>
    /// Set once the player has started with an unlocked car, and reset in Awake.
    /// </summary>
    public bool IsClickStart
    {
        get;
        set;
    }
}
