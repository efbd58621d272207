/*
 * Takes the video ad result string, calls SaveGame(false) when it is "1", and restarts the
 * background music for every result.
 */
using UnityEngine;

public class AdsResult : MonoBehaviour {

	public void onVideoAdsResult(string ret)
	{
		Debug.Log(ret);
		if (ret == "1") {
			GameManager.Instance.SaveGame(false);
		}else if (ret == "2")
		{

		}
		AudioManager.Instance.playBgm();
	}
}
