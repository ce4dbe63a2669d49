using UnityEngine;

/// <summary>
/// Brings the camera nearer to the object or takes it further away, with the zoom buttons.
/// </summary>
public class MouseZoom : MonoBehaviour
{
	public Camera cam;
	public float step = 0.2f;
	public float minDistance = 2f;
	public float maxDistance = 50f;

	void OnGUI()
	{
		if (cam == null) {
			return;
		}
		if (GUI.Button(new Rect(Screen.width - 90, Screen.height - 110, 80, 50), "+")) {
			Zoom(1 - step);
		}
		if (GUI.Button(new Rect(Screen.width - 90, Screen.height - 55, 80, 50), "-")) {
			Zoom(1 + step);
		}
	}

	void Zoom(float factor)
	{
		Vector3 offset = cam.transform.position - transform.position;
		float distance = Mathf.Clamp(offset.magnitude * factor, minDistance, maxDistance);
		cam.transform.position = transform.position + offset.normalized * distance;
	}
}
