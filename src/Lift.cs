/*
 * Advances through Curve over 30 seconds, feeding the material's _Index up to 15 and lowering
 * audio pitch and volume as the curve nears 1. When it reaches 1, it flips the targets, plays the
 * door clip and disables itself.
 */
using UnityEngine;


using Core.Triggers;

public class Lift:TriggerBase
{
	const float duration = 30f;
	const int   digits   = 15;

	public Material Target;

	public AnimationCurve Curve;

	float time;

	AudioClip liftDoor;

	public override void Awake()
	{
		base.Awake();

		liftDoor = Resources.Load<AudioClip>("Audio/LiftDoor");
	}

	public override void Update()
	{
		float eval = Curve.Evaluate(time);

		if (eval<1f)
		{
			time += Time.deltaTime/duration;

			// At eval 0.5 the pitch is 0.5^0.1 ≈ 0.933 and the volume about 1.87.
			audio.pitch  = Mathf.Pow(1f-eval, 0.1f);
			audio.volume = audio.pitch*2f;

			Target.SetFloat("_Index", eval*digits);
		}
		else
		{
			foreach (TriggerTarget target in Targets)
				target.State = !target.State;

			audio.pitch = 1f;
			audio.volume = 1f;

			audio.clip = liftDoor;
			audio.Play();

			enabled = false;
		}
	}
}
