/*
 * Keeps whether a marker is present. Setting IsActive true shows the marker canvas. NotifyTarget
 * hides the canvas, stores the flag and sends MarkerCheckHandler to this object, which Unity
 * reports as an error if nothing receives it.
 */
using UnityEngine;

public class CMarkerCheck : MonoBehaviour {
	public static CMarkerCheck Instance;

	private bool _isActive = false;
	[HideInInspector]
	public bool haveMarker = false;

	public bool IsActive {
		get { return _isActive; }
		set { _isActive = value; if (_isActive) CanvasManager.Instance.ShowMarkerCanvas(); }
	}



	private GUIStyle styleHaveMarkerBtn;
	private GUIStyle styleNoMarkerBtn;

	private Rect rect_area;
	private float screenwidth;
	private float screenheight;

	private CMarkerCheck() { Instance = this; }

	void Start(){
	}

	public void NotifyTarget(bool flag){
		CanvasManager.Instance.HideMarkerCanvas();
		haveMarker = flag;
		SendMessage("MarkerCheckHandler", haveMarker, SendMessageOptions.RequireReceiver);
	}

}
