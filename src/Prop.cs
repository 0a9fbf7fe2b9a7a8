/*
 * Replays its sound on each collision at a random pitch between one and three times the original.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class Prop:MonoBehaviour
{
	float pitch;

	void Awake()
	{
		pitch = audio.pitch;
	}

	void OnCollisionEnter(Collision other)
	{
		audio.pitch = pitch+Random.value*pitch*2f;
		audio.Play();
	}
}
