/*
 * Tweens the transform's local scale between beginScale and endScale with DOTween. Each play
 * resets the scale to its start value and stores the target in the inherited _endValue, which
 * doTween reads back as a Vector3.
 */
using UnityEngine;
using DG.Tweening;

namespace MyDoTween {
    public class TweenScale :TweenBase {
    	[Tooltip("起始缩放值")]
    	public Vector3 beginScale = Vector3.one;
    	[Tooltip("结束缩放值")]
    	public Vector3 endScale = Vector3.one;
    
    	// Use this for initialization
    	override public void Start () {
    		_transform.localScale = beginScale;
    
    		base.Start();
    	}
    
    	override public void playForward(){
    		_transform.localScale = beginScale;
    		_endValue = endScale;
    		base.playForward();
    	}
    
    	/// <summary>
    	/// Reverse starts from endScale and heads to beginScale; both default to Vector3.one, so a
    	/// component left unset animates nothing visible.
    	/// </summary>
    	override public void playReverse(){
    		_transform.localScale = endScale;
    		_endValue = beginScale;
    		base.playReverse();
    	}
    
    	override public void doComplete(){
    		base.doComplete ();
    
    		_transform.DOComplete ();
    	}
    
    	override public void doKill(){
    		base.doKill();
    
    		_transform.DOKill ();
    	}
    
    	override protected void doTween(bool bForward){
    		base.doTween (bForward);
    
    		_transform.DOScale ((Vector3)_endValue, duration).SetEase (ease)
    		.SetUpdate(setUpdate)
    		.SetLoops(loops,loopType)
    		.SetDelay(delay)
    		.OnComplete (() => {
    			onComplete(bForward);
    		});
    	}
    }
}
