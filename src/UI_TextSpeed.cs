/*
 * Every delTime seconds, writes the current player's speed into the Text as three zero-padded
 * digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TextSpeed : MonoBehaviour {
	private Text Text_Speed;
	public float delTime = 0.5f;//变化时间间隔
	private float _curTime = 0;//当前时间

	// Use this for initialization
	void Start () {
		Text_Speed = GetComponent<Text>();
	}

	void Update()
	{
		_curTime += Time.deltaTime;
		if (_curTime >= delTime) {
			// Keeping the remainder holds the interval steady.
			_curTime -= delTime;
			Text_Speed.text = SelectCarManager.Instance.CurPlayerInfo.CurSpeed.ToString("000");
		}
	}
}
