/*
 * Plays the "birth" clip on every child Animation when acceleration begins, activating this object
 * first if needed, and plays the "die" clip when acceleration ends.
 */
using UnityEngine;
using DG.Tweening;

public class PenqiEffectController : MonoBehaviour
{
    Animation[] _animations;
    void Awake()
    {
        // Without includeInactive, children that are inactive at Awake are not cached.
        _animations = GetComponentsInChildren<Animation>();
        
    }

    public void accelerationBegin()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        for (int i = 0; i < _animations.Length; i++)
        {
            _animations[i].Play("birth");
        }
    }

    public void accelerationEnd()
    {
        for (int i = 0; i < _animations.Length; i++)
        {
            _animations[i].Play("die");
        }
    }
}
