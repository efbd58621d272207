using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class UI_LangText : MonoBehaviour {

	[Tooltip("简体中文")]
	public string zh;
	[Tooltip("英文")]
	public string en;

	[Tooltip("分割字符串,分数为@score,最高分为@best")]
	public string splitStr;

	[Tooltip("是否是纯色字体,否则为图片文字")]
	public bool isNormalText=true;

	[Tooltip("简体中文字体大小，仅当isNormalText为真时有效")]
	public int zhSize;
	[Tooltip("英文字体大小，仅当isNormalText为真时有效")]
	public int enSize;

	[Tooltip("简体中文字体缩放值，仅当isNormalText为假时有效")]
	public Vector2 zhScale;
	[Tooltip("英文字体缩放值，仅当isNormalText为假时有效")]
	public Vector2 enScale;

	[Tooltip("是否重新调整宽高")]
	public bool bReSize;

	private Text _text;

	// show() may run before Start, when a screen shows this text the frame it is activated.
	void Awake ()
	{
		_text=GetComponent<Text>();
	}

	// Use this for initialization
	void Start () 
	{
		if(_text==null)
		{
			Debug.LogError("只能作用在Text控件上");
			return;
		}

		show ();
	}

	public void show()
	{
		int score = 0;
		if (splitStr == "@score")
		{
			score =GameManager.Instance.Score;
		}
		else if (splitStr == "@best")
		{
			score =GameManager.Instance.BestScore;
		}

		string countryCode="zh";
		countryCode = TalnonexSocial.USocial.getLocaleLanguageCode();

		if (countryCode.StartsWith("zh"))
		{
			string _zh=zh;
			// If splitStr is null, the check fails and Regex.Split throws.
			if(splitStr!=string.Empty)
			{
				System.Text.StringBuilder _sb=new System.Text.StringBuilder();
				
				// The template is split on splitStr as a regex, and the score goes between the
				// pieces, so "Best @best" with a score of 120 gives "Best 120".
				string[] _arr = Regex.Split(zh, splitStr, RegexOptions.IgnoreCase);
				for(int i=0;i<_arr.Length;i++)
				{
					_sb.Append(i < _arr.Length - 1 ? _arr[i]+score : _arr[i]);
				}
				_zh=_sb.ToString();
			}
			_text.text = _zh;
			
			if (isNormalText)
			{
				_text.fontSize = zhSize;
			}
			else
			{
				_text.transform.localScale = zhScale;
			}
			    
		}
		else
		{
			string _en=en;
			if(splitStr!=string.Empty)
			{
				System.Text.StringBuilder _sb=new System.Text.StringBuilder();
				
				string[] _arr = Regex.Split(en, splitStr, RegexOptions.IgnoreCase);
				for(int i=0;i<_arr.Length;i++)
				{
					_sb.Append(i < _arr.Length - 1 ? _arr[i]+score : _arr[i]);
				}
				_en=_sb.ToString();
			}
			_text.text = _en;
			
			if (isNormalText)
			{
				_text.fontSize = enSize;
			}
			else
			{
				_text.transform.localScale = enScale;
			}
			
		}

		// Resizing comes last so it measures the final text and font size.
		if(bReSize)
		{
			UI_ReSizeText.ReSizeText(_text);
		}
	}
}
