using UnityEngine;

/// <summary>
/// Turns the object by a drag: sideways about the vertical axis, up and down about the horizontal one.
/// </summary>
public class MouseRotate : MonoBehaviour
{
	public float degreesPerPixel = 0.5f;

	private Vector2 lastPosition;

	void Update()
	{
		if (Input.touchCount == 0) {
			return;
		}
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Moved) {
			float dx = touch.position.x - lastPosition.x;
			float dy = touch.position.y - lastPosition.y;
			transform.rotation = Quaternion.Euler(new Vector3(dy * degreesPerPixel, -dx * degreesPerPixel, 0)) * transform.rotation;
		}
		lastPosition = touch.position;
	}
}
