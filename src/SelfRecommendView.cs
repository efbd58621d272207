/*
 * Shows a promotional image that slides up from one screen height below its resting spot while the
 * backing panel fades in. Clicking the image or its open button opens the stored URL and then
 * closes. Closing reverses both tweens and, when the slide finishes, restores Time.timeScale to 1
 * and destroys the object. Every tween uses SetUpdate(true), so it also runs while time is paused.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SelfRecommendView : MonoBehaviour {
	
	Image img;
	Button open;
	Button close;

	Image panel;

	string openUrl;

	Vector3 tmp;

	void Awake() {

		panel = transform.FindChild ("Panel").GetComponent<Image> ();

		img = transform.FindChild ("Panel/Image_SelfRecommend").GetComponent<Image> ();
		open = transform.FindChild ("Panel/Image_SelfRecommend/Button_Open").GetComponent<Button> ();
		close = transform.FindChild ("Panel/Image_SelfRecommend/Button_Close").GetComponent<Button> ();

		panel.DOFade (0.75f, 0.5f).SetUpdate (true);
		// tmp stores the resting position; both the slide-in and the slide-out are measured from
		// it.
		tmp = img.gameObject.transform.localPosition;
		img.gameObject.transform.localPosition =new Vector3(tmp.x,tmp.y-Screen.height,tmp.z);
		img.gameObject.transform.DOLocalMoveY (tmp.y, 0.5f).SetUpdate (true).SetEase (Ease.OutCirc);

		open.onClick.AddListener (ClickOpen);

		close.onClick.AddListener (ClickClose);

		img.gameObject.GetComponent<Button>().onClick.AddListener (ClickOpen);

		GameManager.isShowSelfRecommend = true;
	}

	public void SetImage(Texture2D tex){
		// The pivot (0,0) is the sprite's bottom-left corner.
		img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0,0));
	}

	public void SetOpenURL(string url){
		openUrl = url;
	}


	void ClickOpen(){
		Application.OpenURL(openUrl);

		ClickClose ();
	}

	void ClickClose(){

		panel.DOFade (0f, 0.5f).SetUpdate (true);
		img.gameObject.transform.DOLocalMoveY (tmp.y-Screen.height, 0.25f).SetUpdate (true).SetEase (Ease.InSine)
			.OnComplete (()=>{
			Time.timeScale=1;
			Destroy(gameObject);
		});

		GameManager.isShowSelfRecommend = false;
	}
}
