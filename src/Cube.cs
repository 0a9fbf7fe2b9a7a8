/*
 * Spins the object about its local y axis at 22.5 degrees per second.
 */
using UnityEngine;


public class Cube:MonoBehaviour
{
	void Update()
	{
		Vector3 euler = transform.localEulerAngles;
		euler.y += Time.deltaTime*22.5f;

		transform.localEulerAngles = euler;
	}
}
