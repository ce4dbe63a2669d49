using UnityEngine;

public class ObjectScale : MonoBehaviour {
    private float sliderValue = 1.0f;
    public float maxScale = 10;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    // Create some GUI controls
    void OnGUI() {
        // OnGUI can run several times per frame; the slider clamps to 0.2..maxScale, so scale
        // never reaches zero, and maxScale below 0.2 inverts the range.
        sliderValue = GUI.HorizontalSlider(new Rect(10, Screen.height - 50, 100, 35), sliderValue, 0.2f, maxScale);
        // Uniform scale keeps proportions; this overwrites any scale set elsewhere.
        transform.localScale = new Vector3(sliderValue, sliderValue, sliderValue);
        // GUI.color persists for later GUI calls this pass.
        GUI.color = Color.green;
        GUI.Label (new Rect (90, Screen.height - 50, 110, 35), sliderValue.ToString ());
    } 
}
