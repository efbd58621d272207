/*
 * Moves the object between beginPos and endPos with DOTween, in local or world coordinates
 * depending on isLocal. Each play first places the object at its starting point and sets the
 * inherited _endValue, which doTween casts back to Vector3 before choosing DOLocalMove or DOMove.
 * Unlike the rotation and scale tweens, it works through the component's own transform property
 * rather than _transform.
 */
using UnityEngine;
using DG.Tweening;

namespace MyDoTween {
    public class TweenTransPosition :TweenBase {
        [Tooltip("起始位置")]
        public Vector3 beginPos;
        [Tooltip("结束位置")]
        public Vector3 endPos;
        [Tooltip("是否是局部坐标")]
        public bool isLocal = true;
    
    	void OnEnable(){
    		
    	}
    
    	/// <summary>
    	/// Placing the object at beginPos here makes it show the start state before any play is
    	/// requested.
    	/// </summary>
    	override public void Start()
        {
    		if (isLocal) {
    			transform.localPosition = beginPos;
    		} else {
    			transform.position = beginPos;
    		}
    
    		base.Start();
    	}
    
    	override public void playForward() {
    		if (isLocal) {
    			transform.localPosition = beginPos;
    		} else {
    			transform.position = beginPos;
    		}
    		_endValue = endPos;
    		base.playForward();
    	}
    
    	override public void playReverse(){
    		if (isLocal) {
    			transform.localPosition = endPos;
    		} else {
    			transform.position = endPos;
    		}
    		_endValue = beginPos;
    		base.playReverse ();
    	}
    
    	override public void doComplete(){
    		base.doComplete();
    
    		// Completes or kills every DOTween tween that targets this transform, including tweens
    		// that other components started on it.
    		transform.DOComplete ();
    	}
    
    	override public void doKill(){
    		base.doKill();
    
    		transform.DOKill ();
    	}
    
    	override protected void doTween(bool bForward){
    		base.doTween(bForward);
    		if(isLocal)
    		{
    			transform.DOLocalMove ((Vector3)_endValue, duration).SetEase (ease)
    					.SetUpdate(setUpdate)
    					.SetLoops(loops,loopType)
    					.SetDelay(delay)
    					.OnComplete (() => {
    						onComplete(bForward);
    					});
    		}
    		else
    		{
    			transform.DOMove ((Vector3)_endValue, duration).SetEase (ease)
    					.SetUpdate(setUpdate)
    					.SetLoops(loops,loopType)
    					.SetDelay(delay)
    					.OnComplete (() => {
    						onComplete(bForward);
    					});
    		}
    
    	}
    }
}
