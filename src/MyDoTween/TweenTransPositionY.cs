/*
 * Animates only the Y coordinate of the object's position, in local or world space depending on
 * isLocal, between the floats beginPos and endPos. Here _endValue holds a boxed float rather than
 * a Vector3. doTween unboxes it with a float cast before calling DOLocalMoveY or DOMoveY.
 */
using UnityEngine;
using DG.Tweening;

namespace MyDoTween {
    public class TweenTransPositionY :TweenBase {
        [Tooltip("起始位置")]
        public float beginPos;
        [Tooltip("结束位置")]
        public float endPos;
        [Tooltip("是否是局部坐标")]
        public bool isLocal = true;
    
        void OnEnable(){
            
        }
    
        override public void Start()
        {
            if (isLocal) {
                // X and Z are read back from the current position so that only Y is reset; for
                // example, local position (3, 0, 5) with beginPos 2 becomes (3, 2, 5).
                transform.localPosition = new Vector3(transform.localPosition.x, beginPos, transform.localPosition.z);
            } else {
                transform.position = new Vector3(transform.position.x, beginPos, transform.position.z);
            }
    
            base.Start();
        }
    
        override public void playForward() {
            if (isLocal) {
                transform.localPosition = new Vector3(transform.localPosition.x, beginPos, transform.localPosition.z);
            } else {
                transform.position = new Vector3(transform.position.x, beginPos, transform.position.z);
            }
            // endPos is a float, so doTween must unbox _endValue as a float, since unboxing a
            // boxed float as any other type throws.
            _endValue = endPos;
            base.playForward();
        }
    
        override public void playReverse(){
            if (isLocal) {
                transform.localPosition = new Vector3(transform.localPosition.x, endPos, transform.localPosition.z);
            } else {
                transform.position = new Vector3(transform.position.x, endPos, transform.position.z);
            }
            _endValue = beginPos;
            base.playReverse ();
        }
    
        override public void doComplete(){
            base.doComplete();
    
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
                // Continuing the example, a forward play with endPos 8 tweens (3, 2, 5) to (3, 8,
                // 5), and only Y is animated.
                transform.DOLocalMoveY ((float)_endValue, duration).SetEase (ease)
                        .SetUpdate(setUpdate)
                        .SetLoops(loops,loopType)
                        .SetDelay(delay)
                        .OnComplete (() => {
                            onComplete(bForward);
                        });
            }
            else
            {
                transform.DOMoveY ((float)_endValue, duration).SetEase (ease)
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
