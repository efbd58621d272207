/*
 * Plays the assigned clip as a 2D sound through AudioManager.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public AudioClip audioClip;

	public void playSound() {
		AudioManager.Instance.play2DSound (audioClip);
	}
}
