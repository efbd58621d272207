/*
 * Shows and hides three guide tips, left, middle and right, and forwards taps on them to
 * GuidTipsManager. Showing a tip activates it, collects its TweenColor children and plays them
 * forward. Hiding plays the same tweens in reverse and deactivates the tip once the first one
 * finishes reversing. A hide must follow a show of the same tip, because only show fills the tween
 * array.
 */
using UnityEngine;

public class UI_Tips : MonoBehaviour {

	private static UI_Tips _instance = null;

	public static UI_Tips Instance {
		get {
			return _instance;
		}
	}

	private Transform Image_left;
	private Transform Image_mid;
	private Transform Image_right;

	private MyDoTween.TweenColor []_tweenColor_left;
	private MyDoTween.TweenColor []_tweenColor_mid;
	private MyDoTween.TweenColor []_tweenColor_right;



	void Awake(){
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		// The show methods rely on these lookups, so Start must have run before any of them is
		// called.
		Image_left = transform.FindChild ("Panel/Image_left");
		Image_mid = transform.FindChild ("Panel/Image_mid");
		Image_right = transform.FindChild ("Panel/Image_right");
	}
	
	public void showLeft()
	{
		Image_left.gameObject.SetActive (true);
		_tweenColor_left = Image_left.GetComponentsInChildren<MyDoTween.TweenColor> ();
		for (int i = 0; i < _tweenColor_left.Length; i++)
		{
			_tweenColor_left[i].playForward();
		}
	}

	public void showMid()
	{
		Image_mid.gameObject.SetActive (true);
		_tweenColor_mid = Image_mid.GetComponentsInChildren<MyDoTween.TweenColor> ();
		for (int i = 0; i < _tweenColor_mid.Length; i++)
		{
			_tweenColor_mid[i].playForward();
		}
	}

	public void showRight()
	{
		Image_right.gameObject.SetActive (true);
		_tweenColor_right = Image_right.GetComponentsInChildren<MyDoTween.TweenColor> ();
		for (int i = 0; i < _tweenColor_right.Length; i++)
		{
			_tweenColor_right[i].playForward();
		}
	}

	public void hideLeft()
	{
		for (int i = 0; i < _tweenColor_left.Length; i++)
		{
			if (i == 0) {
				// Only the first tween gets the deactivate listener, so a tip with no TweenColor
				// children stays active after a hide.
				_tweenColor_left[i].onReverseComplete.AddListener(delegate {
					Image_left.gameObject.SetActive (false);
				});
			}
			_tweenColor_left[i].playReverse();
		}
	}

	public void hideMid()
	{
		for (int i = 0; i < _tweenColor_mid.Length; i++)
		{
			if (i == 0) {
				_tweenColor_mid[i].onReverseComplete.AddListener(delegate {
					Image_mid.gameObject.SetActive (false);
				});
			}
			_tweenColor_mid[i].playReverse();
		}
	}

	public void hideRight()
	{
		for (int i = 0; i < _tweenColor_right.Length; i++)
		{
			if (i == 0) {
				_tweenColor_right[i].onReverseComplete.AddListener(delegate {
					Image_right.gameObject.SetActive (false);
				});
			}
			_tweenColor_right[i].playReverse();
		}
	}

	public void onClickLeft()
	{
		GuidTipsManager.Instance.onLeft ();
	}

	public void onClickMid()
	{
		GuidTipsManager.Instance.onMid ();
	}

	public void onClickRight()
	{
		GuidTipsManager.Instance.onRight ();
	}

	/// <summary>
	/// Deactivates the whole tips object, not just the tip that is shown.
	/// </summary>
	public void hideAll()
	{
		gameObject.SetActive (false);
	}

}
