/*
 * Each frame picks an action mode from the held keys; T outranks O, and O outranks Space. It also
 * tracks the left mouse button and casts a ray 1 unit forward from this object to record what it
 * touches.
 */
using UnityEngine;

public class CActionController : MonoBehaviour {
	public static CActionController Instance;
	
	public CMainController.ActionMode activeAction = CMainController.ActionMode.ROTATE;

	
	public GameObject collidingObject;
	public bool colliding = false;
	
	public bool mouseleftbuttondown = false;

	private CActionController() { Instance = this; }
	
	void Start () {
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.T)){
			activeAction = CMainController.ActionMode.TRANSPARENT;
		}else if(Input.GetKey(KeyCode.O)){
			activeAction = CMainController.ActionMode.OPAQUE;
		}else if(Input.GetKey(KeyCode.Space)){
			activeAction = CMainController.ActionMode.ROTATE;
		}
		
		if(Input.GetMouseButtonDown(0)){
			mouseleftbuttondown = true;
		}else if(Input.GetMouseButtonUp(0)){
			mouseleftbuttondown = false;
		}
		
		ShootRay();
	}
	
	private void ShootRay(){
		// turn the ray in local space of the camera's gameobject world transform to world space
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// debug draw the ray for the editor only
		Debug.DrawRay(transform.position, forward, Color.blue, 0.75f);
		
		RaycastHit hit;
		if(Physics.Raycast(transform.position, forward, out hit, 1f)) {
			// On a miss collidingObject keeps the last hit, so colliding is the flag to check.
			collidingObject = hit.collider.gameObject;
			colliding = true;
		}
		else{
			colliding = false;
		}
	}
}
