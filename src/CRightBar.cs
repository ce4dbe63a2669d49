/*
 * Keeps a skin, a GUIController reference (taken from GUIController.Instance in Start when
 * unassigned) and a visibility flag that starts false; it draws nothing.
 */
using UnityEngine;

public class CRightBar : MonoBehaviour {

	public static CRightBar Instance; 
	public GUISkin skin; 
	public GUIController guicontroller;  


	private CRightBar()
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
		
		if (guicontroller == null) {
			guicontroller = GUIController.Instance; 
		}
		
	}
	
	private void SetSkin()
	{
		if (skin != null) {
			GUI.skin=skin; 
		}
	}
}
