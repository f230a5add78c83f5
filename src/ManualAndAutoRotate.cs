using UnityEngine;

/// <summary>
/// Turns the object AutoSpeed degrees a second, plus ManualSpeed degrees a second along the
/// movement keys.
/// </summary>
public class ManualAndAutoRotate : MonoBehaviour
{
	public Vector3 AutoSpeed;
	public float ManualSpeed;

	void Update()
	{
		Vector3 manual = new Vector3(Input.GetAxis("Vertical"), -Input.GetAxis("Horizontal"), 0f) * ManualSpeed;
		transform.Rotate((AutoSpeed + manual) * Time.deltaTime);
	}
}
