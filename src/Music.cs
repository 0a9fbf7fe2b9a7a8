/*
 * Starts every clip in Audio through AudioManager.Main when the object wakes.
 */
using UnityEngine;


using Core.Managers;

public class Music:MonoBehaviour
{
	public AudioClip[] Audio;

	void Awake()
	{
		foreach (AudioClip music in Audio)
			AudioManager.Main.Play(music, true);
	}
}
