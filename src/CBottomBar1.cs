/*
 * Draws a one-button IMGUI selection grid near the bottom-left corner and forwards a click to the
 * GUI handler by method name. OnGUI draws the grid on each GUI pass while _showUI is true. A
 * change raises OnSelectionChanged through SendMessage, which looks up the method name for that
 * index and sends it to guicontroller.guihandler.
 */
using UnityEngine;

public class CBottomBar1 : MonoBehaviour {

	public static CBottomBar1 Instance; 
	public GUISkin skin; 
	public GUIController guicontroller; 
	
	private Rect rect_area;
	// Left Bottom Bar: Tool Suggetus - Uselles
	//               
	//                 [  ] 

	int selectedBtn = 0;
	string[] buttons = {"Sgst"};
	/// <summary>
	/// Parallel to buttons: the entry at the same index is the method name sent to the GUI handler,
	/// so both arrays must stay the same length.
	/// </summary>
	string[] targets = { "OnClick_SuggestUs"}; 

	int lastSelectedBtn = -1; 
	
	private CBottomBar1()
	{
		Instance = this; 
	}
	
	bool _showUI = true;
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
		rect_area = new Rect(0, Screen.height-90, 50, 100);
	}
	
	private void SetSkin()
	{
		if (skin != null) {
			GUI.skin=skin; 
		}
	}
	
	Vector2 scrollPos;	// Scrolling
	
	void OnGUI()
	{
		if (_showUI) {
			SetSkin(); 
			GUILayout.BeginArea(rect_area);
			scrollPos = GUILayout.BeginScrollView(scrollPos);
			GUILayout.BeginVertical(); 
			
			selectedBtn = 	GUILayout.SelectionGrid(selectedBtn, buttons, 1);
			if (GUI.changed) {
				SendMessage ("OnSelectionChanged", selectedBtn);
			}
			
			GUILayout.EndVertical();
			GUILayout.EndScrollView(); 
			GUILayout.EndArea();
			
		}
	}


	void OnSelectionChanged(int sel)
	{
		lastSelectedBtn = sel; 
		print (buttons [sel] + " Clicked !");

		
		guicontroller.guihandler.SendMessage (targets [sel], SendMessageOptions.RequireReceiver);


	}
}
