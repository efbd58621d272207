/*
 * Rotates the transform between beginEuler and endEuler with DOTween, in local space when isLocal
 * is true and in world space otherwise. Start and the two play methods first snap the rotation to
 * the pose the run begins from. The play methods then store the opposite pose in the inherited
 * _endValue before handing over to TweenBase. doTween later casts _endValue to Vector3, so it has
 * to be set before a tween is built.
 */
using UnityEngine;
using DG.Tweening;

namespace MyDoTween {
    public class TweenRotation :TweenBase
    {
    	[Tooltip("起始欧拉角值")]
    	public Vector3 beginEuler;
    	[Tooltip("结束欧拉角值")]
    	public Vector3 endEuler;
        [Tooltip("是否是局部旋转")]
        public bool isLocal = true;
    
    	// Use this for initialization
    	override public void Start ()
        {
            if (isLocal)
            {
                _transform.localRotation = Quaternion.Euler (beginEuler);
            }
            else
            {
                _transform.rotation = Quaternion.Euler(beginEuler);
            }

            base.Start();
        }
    
    	/// <summary>
    	/// Resetting to beginEuler first means a forward play always starts from the same pose,
    	/// even if an earlier run stopped midway.
    	/// </summary>
    	override public void playForward(){
    		if (isLocal) {
    			_transform.localRotation = Quaternion.Euler (beginEuler);
    		} else {
    			_transform.rotation = Quaternion.Euler (beginEuler);
    		}
    		_endValue = endEuler;
    		base.playForward ();
    	}
    
    	override public void playReverse(){
    		
    		if (isLocal) {
    			_transform.localRotation = Quaternion.Euler (endEuler);
    		} else {
    			_transform.rotation = Quaternion.Euler (endEuler);
    		}
    		_endValue = beginEuler;
    		base.playReverse ();
    	}
    
    	override public void doComplete(){
    		base.doComplete();
    
    		_transform.DOComplete ();
    	}
    
    	override public void doKill(){
    		base.doKill();
    
    		_transform.DOKill ();
    	}
    
    	/// <summary>
    	/// The lambda captures bForward so onComplete learns which direction finished; with
    	/// looping, DOTween raises OnComplete only after all loops end.
    	/// </summary>
    	override protected void doTween(bool bForward){
    		base.doTween(bForward);
            if (isLocal)
            {
                _transform.DOLocalRotate((Vector3)_endValue, duration).SetEase(ease)
                    .SetUpdate(setUpdate)
                    .SetLoops(loops, loopType)
                    .SetDelay(delay)
                    .OnComplete(() =>
                    {
                        onComplete(bForward);
                    });
            }
            else
            {
                _transform.DORotate((Vector3)_endValue, duration).SetEase(ease)
                    .SetUpdate(setUpdate)
                    .SetLoops(loops, loopType)
                    .SetDelay(delay)
                    .OnComplete(() =>
                    {
                        onComplete(bForward);
                    });
            }
        }
    }
}
