// Stand-in for FingerGestures' Toolbox TBDragOrbit, as this project customised it: a drag orbits the camera about its target; Freeze and ResetCamera.
using UnityEngine;

public class TBDragOrbit : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float yawSensitivity = 0.3f, pitchSensitivity = 0.3f;
	public float minPitch = -80, maxPitch = 80;

	float yaw, pitch, initialYaw, initialPitch, initialDistance;
	bool frozen;
	Vector2 last;

	void Start()
	{
		Vector3 angles = transform.rotation.eulerAngles;
		initialYaw = yaw = angles.y;
		initialPitch = pitch = angles.x > 180 ? angles.x - 360 : angles.x;
		initialDistance = distance;
	}

	/// <summary>Reads the touch each frame: a move turns the camera by the pixels dragged.</summary>
	void LateUpdate()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved && !frozen)
			{
				yaw += (touch.position.x - last.x) * yawSensitivity;
				pitch = Mathf.Clamp(pitch - (touch.position.y - last.y) * pitchSensitivity, minPitch, maxPitch);
			}
			last = touch.position;
		}
		Apply();
	}

	void Apply()
	{
		Vector3 center = target ? target.position : Vector3.zero;
		transform.rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0));
		transform.position = center - transform.rotation * Vector3.forward * distance;
	}

	public void Freeze(bool flag) { frozen = flag; }

	public void ResetCamera()
	{
		yaw = initialYaw;
		pitch = initialPitch;
		distance = initialDistance;
		Apply();
	}
}
