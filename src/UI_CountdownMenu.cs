/*
 * Countdown updated frame by frame. ShowCountdown arms it with a duration and two callbacks, and
 * Update subtracts unscaled time while not paused. The text shows the current whole second plus
 * one and ticks a callback on each change. Reaching zero hides the text and fires the completion
 * callback once. HideCountdown cancels by forcing the time negative.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_CountdownMenu : MonoBehaviour 
{
	private Text Text_Countdown;

	private static UI_CountdownMenu _instance=null;
	public static UI_CountdownMenu Instance
	{
		get{ return _instance;}
	}

	private float _fTotalTime;
	/// <summary>
	/// Remaining seconds; any value at or below zero leaves Update idle.
	/// </summary>
	private float _fCurTime;
	private int _iCurCount;
	private bool _isPause;
	public bool IsPause
	{
		get{return _isPause;}
		set{_isPause = value;}
	}

	private TweenCallback _onCountdown;
	private TweenCallback _onComplete;
	
	private void Awake()
	{
		_instance = this;
	}
	void Start () 
	{
		Text_Countdown = transform.FindChild ("Panel/Text_Countdown").GetComponent<Text> ();
		Text_Countdown.enabled = false;
	}

	public void ShowCountdown(float _time,Vector2 _localScale,TweenCallback __onCountdown,TweenCallback __onResumComplete)
	{
		Text_Countdown.enabled = true;
		Text_Countdown.text = ((int)_time).ToString ();
		Text_Countdown.rectTransform.localScale = _localScale;

		_onCountdown = __onCountdown;
		_onComplete = __onResumComplete;

		_fTotalTime = _time;
		_fCurTime = _time;
		
		_isPause = false;
	}

	public void HideCountdown()
	{
		if (Text_Countdown != null)
		{
			Text_Countdown.enabled = false;
		}

		_fCurTime = -1;
	}

	private void onComplete()
	{
		Text_Countdown.enabled = false;
		
		if (_onComplete != null) 
		{
			_onComplete();
			_onComplete = null;
			_onCountdown = null;
		}
	}

	void Update ()
	{
		if (!_isPause && _fCurTime > 0) 
		{
			onCountdown((int)_fCurTime);
			
			// Unscaled time, so the countdown keeps its length at any frame rate or timeScale.
			_fCurTime -= Time.unscaledDeltaTime;
			
			if(_fCurTime <= 0)
			{
				onComplete();
			}
		}
	}

	private void onCountdown(int val)
	{
		if(_iCurCount != val)
		{
			_iCurCount = val;
			
			// With a 3 second countdown the first frame gives 3, which is skipped so the number
			// set in ShowCountdown is not ticked again; then 2, 1, 0 show 3, 2, 1.
			if(val >= 0 && val < _fTotalTime)
			{
				Text_Countdown.text = (val+1).ToString ();
				
				if(_onCountdown != null)
				{
					_onCountdown();//声音反馈
				}
			}
		}
	}
}
