/*
 * At Start, applies order as a sorting order: through an overriding Canvas, added if absent, or on
 * every child Renderer.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {

	public int order = 0;

	public bool isUI = true;

	// Use this for initialization
	void Start () {
		if ( isUI )
		{
			Canvas	canvas = GetComponent< Canvas >();
			if( canvas == null ) {
				canvas = gameObject.AddComponent< Canvas >();
			}
			// Without overrideSorting, a nested Canvas ignores its own sortingOrder.
			canvas.overrideSorting = true;
			canvas.sortingOrder = order;
		}
		else{
			Renderer[] target = GetComponentsInChildren< Renderer >();

			foreach( Renderer t in target ) {
				t.sortingOrder = order;
			}
		}
	
	}
	

}
