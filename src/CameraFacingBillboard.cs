using UnityEngine;

/// <summary>
/// Keeps the object turned to m_Camera, as the camera is.
/// </summary>
public class CameraFacingBillboard : MonoBehaviour
{
	public Camera m_Camera;

	void Update()
	{
		transform.rotation = m_Camera.transform.rotation;
	}
}
