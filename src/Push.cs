/*
 * Each OnTrigger message starts a half-second sine dip, down to 0.025 units and back.
 */
using UnityEngine;


public class Push:MonoBehaviour
{
	float push;

	void OnTrigger(bool state)
	{
		push = -1f;
	}

	void Update()
	{
		push += Time.deltaTime*2f;
		push = Mathf.Min(push, 0f);

		transform.localPosition = Vector3.up*Mathf.Sin(push*Mathf.PI)*0.025f;
	}
}
