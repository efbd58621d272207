/*
 * Inspector-driven UI tweens built on DOTween. A base class holds the shared timing, easing, loop
 * and event settings, and subclasses animate a color, a displayed number or an anchored position.
 * Each subclass play call first snaps the target to its start state and stores the end value in
 * _endValue. The base then raises the start event and calls doTween, which builds the tween and
 * routes completion to the forward or reverse event. Start plays forward automatically when
 * playAwake is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MyDoTween
{
    public class TweenBase : MonoBehaviour
    {
        [Tooltip("是否加载时就运行")]
        public bool playAwake = true;

        [Tooltip("动画周期")]
        public float duration = 1f;

        [Tooltip("样条曲线")]
        public Ease ease = Ease.Linear;

        [Tooltip("循环次数")]
        public int loops = 1;

        [Tooltip("循环规则")]
        public LoopType loopType = LoopType.Incremental;

        [Tooltip("动画延迟")]
        public float delay = 0f;

        [Tooltip("正向动画运行开始时调用")]
        public UnityEvent onForwardStart;

        [Tooltip("正向动画运行结束调用")]
        public UnityEvent onForwardComplete;

        [Tooltip("反向动画运行开始时调用")]
        public UnityEvent onReverseStart;

        [Tooltip("反向动画运行结束调用")]
        public UnityEvent onReverseComplete;

        [Tooltip("用timeScale暂停时动画是否可以用")]
        public bool setUpdate;

        protected RectTransform _transform;
        /// <summary>
        /// Boxed end value set by the subclass before each play; doTween casts it back, so each
        /// subclass must store the type it casts to (Color, float or Vector2).
        /// </summary>
        protected object _endValue;

        /// <summary>
        /// Caches the RectTransform on enable; Unity calls OnEnable before Start, so TweenPosition
        /// can use _transform in its Start.
        /// </summary>
        void OnEnable()
        {
            if (_transform == null)
                _transform = GetComponent<RectTransform>();

            if (_transform == null)
            {
                Debug.LogError("该动画类只能用于UI");
            }
        }

        public virtual void Start()
        {
            if (playAwake)
            {
                playForward();
            }
        }

        public virtual void playForward()
        {
            onForwardStart.Invoke();
            // The start event fires after the subclass has set the starting value and before the
            // tween is built.
            doTween(true);
        }

        public virtual void playReverse()
        {
            onReverseStart.Invoke();
            doTween(false);
        }

        public virtual void doComplete()
        {
        }

        public virtual void doKill()
        {
            
        }

        protected virtual void doTween(bool bForward) { }

        /// <summary>
        /// Called from each tween's OnComplete, which DOTween raises only after all loops finish.
        /// </summary>
        protected void onComplete(bool bForward)
        {
            if (bForward)
                onForwardComplete.Invoke();
            else 
                onReverseComplete.Invoke();
        }
    }

    public class TweenColor : TweenBase
    {
        [Tooltip("起始颜色值")]
        public Color beginColor = Color.white;

        [Tooltip("结束颜色值")]
        public Color endColor = Color.white;

        protected Text _text;
        protected Image _image;

        public override void Start()
        {
            _text = GetComponent<Text>();
            // Either component may be missing, so both are looked up and each later step checks
            // for null.
            _image = GetComponent<Image>();
            base.Start();
        }

        public override void playForward()
        {
            if (_text != null)
                _text.color = beginColor;
            if (_image != null)
                _image.color = beginColor;
            _endValue = endColor;
            base.playForward();
        }

        public override void playReverse()
        {
            if (_text != null)
                _text.color = endColor;
            if (_image != null)
                _image.color = endColor;
            _endValue = beginColor;
            base.playReverse();
        }

        public override void doComplete()
        {
            base.doComplete();
            if (_text != null)
                _text.DOComplete();
            if (_image != null)
                _image.DOComplete();
        }

        /// <summary>
        /// Kills the tweens on whichever of Text and Image were found in Start.
        /// </summary>
        public override void doKill()
        {
            base.doKill();
            if (_text != null)
            {
                _text.DOKill();
            }
            if (_image != null)
            {
                _image.DOKill();
            }
        }

        protected override void doTween(bool bForward)
        {
            base.doTween(bForward);
            // When both Text and Image exist, both get the start color but only the Text is
            // animated.
            if (_text != null)
            {
                _text.DOColor((Color)_endValue, duration)
                    .SetEase(ease)
                    .SetLoops(loops, loopType)
                    .SetUpdate(setUpdate)
                    .SetDelay(delay)
                    .OnComplete(() => {
                        onComplete(bForward);
                    });

            }
            else if (_image != null)
            {
                _image.DOColor((Color)_endValue, duration)
                    .SetEase(ease)
                    .SetLoops(loops, loopType)
                    .SetUpdate(setUpdate)
                    .SetDelay(delay)
                    .OnComplete(() => {
                        onComplete(bForward);
                    });
            }
        }
    }

    public class TweenNumChanged : TweenBase
    {
		[Tooltip("起始值")]
        public float beginValue = 0;

        [Tooltip("结束值")]
        public float endValue = 0;

        [Tooltip("格式化")]
        public string format = "0";

        [Tooltip("前缀值")]
        public string prefix;

        [Tooltip("后缀值")]
        public string suffix;

        protected float _curValue;
        protected Text _text;

        public override void Start()
        {
            _text = GetComponent<Text>();
            if (_text == null)
            {
                Debug.LogError("TweenNumChanged只能用于Text类型");
            }

            base.Start();
        }

        public override void playForward()
        {
            // For example, prefix "Score ", beginValue 0, endValue 100 and format "0" show "Score
            // 0" at once and count up to "Score 100".
            _text.text = prefix + beginValue.ToString(format) + suffix;
            _curValue = beginValue;
            _endValue = endValue;
            base.playForward();
        }

        public override void playReverse()
        {
            _text.text = prefix + endValue.ToString(format) + suffix;
            _curValue = endValue;
            _endValue = beginValue;
            base.playReverse();
        }

        public override void doComplete()
        {
            base.doComplete();
        }

        public override void doKill()
        {
            base.doKill();
        }

        protected override void doTween(bool bForward)
        {
            base.doTween(bForward);

            // The getter only seeds the start from _curValue; the setter writes the text and
            // leaves _curValue alone, so each replay starts from the value set in playForward or
            // playReverse.
            DOTween.To(() => _curValue, (float val) => {
					_text.text = prefix + val.ToString(format) + suffix;
			}, (float)_endValue, duration)
                .SetEase(ease)
                .SetLoops(loops, loopType)
                .SetDelay(delay)
                .OnComplete(() => {
                    onComplete(bForward);
                })
                .SetUpdate(setUpdate);
        }
    }

    public class TweenPosition : TweenBase
    {
        [Tooltip("起始位置")]
        public Vector2 beginPos = Vector2.zero;

        [Tooltip("结束位置")]
        public Vector2 endPos = Vector2.zero;

        public override void Start()
        {
            // Snaps to beginPos before any automatic play, so a component with playAwake off still
            // starts at beginPos.
            _transform.anchoredPosition = beginPos;
            base.Start();
        }

        public override void playForward()
        {
            _transform.anchoredPosition = beginPos;
            _endValue = endPos;
            base.playForward();
        }

        public override void playReverse()
        {
            _transform.anchoredPosition = endPos;
            _endValue = beginPos;
            base.playReverse();
        }

        public override void doComplete()
        {
            base.doComplete();
            _transform.DOComplete();
        }

        public override void doKill()
        {
            base.doKill();
            _transform.DOKill();
        }

        protected override void doTween(bool bForward)
        {
            base.doTween(bForward);
            // Animates anchoredPosition rather than world position, matching the values snapped in
            // playForward and playReverse.
            _transform.DOAnchorPos((Vector2)_endValue, duration)
                        .SetEase(ease)
                        .SetUpdate(setUpdate)
                        .SetLoops(loops, loopType)
                        .SetDelay(delay)
                        .OnComplete(() => {
                            onComplete(bForward);
                        });
        }
    }
}
