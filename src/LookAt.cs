using UnityEngine;

public class LookAt : MonoBehaviour
{
	GameObject cam;
	
	void Start()
	{
		cam = Camera.main.gameObject;
		transform.rotation = Quaternion.identity;
	}

	void Update()
	{
		// Camera-facing stops while changeCamera is set, except in the Gallarel3DScene level.
		if (Application.loadedLevelName != "Gallarel3DScene" && VUForiaCameraOptions.Instance.changeCamera)
			return;
		
		Vector3 direction = cam.transform.position - transform.position;
		direction.x = direction.z = 0.0f;
		transform.LookAt(cam.transform.position - direction);
		transform.rotation = cam.transform.rotation;
	}
}
