/*
 * Scene transition overlay: show plays the two flash images in, onShowEnd loads game1, game2 or
 * game3 at random asynchronously, and once loading finishes hide plays their color tweens in
 * reverse.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using MyDoTween;

public class UI_Loading : MonoBehaviour 
{
	private static UI_Loading _instance=null;
	
	public static UI_Loading Instance
	{
		get{ return _instance;}
	}

    public TweenPosition Image_flash_left_tp;
    public TweenPosition Image_flash_right_tp;
    public TweenColor Image_flash_left_tc;
    public TweenColor Image_flash_right_tc;

    private void Awake()
	{
		_instance = this;
	}
	// Use this for initialization
	void Start () {
	
	}

    public void show()
    {
        Image_flash_left_tp.playForward();
        Image_flash_right_tp.playForward();
    }

    public void hide()
    {
        Image_flash_left_tc.playReverse();
        Image_flash_right_tc.playReverse();
    }

    public void onShowEnd()
    {
        StartCoroutine(loadGame());
    }

    IEnumerator loadGame()
    {
        // Integer Random.Range excludes the upper bound, so the index is 1, 2 or 3.
        int _index = UnityEngine.Random.Range(1, 4);
        AsyncOperation _ao = SceneManager.LoadSceneAsync("game" + _index);

        while (!_ao.isDone)
        {
            yield return null;
        }

        hide();
        yield return null;

    }
}
