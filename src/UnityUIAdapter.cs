/*
 * Connects Unity UI toggles and buttons to the rest of the app by sending method names through
 * SendMessage to the GUIController, its guihandler or its mainController. Start finds the
 * GUIController on the object named "Main Camera" if none was assigned, then copies the current
 * tween setting and camera rendering path into the settings toggles. Most toggle callbacks act
 * only when their flag is true, so the event a toggle raises when switching off sends nothing; the
 * paired OnUndo methods send the reverse command. Every message uses RequireReceiver, so a renamed
 * target method makes Unity log an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnityUIAdapter : MonoBehaviour {

	/// <summary>
	/// Instance field set to this in the constructor; reading it requires an existing reference to
	/// the adapter.
	/// </summary>
	public UnityUIAdapter Instance; 
	public GUIController guicontroller;  


	// Setting radio-toggles


	public Toggle tglFastest; 
	public Toggle tglFast; 
	public Toggle tglGood; 
	public Toggle tglSimple; 
	public Toggle tglBeautiful; 
	public Toggle tglFantastic; 

	public Toggle tglAdvanced; 
	public Toggle tglBasic; 

	public Toggle tglTweensOn; 
	public Toggle tglTweensOff; 

	public Toggle tglPen; 
	public Toggle tglEraser; 


	/// <summary>
	/// Runs when the component object is constructed, so Instance refers to this object before
	/// Start.
	/// </summary>
	private UnityUIAdapter()
	{
		Instance = this; 
	}


	void Start ()
	{
		if(guicontroller==null)
		{
			// Lookup is by exact object name; if no object is found, the error path below ends
			// Start and the toggles keep their scene values.
			GameObject maincamera = GameObject.Find("Main Camera"); 

			if(maincamera)
				guicontroller = maincamera.GetComponent<GUIController>(); 
			else{
				Debug.LogError("Failed to find GUIController object in UnityUIAdapter!"); 
				// Start stops here: VisualizeCurrentValues reads guicontroller.
				MobileNativeMessage messageDialog = new MobileNativeMessage("Error", "UIAdapter encountered an error (Code: 440001)\nUser interface may not be functional");
				return;

			}
		}
		VisualizeCurrentValues (); 
	}

	// Lower left: TAKE_APART (Peel)
	public void OnToggle_TakeApart(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.guihandler.SendMessage ("OnClick_BB_Peel", SendMessageOptions.RequireReceiver); }
	/// <summary>
	/// Takes no flag, so the left panel is hidden and the reverse message is sent on every call.
	/// </summary>
	public void OnUndo_TakeApart() { LeftPanelNavigator.Instance.OnHide (); guicontroller.guihandler.SendMessage ("OnClick_BB_Peel_undo", SendMessageOptions.RequireReceiver); }

	// Lower left: TITLE (Toggle_Title)
	public void OnToggle_Title(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.SendMessage ("OnClicked_BB_Titles", SendMessageOptions.RequireReceiver); }
	/// <summary>
	/// Unlike OnToggle_Title above, which messages guicontroller itself, the clear command goes to
	/// guihandler.
	/// </summary>
	public void OnUndo_Title() { LeftPanelNavigator.Instance.OnHide (); guicontroller.guihandler.SendMessage ("OnClick_BB_ClearTitles", SendMessageOptions.RequireReceiver); }

	// Lower left: GLASSY (TCAN)
	public void OnToggle_Glassy(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.guihandler.SendMessage ("OnClick_BB_Glassy", SendMessageOptions.RequireReceiver); }
	public void OnUndo_Glassy() { LeftPanelNavigator.Instance.OnHide (); guicontroller.guihandler.SendMessage ("OnClick_BB_Glassy_undo", SendMessageOptions.RequireReceiver); }

	// Lower left: BREAK_UP (Brk Up)
	public void OnToggle_BreakUp(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.guihandler.SendMessage ("OnClick_BB_Explode", SendMessageOptions.RequireReceiver); }
	public void OnUndo_BreakUp() { LeftPanelNavigator.Instance.OnHide (); guicontroller.guihandler.SendMessage ("OnClick_BB_Implode", SendMessageOptions.RequireReceiver); }

	// Lower left: HIDE (Hide)
	public void OnToggle_Hide(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.guihandler.SendMessage ("OnClick_BB_Hide", SendMessageOptions.RequireReceiver); }
	public void OnUndo_Hide() { LeftPanelNavigator.Instance.OnHide (); guicontroller.guihandler.SendMessage ("OnClick_BB_Unhide", SendMessageOptions.RequireReceiver); }

	// Lower left: HIGHLIGHT (Highlt)
	public void OnToggle_Highlight(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.guihandler.SendMessage ("OnClick_BB_Highlight", SendMessageOptions.RequireReceiver); }
	public void OnUndo_Highlight() { LeftPanelNavigator.Instance.OnHide (); guicontroller.guihandler.SendMessage ("OnClick_BB_Highlight_undo", SendMessageOptions.RequireReceiver); }

	// Lower left: ANALYZE (Analyze)
	public void OnToggle_Analyze(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.guihandler.SendMessage ("OnClick_BB_Analyze", SendMessageOptions.RequireReceiver); }
	/// <summary>
	/// The analysis undo goes to mainController under the name UndoAnalyzing, not to the GUI
	/// handler like the other lower-left undos.
	/// </summary>
	public void OnUndo_Analyze() { LeftPanelNavigator.Instance.OnHide (); guicontroller.mainController.SendMessage ("UndoAnalyzing", SendMessageOptions.RequireReceiver); }

	/// <summary>
	/// Reset has no undo counterpart; like the other lower-left toggles it hides the left panel
	/// even when flag is false.
	/// </summary>
	public void OnToggle_Reset(bool flag) { LeftPanelNavigator.Instance.OnHide (); if(flag==true) guicontroller.guihandler.SendMessage ("OnClick_BB_Reset", SendMessageOptions.RequireReceiver); }

	// TOP-RIGHT of the main als
	public void OnToggle_3DView(bool flag) { 
		// Switching is skipped when selectedMode is already ThreeDMode, so reselecting the active
		// view sends nothing, though the right panel is still hidden.
		if(flag==true) 
		{ 
			RightPanelNavigator.Instance.OnHide (); if(guicontroller.selectedMode != GUIController.EnumSelectionMode.ThreeDMode) guicontroller.SendMessage ("OnClicked_RB_3D", SendMessageOptions.RequireReceiver); 
		} 
	}

	public void OnToggle_ARView(bool flag) { 
		if(flag==true) 
		{ 
		RightPanelNavigator.Instance.OnHide (); if(guicontroller.selectedMode != GUIController.EnumSelectionMode.ARMode) guicontroller.SendMessage ("OnClicked_RB_AR", SendMessageOptions.RequireReceiver);
		} 
	}


	/// <summary>
	/// Unlike the 3D and AR toggles, this one leaves the right panel open.
	/// </summary>
	public void OnToggle_Stereo3DView(bool flag) { if(flag==true) { if(guicontroller.selectedMode != GUIController.EnumSelectionMode.SBSMode) guicontroller.SendMessage ("start_stereo_sbs", SendMessageOptions.RequireReceiver); } }

	public void OnClick_PenTool() { guicontroller.SendMessage ("OnClicked_RB_Draw", SendMessageOptions.RequireReceiver); }

	public void OnClick_SuggestUs() { guicontroller.SendMessage ("OnClicked_SuggestUs", SendMessageOptions.RequireReceiver); }

	public void OnSettingsToggle_Fastest(bool flag) {  }
	public void OnSettingsToggle_Fast(bool flag) {  }
	public void OnSettingsToggle_Good(bool flag) {  }
	public void OnSettingsToggle_Simple(bool flag) {  }
	public void OnSettingsToggle_Beautiful(bool flag) {  }
	public void OnSettingsToggle_Fantastic(bool flag) {  }

	/// <summary>
	/// Advanced maps to the Forward path and Basic to VertexLit; VisualizeCurrentValues reads the
	/// same mapping back, also treating UsePlayerSettings as Advanced.
	/// </summary>
	public void OnSettingsToggle_Advanced(bool flag) { 

		if(flag)
		{
			Camera mainCam = CTools.GetMainCamera (); 
			if(mainCam != null) {
				mainCam.renderingPath = RenderingPath.Forward; 
			}
		}
	}

	public void OnSettingsToggle_Basic(bool flag) { 

		if(flag)
		{
			Camera mainCam = CTools.GetMainCamera (); 
			if(mainCam != null) {
				mainCam.renderingPath = RenderingPath.VertexLit; 
			}
		}
	}

	// === ANIMATION SETTINGS

	public void OnSettingsAnimations_On(bool flag) {

		// Passes flag straight to CTools, so turning this toggle off disables activity tweens.
		CTools.SetActivityTweensEnabled (flag); 

	}


	/// <summary>
	/// Mirrors the current state into the toggles without changing that state, reading the camera
	/// from guicontroller.mainCamera. A rendering path other than the three handled ones leaves
	/// tglBasic and tglAdvanced untouched. Assigning isOn raises the toggles' onValueChanged
	/// events, so settings handlers wired to them may run with the same values.
	/// </summary>
	private void VisualizeCurrentValues()
	{
	
		tglTweensOn.isOn = CTools.ActivityTweensEnabled (); 
		tglTweensOff.isOn = !CTools.ActivityTweensEnabled ();

		Camera mainCam = guicontroller.mainCamera; 

		if (mainCam != null)
		{
			if(mainCam.renderingPath == RenderingPath.VertexLit)
			{
				tglBasic.isOn = true; 
				tglAdvanced.isOn = false; 
			} else if(mainCam.renderingPath == RenderingPath.UsePlayerSettings || mainCam.renderingPath == RenderingPath.Forward)
			{
				tglAdvanced.isOn = true; 
				tglBasic.isOn = false; 
			}
		}

		Debug.LogError("CURRENT RENDER QUALITY: " + CSettings.Instance.renderQualitySettings.RenderQuality); 

	}

	/// <summary>
	/// Maps a quality level name to its toggle by exact, case-sensitive match; any other string,
	/// including null, returns null.
	/// </summary>
	UnityEngine.UI.Toggle getToggleForSetting(string setting)
	{

		if(setting=="Fastest") return tglFastest; 
		if(setting=="Fast") return tglFast; 
		if(setting=="Good") return tglGood; 
		if(setting=="Simple") return tglSimple; 
		if(setting=="Beautiful") return tglBeautiful; 
		if(setting=="Fantastic") return tglFantastic; 

		return null; 
	}



	// ToolB Action listeners
	public void OnClick_Draw_RadioButton(bool flag){ if(flag==true) guicontroller.SendMessage("OnToolSelected_Draw", SendMessageOptions.RequireReceiver); }
	/// <summary>
	/// Acts only when flag is true, so a toggle turning off sends no tool message.
	/// </summary>
	public void OnClick_Erase_RadioButton(bool flag){ if(flag==true) guicontroller.SendMessage("OnToolSelected_Eraser", SendMessageOptions.RequireReceiver); }

	public void OnClick_Btn_Color(bool flag){ if(flag==true) guicontroller.SendMessage("OnClicked_Btn_Color", SendMessageOptions.RequireReceiver); }
	public void OnClick_Btn_ClearDraw(){ guicontroller.SendMessage("OnClicked_Btn_ClearDraw", SendMessageOptions.RequireReceiver); } 
	public void OnClick_Btn_ScreenCapture(){ guicontroller.SendMessage("OnClicked_Btn_ScreenCapture", SendMessageOptions.RequireReceiver); } 

	/// <summary>
	/// The five pen size toggles send fixed float sizes 1, 4, 9, 16 and 20 to OnSizeChanged; the
	/// argument is a float, so the receiving method's parameter must accept one.
	/// </summary>
	public void OnClick_Pensize_1(bool flag){ if(flag==true) guicontroller.SendMessage("OnSizeChanged", 1.0f, SendMessageOptions.RequireReceiver); }
	public void OnClick_Pensize_2(bool flag){if(flag==true) guicontroller.SendMessage("OnSizeChanged", 4.0f, SendMessageOptions.RequireReceiver); }
	public void OnClick_Pensize_3(bool flag){if(flag==true) guicontroller.SendMessage("OnSizeChanged", 9.0f, SendMessageOptions.RequireReceiver); }
	public void OnClick_Pensize_4(bool flag){if(flag==true) guicontroller.SendMessage("OnSizeChanged", 16.0f, SendMessageOptions.RequireReceiver); }
	public void OnClick_Pensize_5(bool flag){if(flag==true) guicontroller.SendMessage("OnSizeChanged", 20.0f, SendMessageOptions.RequireReceiver); }

	/// <summary>
	/// Each colour toggle sends a fixed opaque Color32 (alpha 255) to OnColorChanged.
	/// </summary>
	public void OnClick_Color_1(bool flag){if(flag==true) guicontroller.SendMessage("OnColorChanged", new Color32(44,192,107,255), SendMessageOptions.RequireReceiver); }
	public void OnClick_Color_2(bool flag){if(flag==true) guicontroller.SendMessage("OnColorChanged", new Color32(20,165,150,255), SendMessageOptions.RequireReceiver); }
	public void OnClick_Color_3(bool flag){if(flag==true) guicontroller.SendMessage("OnColorChanged", new Color32(188,141,205,255), SendMessageOptions.RequireReceiver); }
	public void OnClick_Color_4(bool flag){if(flag==true) guicontroller.SendMessage("OnColorChanged", new Color32(224,94,90,255), SendMessageOptions.RequireReceiver); }
	public void OnClick_Color_5(bool flag){if(flag==true) guicontroller.SendMessage("OnColorChanged", new Color32(255,202,8,255), SendMessageOptions.RequireReceiver); }

	/// <summary>
	/// Turns the pen toggle on from code; any onValueChanged listener on it runs as well.
	/// </summary>
	public void SetPenActive()
	{
		tglPen.isOn = true; 
	}

	public void SetEraserActive()
	{
		tglEraser.isOn = true; 
	}


	// SBS GUI

	public void OnClick_SBS_GUI_Explode()
	{
		// All three SBS handlers send the same method name, with a string argument that selects
		// the action.
		guicontroller.mainController.SendMessage("OnClick_SBS_GUI", "Explode", SendMessageOptions.RequireReceiver); 
	}
	public void OnClick_SBS_GUI_Implode()
	{
		guicontroller.mainController.SendMessage("OnClick_SBS_GUI", "Implode", SendMessageOptions.RequireReceiver); 
	}
	public void OnClick_SBS_GUI_SBSOff()
	{
		// The SBS panel is hidden before the off command is sent.
		SBSPanelNavigator.Instance.HidePanel (); 
		guicontroller.mainController.SendMessage("OnClick_SBS_GUI", "SBS-off", SendMessageOptions.RequireReceiver); 
	}
}
