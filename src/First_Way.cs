using UnityEngine;

/// <summary>
/// The first road piece; the start of a run plays the tweens under it.
/// </summary>
public class First_Way : MonoBehaviour
{
    private static First_Way _instance;
    public static First_Way Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void playTween()
    {
        MyDoTween.TweenBase[] tweens = GetComponentsInChildren<MyDoTween.TweenBase>();
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].playForward();
        }
    }
}
