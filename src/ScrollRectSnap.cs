/*
 * Snaps a horizontal scroll list to the child nearest a center marker. Each LateUpdate finds that
 * child, raises onLeave and onCenter when it changes, and eases the panel toward it while not
 * dragging.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollRectSnap : UIBehaviour, IBeginDragHandler, IInitializePotentialDragHandler, IDragHandler, IEndDragHandler, IScrollHandler, ICanvasElement {
	public delegate void ScrollRectSnapEvent (GameObject go);

	public Transform[] childs; // element in scroll
	public float fMoveSpeed = 10;
	public float scaleSpeed = 200;
	private RectTransform gridPannel; // scroll grid pannel
	private RectTransform centerPoint; // center to check
	private float childDistance; // distance between two element

	private int minChildNum; // current center child

	private bool dragging; // whether on dragging
	private int centerChildIndex = 0; // last center child

	private float prePos; // last position
	private float curPos; // current position

	public event ScrollRectSnapEvent onCenter;
	public event ScrollRectSnapEvent onLeave;

	protected override void Start () {
		// Expects the center marker as child 1 and the grid panel as child 0.
		centerPoint = transform.GetChild (1).GetComponent<RectTransform>();
		gridPannel = transform.GetChild (0).GetComponent<RectTransform>();
		Int32 childsNumber = childs.Length;
		if (childsNumber > 1) {
			// Spacing comes from the first two children and is assumed equal for all; with fewer
			// children it is 0, so every target is x 0.
			childDistance = Mathf.Abs (childs [1].GetComponent<RectTransform> ().anchoredPosition.x - childs [0].GetComponent<RectTransform> ().anchoredPosition.x);
		} else {
			childDistance = 0;
		}
	}

	void LateUpdate () {
		curPos = gridPannel.anchoredPosition.x;
		// calculate move speed
		float speed = Mathf.Abs (curPos - prePos) / Time.deltaTime;
		prePos = curPos;

		// find the element closed to center
		float dist = float.PositiveInfinity;
		for (int i = 0; i < childs.Length; ++i) {
			float itemDist = Mathf.Abs (centerPoint.transform.position.x - childs [i].transform.position.x);
			if (itemDist < dist) {
				dist = itemDist;
				minChildNum = i;
			}
		}

		// call event
		if (centerChildIndex != minChildNum) {
			if (onLeave != null) {
				onLeave (childs [centerChildIndex].gameObject);
			}
			if (onCenter != null) {
				onCenter (childs [minChildNum].gameObject);
			}
			centerChildIndex = minChildNum;
		}

		// play lerp animation
		if (!dragging) {
			// Waits until a fling slows below scaleSpeed, except at the first and last child,
			// which snap at once.
			if (speed < scaleSpeed || minChildNum == 0 || minChildNum == childs.Length-1) {
				// Child i sits at panel x -i*childDistance; with spacing 200, index 2 targets
				// -400.
				LerpToChild (minChildNum * -childDistance);
			}
		}
	}

	void LerpToChild (float position) {
		// Each frame closes deltaTime*fMoveSpeed of the remaining gap, about a sixth at 60 fps
		// with speed 10.
		float newX = Mathf.Lerp (gridPannel.anchoredPosition.x, position, Time.deltaTime * fMoveSpeed);
		Vector2 newPosition = new Vector2 (newX, gridPannel.anchoredPosition.y);
		gridPannel.anchoredPosition = newPosition;
	}

	public void OnBeginDrag () {
		dragging = true;
	}

	public void OnEndDrag () {
		dragging = false;
	}

	// use BetterCarView.charIndex init first character
	public void CenterOn (int index) {
		if (index < 0 || index >= childs.Length) {
			return;
		}
		// onLeave always reports child 0, whichever child was centered before.
		if (onLeave != null) {
			onLeave (childs [0].gameObject);
		}
		if (onCenter != null) {
			onCenter (childs [index].gameObject);
		}

		centerChildIndex = index;
		gridPannel.DOAnchorPos (new Vector2 (index * -childDistance, gridPannel.anchoredPosition.y),0.5f);
	}

	public virtual void OnBeginDrag(PointerEventData eventData){
		OnBeginDrag();
	}
	public virtual void OnDrag(PointerEventData eventData){}
	public virtual void OnEndDrag(PointerEventData eventData){
		OnEndDrag();
	}
	public virtual void OnScroll(PointerEventData data){}
	/// <summary>
	/// Dragging starts with the drag itself, so a press that does not drag leaves snapping on.
	/// </summary>
	public virtual void OnInitializePotentialDrag (PointerEventData eventData) {
	}
	public virtual void Rebuild(CanvasUpdate executing){}
	public virtual void LayoutComplete () { }
	public virtual void GraphicUpdateComplete () { }
	/// <summary>
	/// The explicit ICanvasElement members forward to the component's own transform and
	/// IsDestroyed.
	/// </summary>
	Transform ICanvasElement.transform { get { return transform; } }
	bool ICanvasElement.IsDestroyed () { return IsDestroyed (); }
}
