/*
 * Keeps a skin, a GUIController reference filled from GUIController.Instance in Start if unset, a
 * visibility flag starting false and a public selectedBtn index.
 */
using UnityEngine;

public class CTopBar : MonoBehaviour {
	
	public static CTopBar Instance; 
	public GUISkin skin; 
	public GUIController guicontroller;  
	private CTopBar()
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
	
	public int selectedBtn = 0; 
}
