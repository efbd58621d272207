/*
 * Flashes a warning panel on GameManager's show-warning event and clears it on the hide-warning
 * event. Showing enables the image and plays its color tween. Hiding kills the tween and sets the
 * color to fully transparent white, leaving the image enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Warning : MonoBehaviour {

	private static UI_Warning _instance = null;
	
	public static UI_Warning Instance {
		get {
			return _instance;
		}
	}

	private Image Panel_Image;
	private MyDoTween.TweenColor Panel_TweenColor;
	
	void Awake(){
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		Panel_Image = transform.FindChild ("Panel").GetComponent<Image>();
		Panel_TweenColor = transform.FindChild ("Panel").GetComponent<MyDoTween.TweenColor>();
		GameManager.Instance.onShowWarning += onShow;
		GameManager.Instance.onHideWarning += onHide;
	}

	void OnDestroy()
	{
		GameManager.Instance.onShowWarning -= onShow;
		GameManager.Instance.onHideWarning -= onHide;
	}

	public void onShow()
	{
		Panel_Image.enabled = true;
		Panel_TweenColor.playForward ();
	}

	public void onHide()
	{
		Panel_TweenColor.doKill ();
		Panel_Image.color = new Color (1, 1, 1, 0);
	}
}
