/*
 * In-game HUD. init looks up the child widgets and subscribes to GameManager events for score,
 * energy, new record, warnings and the god state, and OnDestroy removes those handlers. Pause and
 * resume go through GameManager.IsPause, with resume delayed by a countdown. Taps on each side are
 * forwarded to the input manager, and collected energy is shown as a pooled icon flying from its
 * world position to the energy bar.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using MyDoTween;

public class UI_GameMenu :UI_Base {

	/// <summary>
	/// Re-raised from GameManager's warning show and hide events so listeners can be wired in the
	/// inspector.
	/// </summary>
	public UnityEvent onShowWarning;
	public UnityEvent onHideWarning;

    /// <summary>
    /// Shown while paused and hidden as soon as resume is pressed, before the countdown starts.
    /// </summary>
    public GameObject coverPanel;

	private static UI_GameMenu _instance=null;
	public static UI_GameMenu Instance
	{
		get{ return _instance;}
	}

	#region curVal
	private Button Button_Pause;
	private Button Button_Resume;
	private Text Text_Score;
	private Text Text_EnergyNum;
	private Image Image_Energy;//能量条
	private RectTransform EnergyParentRectTrans;
	private RectTransform EnergyIconTrans;
    private TweenScale Image_Energy_TweenScale;

	private Text Text_NewRecord;//新纪录

	private Image Image_Warning;

	/// <summary>
	/// Duration of one fade of the new-record text; with yoyo looping, 8 loops of 0.5 seconds make
	/// four fade-in and fade-out pairs over 4 seconds, ending transparent.
	/// </summary>
	public float newRecordFlashDelTime=0.5f;
	public int newRecordFlashLoops = 8;
	
	public float warningFlashDelTime=0.5f;

	[Tooltip("新纪录渐显和渐隐时间")]
	public float newRecordShowTime=1;
	[Tooltip("新纪录完全显示持续时间")]
	public float newRecordContinueTime = 5;

	[Tooltip("从暂停返回时间")]
	public float pauseResumeTime=3;//单位秒

	public Ease energyEase = Ease.Linear;
	public float energyTime = 0.5f;

	private static TweenCallback cl;
	#endregion

	#region init
	private void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Must run before show, since show and every event handler use the widgets found here.
	/// </summary>
	public override void init ()
	{
		base.init ();
	
		#region 初始化组件
		Button_Pause = transform.FindChild ("Panel/Button_Pause").GetComponent<Button> ();
		Button_Resume = transform.FindChild ("Panel/Button_Resume").GetComponent<Button> ();
		Button_Pause.onClick.AddListener (onPause);
		Button_Resume.onClick.AddListener (onResume);

		Text_Score = transform.FindChild ("Panel/Text_Score").GetComponent<Text> ();
		Text_EnergyNum = transform.FindChild ("Panel/Image_Energy/Text_EnergyNum").GetComponent<Text> ();
		Image_Energy = transform.FindChild ("Panel/Image_Energy/Image1").GetComponent<Image> ();
		EnergyParentRectTrans = transform.FindChild ("Panel/Image_Energy/").GetComponent<RectTransform> ();
		EnergyIconTrans = transform.FindChild ("Panel/Image_Energy/Image").GetComponent<RectTransform> ();
		Text_NewRecord = transform.FindChild ("Panel/Text_NewRecord").GetComponent<Text> ();
		Image_Warning = transform.FindChild ("Panel/Image_Energy/Image_Warning").GetComponent<Image>();
        Image_Energy_TweenScale = transform.FindChild("Panel/Image_Energy").GetComponent<TweenScale>();
		
		#endregion
		
		#region 初始化设置
        GameManager.Instance.onScoreChanged += OnScoreChanged;
        GameManager.Instance.onEnergyChanged += OnEnergyChanged;
		GameManager.Instance.onNewRecored += OnNewRecored;
        GameManager.Instance.onShowWarning += OnShowWarning;
        GameManager.Instance.onHideWarning += OnHideWarning;

        GameManager.Instance.onGod += OnGod;
        GameManager.Instance.onGodEnd += OnGodEnd;
		#endregion
	}

	public override void show ()
	{
		base.show ();

		OnEnergyChanged ();
		
		// Each show starts with the resume button hidden and the new-record text off.
		Button_Resume.gameObject.SetActive (false);
		Text_NewRecord.enabled = false;

		Image_Energy.fillAmount = GameManager.Instance.Energy/GameData.Instance.totalEnergy;
	}
	/// <summary>
	/// Leaving the HUD cancels any resume countdown, so its completion callback cannot unpause the
	/// game later.
	/// </summary>
	void OnDisable()
	{
		UI_CountdownMenu.Instance.HideCountdown ();
	}
	void OnDestroy()
	{
        GameManager.Instance.onScoreChanged -= OnScoreChanged;
        GameManager.Instance.onEnergyChanged -= OnEnergyChanged;
		GameManager.Instance.onNewRecored -= OnNewRecored;
        GameManager.Instance.onShowWarning -= OnShowWarning;
        GameManager.Instance.onHideWarning -= OnHideWarning;

        GameManager.Instance.onGod -= OnGod;
        GameManager.Instance.onGodEnd -= OnGodEnd;
	}
	#endregion

	#region function
	
	private void OnScoreChanged()
	{
		Text_Score.text = string.Format ("{0}", GameManager.Instance.Score);
	}
	
	private void OnEnergyChanged()
	{
		Image_Energy.fillAmount = GameManager.Instance.Energy/GameData.Instance.totalEnergy;
	}
    /// <summary>
    /// The energy panel's scale tween plays for the god state; OnGodEnd kills it and snaps the
    /// scale back to one so it does not stop mid-pulse.
    /// </summary>
    void OnGod()
    {
        Image_Energy_TweenScale.playForward();
    }
    void OnGodEnd()
    {
        Image_Energy_TweenScale.doKill();
        Image_Energy_TweenScale.transform.localScale = Vector3.one;
    }
	void OnNewRecored()
	{
		AudioManager.Instance.play2DSound ("NewRecord");

		Text_NewRecord.enabled = true;
		// Starts fully transparent and fades to opaque, keeping the text's own RGB.
		Color _color = Text_NewRecord.color;
		Text_NewRecord.color = new Color(_color.r,_color.g,_color.b, 0);
        Text_NewRecord.DOColor(new Color(_color.r, _color.g, _color.b, 1), newRecordFlashDelTime).SetLoops(newRecordFlashLoops, LoopType.Yoyo).OnComplete(()=>
            {
                Text_NewRecord.enabled = false;
                return;
            });
	}

    /// <summary>
    /// Pause swaps the buttons, sets IsPause and shows the cover; onResume undoes only the cover
    /// and the resume button at once, while the pause button and IsPause wait for onResumComplete.
    /// </summary>
    public void onPause()
    {
        Button_Pause.gameObject.SetActive(false);
        Button_Resume.gameObject.SetActive(true);
        GameManager.Instance.IsPause = true;
        coverPanel.SetActive(true);
    }

	public void onResume()
	{
        Button_Resume.gameObject.SetActive(false);
        coverPanel.SetActive(false);
        // The tick callback plays a sound each second; onResumComplete runs once when the
        // countdown reaches zero.
        UI_CountdownMenu.Instance.ShowCountdown(pauseResumeTime, Vector2.one, () =>
        {
            AudioManager.Instance.play2DSound("dianji");
        }, onResumComplete);
	}
    void onResumComplete()
    {
        Button_Pause.gameObject.SetActive(true);
        GameManager.Instance.IsPause = false;
    }
	
	private void OnShowWarning()
	{
		onShowWarning.Invoke();
	}

	private void OnHideWarning()
	{
		onHideWarning.Invoke();
	}
    
    /// <summary>
    /// Each forwards a side-specific input type to InputManager.
    /// </summary>
    public void pointDown_left()
    {
        Debug.Log("pointDown_left");
        InputManager.Instance.distributeInputInfo(InputType.Enum_SceneScreenLeft);
    }
    public void pointDown_right()
    {
        Debug.Log("pointDown_right");
        InputManager.Instance.distributeInputInfo(InputType.Enum_SceneScreenRight);
    }
	#endregion

    /// <summary>
    /// Spawns a pooled energy icon under the energy panel and schedules its return to the pool
    /// after 0.6 seconds, independent of the tween.
    /// </summary>
    public void CollectEnergyAnimation(Vector3 effectPosition)
    {
        RectTransform energyImage=PathologicalGames.PoolManager.Pools["EnergyImage"].Spawn("EnergyImage") as RectTransform;
        energyImage.SetParent(EnergyParentRectTrans, false);
        // A reused icon may still be clear from its last fade, so color, active state and scale
        // are reset on each spawn.
        energyImage.GetComponent<Image>().color = Color.white;
        energyImage.gameObject.SetActive(true);
        energyImage.localScale = new Vector3(1, 1, 1);

        PathologicalGames.PoolManager.Pools["EnergyImage"].Despawn(energyImage, 0.6f);

        //3d世界转屏幕坐标
        Vector3 _screenPos=Camera.main.WorldToScreenPoint(effectPosition);
        Vector2 _efPos;
        //屏幕坐标转UGUI自身的坐标
        RectTransformUtility.ScreenPointToLocalPointInRectangle(EnergyParentRectTrans, new Vector2(_screenPos.x, _screenPos.y), null, out _efPos);
        Debug.LogFormat("position {0}, {1}", _screenPos, _efPos);
        energyImage.anchoredPosition = _efPos;

        TweenPosition _tp = energyImage.GetComponent<TweenPosition>();
        _tp.beginPos = _efPos;
        // The flight ends at the energy icon's anchored position, which fits because both are
        // children of the same panel.
        _tp.endPos = EnergyIconTrans.anchoredPosition;
        _tp.playForward();
        // A reused pooled image drops the fade it got on an earlier spawn.
        _tp.onForwardComplete.RemoveAllListeners();
        _tp.onForwardComplete.AddListener(() =>
        {
            // After arriving the icon fades to clear over 0.2 seconds; the 0.6 second despawn
            // reclaims it.
            energyImage.GetComponent<Image>().DOColor(Color.clear,0.2f);
        });
        
    }
}
