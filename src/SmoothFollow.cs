/*
 * Each LateUpdate, after the frame's Update calls, copies the target's position and rotation onto
 * this object.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	public Transform target;			
	public float speed = 2f;  				
	
	void LateUpdate(){
		
		if (!target) {
			return;
		}
		
		transform.position = new Vector3 (target.position.x,target.position.y,target.position.z);
		transform.rotation = target.rotation;
	}			
}
