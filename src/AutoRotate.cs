using UnityEngine;

/// <summary>
/// Turns the object around its z axis, Speed degrees a second.
/// </summary>
public class AutoRotate : MonoBehaviour
{
	public float Speed;

	void Update()
	{
		transform.Rotate(new Vector3(0f, 0f, Speed * Time.deltaTime));
	}
}
