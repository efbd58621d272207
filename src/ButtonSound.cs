/*
 * Plays the clip through the main camera's AudioSource on each click of the Button on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[AddComponentMenu("Component/UI/Button Sound")]
public class ButtonSound : MonoBehaviour 
{
	public AudioClip clip = null;
	
	private AudioSource source = null;
	private Button button = null;

	// Use this for initialization
	void Start ()
	{
		
		
		// This is looked up once in Start; if the main camera has no AudioSource, clicks stay
		// silent.
		source = Camera.main.GetComponent<AudioSource>();
		
		button = GetComponent<Button>();
		
		button.onClick.AddListener(delegate
		                           {
			if(source != null)
			{
				source.PlayOneShot(clip);
			}
		});
	}
}
