/*
 * On every enable, gives the renderer a randomly chosen material from the assigned array.
 */
using UnityEngine;
using RandomUtil = UnityEngine.Random;

public class MaterialsChange : MonoBehaviour {
	public Material[] materials;
	Renderer render;

	void OnEnable() {
		if (render == null) {
			render = GetComponent<Renderer> ();
		}
		int random = RandomUtil.Range (0, materials.Length);
		render.material = materials [random];
	}
}
