/*
 * On each inspector change, aims the object at Origin from Distance away, pitched atan(1/√Angle);
 * Angle 4 gives about 26.57°.
 */
using UnityEngine;


[ExecuteInEditMode]
public class Iso:MonoBehaviour
{
	public Vector3 Origin;

	public float Distance = 3f;

	public int Angle = 4;

	public float Rotation = 45f;

	void OnValidate()
	{
		transform.eulerAngles = new Vector3(
			Mathf.Atan(1f/Mathf.Sqrt(Angle))*Mathf.Rad2Deg,
			Rotation,
			0f
		);

		transform.position = Origin-transform.forward*Distance;
	}
}
