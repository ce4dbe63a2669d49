/*
 * Holds a GUISkin, a GUIController reference and a visibility flag that starts false; it draws
 * nothing and handles no input.
 */
using UnityEngine;

public class CBottomBar : MonoBehaviour {

	public static CBottomBar Instance; 
	public GUISkin skin; 
	public GUIController guicontroller;  


	private CBottomBar()
	{
		Instance = this; 
	}

	bool _showUI = false;
	public bool showUI {
		set {
			_showUI = value;
		}
		get {
			return _showUI;
		}
	}


	// Use this for initialization
	void Start () {

	}

	private void SetSkin()
	{
		if (skin != null) {
			GUI.skin=skin; 
		}
	}
	
}
