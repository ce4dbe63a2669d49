using UnityEngine;

public class LoopAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Forces looping on the attached Animation whatever the clip's own setting.
        animation.wrapMode = WrapMode.Loop;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
