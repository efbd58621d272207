/*
 * Divides the X scale by design aspect (720/1280) over screen aspect, so wider screens stretch
 * wider; a 1080x1920 screen leaves the scale unchanged.
 */
using UnityEngine;

public class SpriteXScale : MonoBehaviour {

	private int devWidth = 720;

	private int devHeight = 1280;

	// Use this for initialization
	void Start () {

		float x = transform.localScale.x;

		float vsize = (float)devWidth / (float)devHeight;
		float size = (float)Screen.width / (float)Screen.height;
		float scale = vsize / size;

		transform.localScale = new Vector3 (x / scale, transform.localScale.y, transform.localScale.z);

	}

}
