/*
 * Picks the Chinese or English sprite and size from the device locale once at Start: any language
 * code starting with zh gets the Chinese pair, every other code the English one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LangImage : MonoBehaviour {
	[Tooltip("英文图片")]
	public Sprite en;
	[Tooltip("中文图片")]
	public Sprite zh;

	[Tooltip("英文图片尺寸大小")]
	public Vector2 enSize;
	[Tooltip("中文图片尺寸大小")]
	public Vector2 zhSize;

	protected Image _image;

	// Use this for initialization
	void Start () 
	{
		_image=GetComponent<Image>();

		if(_image==null)
		{
			Debug.LogError("该工具类只能作用在Image上");
			return;
		}

		show ();
	}

	private void show()
	{
		string countryCode="zh";
		countryCode = TalnonexSocial.USocial.getLocaleLanguageCode();

		if (countryCode.StartsWith("zh"))
		{
			_image.sprite=zh;
			_image.rectTransform.sizeDelta=zhSize;
		}
		else
		{
			_image.sprite=en;
			_image.rectTransform.sizeDelta=enSize;
		}
	}
}
