using UnityEngine;

public class ViewStatus : MonoBehaviour {

	Renderer mr;
	public bool isVisible = false; 
	
	// Use this for initialization
	void Start ()
	{
		// Needs a Renderer on this object or on a child; the object's own one is preferred.
		if (GetComponent<Renderer> ()) {
			mr = GetComponent<Renderer> ();
		} else {
			mr = GetComponentInChildren<Renderer> ();	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Rechecked every frame against Camera.main.
		if (mr.IsVisibleFrom (Camera.main)) {
			isVisible = true; 
		} else {
			isVisible = false; 
		}

	}
}
