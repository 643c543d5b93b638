using UnityEngine;

/// <summary>
/// Keeps the object turned to the camera (name plates, bars and signs over the map). Game and
/// TutorialScript hand it the camera that is in use.
/// </summary>
public class Billboard : MonoBehaviour
{
	public Camera cam;
	public Transform camTransform;

	void LateUpdate()
	{
		if (camTransform != null)
		{
			transform.LookAt(transform.position + camTransform.rotation * Vector3.forward, camTransform.rotation * Vector3.up);
		}
	}
}
