/*
 * Scene-wide controller that draws the immediate-mode GUI and switches the app between AR marker
 * tracking and a manual orbit-camera view. Start builds the layout rectangles and button styles.
 * OnGUI then draws a top bar each frame, followed by either the AR/manual choice screen or the
 * bottom menu, info image and options bar. Choosing a mode sets isInManualMode and runs the
 * ChangeSetting coroutine, which toggles the orbit script and the image targets, and picks and
 * loads tracker datasets the first time AR mode is entered. Other scripts reach the shared state
 * through the static Instance, and Update keeps noWebCam in step with marker detection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A simple class that gives easy access to game settings.
/// </summary>
public class Settings : MonoBehaviour {

    /// -----------------------------------------------------------------------------
    /// <summary>
    /// The single, immortal instance.
    /// </summary>
    /// -----------------------------------------------------------------------------
    public static Settings Instance;
    public GameObject shadowBase;
    /// <summary>
    /// Set by Update each frame to true while the trackable reports no marker found. In AR mode
    /// this shows the marker help and hides the cakes button.
    /// </summary>
    public bool noWebCam = false;
    public bool ShowGUI = true;
    /// <summary>
    /// While true, OnGUI draws only the top bar and the AR/manual choice screen; either choice
    /// button clears it.
    /// </summary>
    public bool ShowCamerMode = true;

    /// -----------------------------------------------------------------------------
    public GameObject ImageTarget;
    /// <summary>
    /// Let's the game know whether it's in manual or AR mode.
    /// </summary>
    public bool isInManualMode = false;
    public string ImageTargetName = string.Empty;
    public DefaultTrackableEventHandler dtehScript;
    public DefaultInitializationErrorHandler diehScript;
    public TBDragOrbit tbdoScript;
    public bool showText;
    public GUISkin skin;
    public GUISkin ocskin;

    public bool isReplay;
    public bool showTitle = false;
    public bool showReplay = false;
    public bool showEditName = false;

    public Texture2D CameraFlipTex;
    public Texture2D CameraFlipTexActive;

    public Texture2D ManualTex;
    public Texture2D ManualTexActive;
	public Texture2D arTex;
	public Texture2D arTexActive;

    public Texture2D TitleTex;
    public Texture2D TitleTexActive;
    public Texture2D TitleTexDisabled;

    public Texture2D ReplayTex;
    public Texture2D ReplayTexActive;
    public Texture2D ReplayTexDisabled;

    public Texture2D RotateTex;
    public Texture2D RotateTexActive;

    public Texture2D CaptureImageTex;
    public Texture2D CaptureImageTexActive;

    public Texture2D Settingstex;
    public Texture2D SettingstexActive;

    public Texture2D resetTex;
    public Texture2D resetTexActive;

    public Texture2D EditNameTex;
    public Texture2D InfoTex;
    public Texture2D InfoTexActive;
    public Texture2D InfoImage;
    public Texture2D texBtnBack;
    public Texture2D texBtnBackActive;
    public Texture2D texARModeBtn;
    public Texture2D texARModeBtnActive;
    public Texture2D texNoARModeBtn;
    public Texture2D texNoARModeBtnActive;

    public Texture2D texBtnViewSelfies;
    public Texture2D texBtnViewSelfiesActive;
    public Texture2D texBtnCakes;
    public Texture2D texBtnCakesActive;

    public Texture2D texAddMsg;
    public Texture2D texAddMsgActive;

    public Texture2D texBtnPlay;
    public Texture2D texBtnPlayActive;

    public DefaultTrackableEventHandler trackable;

    bool expandSettings = false;
    Rect rect_btn_back;
    /// <summary>
    /// When true, OnGUI draws InfoImage across rect_showinfo on every GUI pass.
    /// </summary>
    bool showInfo = false;


    GUIStyle styleCaptureBtn;
    GUIStyle styleInfoBtn;
    GUIStyle styleCameraFlipeBtn;
    GUIStyle styleManualBtn;
    GUIStyle styleARBtn;
    GUIStyle styleTitleBtn;
    GUIStyle styleReplayBtn;
    GUIStyle styleRotateBtn;
    GUIStyle styleSettingBtn;
    GUIStyle styleARModeBtn;
    GUIStyle styleNoARModeBtn;

    GUIStyle bottombarstyle;
    GUIStyle topbarstyle;

    GUIStyle styleBtnViewSelfies;
    GUIStyle styleBtnCakes;
    GUIStyle styleBtnAddMessage;

    GUIStyle styleBtnPlay;

    Rect rect_camera_mode;
    Rect rect_cm_ar;
    Rect rect_cm_noar;

    Rect rect_btn_rotate;
    Rect rect_btn_ar_manual;
    Rect rect_btn_replay;
    Rect rect_btn_title;
    Rect rect_add_msg;
    Rect rect_showinfo;

    float screenwidth;
    float screenheight;

    float bottom_btn_width = 192;
    float capture_btn_width = 142;

    float btn_width = 192;
    float btn_height = 37;
    Rect r = new Rect(0, 0, 0, 0);

    public string currentMarkerName;
    public bool isScienceModel;
    public bool isInPresentation;
    public bool isAllTitlesVisible;
    /// <summary>
    /// Tracker behaviour on the main camera, found in Start. While it is null or disabled, the
    /// AR/manual choice screen is not drawn.
    /// </summary>
    QCARBehaviour qcar = null;

    /// <summary>
    /// Instance is assigned when Unity constructs the component, so other scripts can read
    /// Settings.Instance before this object's Start runs.
    /// </summary>
    Settings() {
        Instance = this;
    }

    private DataSetLoadBehaviour loader = null;
    /// <summary>
    /// Set on the first switch into AR mode, so later switches into AR mode skip the preloader and
    /// dataset loading.
    /// </summary>
    bool inited_before = false;

    float sx;
    float sy;

	void Start () {
        // Keeps the device screen from dimming or sleeping while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // All saved preferences are wiped first, so the HasKey check at the end of Start finds no
        // marker choice and the choice screen appears on every launch.
        PlayerPrefs.DeleteAll();
        screenwidth = CTools.GetVirtualScreenWidth();
        screenheight = CTools.GetVirtualScreenHeight();

        // Layout uses the virtual screen size from CTools. The info image keeps a 20-unit margin
        // at each side, starts 10 units from the top and ends 58 units above the bottom.
        rect_showinfo = new Rect(20, 10, screenwidth - 40, screenheight - 68);
        
        float btn_adjust_pixel_height = 29;

        // Four 48-unit buttons sit in a row with 4-unit gaps, at x positions 4, 56, 108 and 160.
        rect_btn_rotate = new Rect(4, btn_adjust_pixel_height, 48, 48);
        rect_btn_ar_manual = new Rect(rect_btn_rotate.x + rect_btn_rotate.width + 4, btn_adjust_pixel_height, 48, 48);
        rect_btn_replay = new Rect(rect_btn_ar_manual.x + rect_btn_ar_manual.width + 4, btn_adjust_pixel_height, 48, 48);
        rect_btn_title = new Rect(rect_btn_replay.x + rect_btn_replay.width + 4, btn_adjust_pixel_height, 48, 48);
        // The menu bar takes the bottom 148 units and the options group the 140 units just above
        // it. For example, with a virtual height of 800 the menu spans 652 to 800 and the options
        // 512 to 652.
        rect_menu_bar = new Rect(0, screenheight-148, screenwidth, 148);
        rect_top_bar = new Rect(0, 0, screenwidth, 148);
        rect_options_group = new Rect(0, (screenheight-148)-140, screenwidth, 140);
        // texBtnBack must be assigned, because its pixel size sets the back button rectangle.
        rect_btn_back = new Rect(5, 5, texBtnBack.width, texBtnBack.height);
        rect_camera_mode =  new Rect(0, 0, screenwidth, screenheight);

        // The skin must contain styles named BottomBarStyle, TopBarStyle and BtnStyle. The button
        // styles below are copies of BtnStyle, each with its own background textures.
        bottombarstyle = skin.GetStyle("BottomBarStyle");
        topbarstyle = skin.GetStyle("TopBarStyle");

        styleRotateBtn = GetMyStyle(RotateTex, RotateTexActive);
        styleManualBtn = GetMyStyle(ManualTex, ManualTexActive);
		styleARBtn = GetMyStyle(arTex, arTexActive);
        styleReplayBtn = GetMyStyle(ReplayTex, ReplayTexActive);
        styleTitleBtn = GetMyStyle(TitleTex, TitleTexActive);
        styleBtnAddMessage = GetMyStyle(texAddMsg, texAddMsgActive);

        styleARModeBtn = GetMyStyle(texARModeBtn, texARModeBtnActive);
        styleNoARModeBtn = GetMyStyle(texNoARModeBtn, texNoARModeBtnActive);

        styleBtnViewSelfies = GetMyStyle(texBtnViewSelfies, texBtnViewSelfiesActive);
        styleBtnCakes = GetMyStyle(texBtnCakes, texBtnCakesActive);

        styleBtnPlay = GetMyStyle(texBtnPlay, texBtnPlayActive);

        ShowCamerMode = !PlayerPrefs.HasKey(Constants.KEY_MARKER_CHOICE);

        qcar = Camera.main.GetComponent<QCARBehaviour>();
        // The loader sits idle until the first switch into AR mode, when ChangeSetting fills its
        // dataset lists and enables it.
        loader = QCARManager.Instance.ARCamera.GetComponent<DataSetLoadBehaviour>();
	}

    GUIStyle GetPlainStyle() {
        // A new GUIStyle is copied from BtnStyle, so each button can set its own backgrounds
        // without changing the shared skin style.
        return new GUIStyle(skin.GetStyle("BtnStyle"));
    }

    GUIStyle GetMyStyle(Texture2D normaltex, Texture2D activetex) {
        GUIStyle temp_style = GetPlainStyle();
        temp_style.normal.background = normaltex;
        temp_style.active.background = activetex;
        return temp_style;
    }

    void Update() {
        // This uses Unity's object truth test: when no trackable is assigned or it has been
        // destroyed, noWebCam keeps its last value.
        if (trackable) {
            noWebCam = !trackable.isMarkerFound;
        }
    }

    void CreateCameraModeButton() {
        // When the tracker is missing or disabled, this draws nothing. OnGUI still returns early
        // after calling it, so only the top bar appears.
        if (qcar == null) return;
        if (!qcar.enabled) return;

        // Flexible space on all sides centres the two buttons in a full-screen area, each drawn at
        // three times the size of the AR-mode texture.
        GUILayout.BeginArea(rect_camera_mode);
        
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        if (GUILayout.Button("", styleARModeBtn, GUILayout.Width(texARModeBtn.width * 3), GUILayout.Height(texARModeBtn.height * 3))) {
            isInManualMode = false;
            ShowCamerMode = false;
            isFirstTime = false;

            // The choice is recorded as 1 for AR and 0 for manual. Start deletes all preferences,
            // so the choice lasts only until the next launch.
            PlayerPrefs.SetInt(Constants.KEY_MARKER_CHOICE, 1);

            StartCoroutine(ChangeSetting());
        }

        GUILayout.Space(40f);

        if (GUILayout.Button("", styleNoARModeBtn, GUILayout.Width(texARModeBtn.width * 3), GUILayout.Height(texARModeBtn.height * 3))) {
            isInManualMode = true;
            ShowCamerMode = false;
            isFirstTime = false;
            PlayerPrefs.SetInt(Constants.KEY_MARKER_CHOICE, 0);
            StartCoroutine(ChangeSetting());

            // Only the manual choice shows the marker help button.
            CMarkerHelpController.Instance.ShowHelpButton();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.EndArea();
    }
	
	private void ToggleImageTarget(bool status)
	{
		// Needs a scene object named ImageTarget that carries an ImageTargetBehaviour; that
		// behaviour's enabled state is set to status.
		GameObject imageTarget = GameObject.Find("ImageTarget");
		imageTarget.GetComponent<ImageTargetBehaviour>().enabled = status;
		
		// The marker object is looked up by its instantiated-copy name, so currentImagetObjName
		// must name a prefab whose clone is in the scene. An empty name skips this step.
		if(currentImagetObjName.Length > 0)
		{
			GameObject MarkerObj = GameObject.Find(currentImagetObjName+"(Clone)");
			MarkerObj.GetComponent<ImageTargetBehaviour>().enabled = status;
		}	
	}
	
	/// <summary>
	/// Cleared by either button on the choice screen.
	/// </summary>
	public bool isFirstTime = true;
    public string currentImagetObjName = string.Empty;

	/// <summary>
	/// Each of these dataset methods builds a new list on every call, so the loader's load and
	/// activate fields get separate lists holding the same names.
	/// </summary>
	private List<string> GetStateBoardDataSet(){
		List<string> temp_dsets = new List<string>();
		temp_dsets.Add("ColorMarker");
       	temp_dsets.Add("MathsMarkers");
       	temp_dsets.Add("Science_AP");
        return temp_dsets;
	}

	private List<string> GetCBSEScienceDataSet(){
		List<string> temp_dsets = new List<string>();
		temp_dsets.Add("BIO10");
        temp_dsets.Add("Chemistry10");
        temp_dsets.Add("ColorMarker");
        temp_dsets.Add("MathsMarkers");
        return temp_dsets;
	}

	private List<string> GetCBSEPhysicsDataSet(){
		List<string> temp_dsets = new List<string>();
        temp_dsets.Add("ColorMarker");
        temp_dsets.Add("Physics10");
        return temp_dsets;
	}

    public IEnumerator ChangeSetting() {
        // The orbit camera script runs only in manual mode, and image-target tracking only in AR
        // mode.
        tbdoScript.enabled = isInManualMode;
		ToggleImageTarget(!isInManualMode);

        // Each yield of null defers the next step to a later frame, so a mode switch is spread
        // across several frames instead of running in one.
        yield return null;

        ObjectsController.Instance.ResetSelectedObjectRotation(isInManualMode);
        yield return null;

        // Manual mode resets the parent object and the orbit camera on every switch. AR mode does
        // its setup work only on its first entry.
        if (isInManualMode){
            ObjectsController.Instance.ResetParentObj();
            tbdoScript.ResetCamera();
		}else{
			if(!inited_before)
            {
				// Waiting on the nested coroutine lets the preloader appear before dataset loading
				// starts.
				yield return StartCoroutine(ShowPreloader());

                // The flag is set before loading, so a later switch back into AR mode never
                // repeats this block.
                inited_before = true;

				// Any board id other than 1 selects the three state board datasets. Id 1 chooses
				// between the physics and science lists by asking the Android side.
				if(ObjectsController.Instance.state_board_id != 1){
					Debug.LogError("ENABLING STATEBOARD DATASETS!");
					loader.mDataSetsToLoad = GetStateBoardDataSet();
					loader.mDataSetsToActivate = GetStateBoardDataSet();
				} else {
					bool iscbsephysics = false;

                    // The coroutine hands its answer back through the callback, which sets the
                    // local flag before execution continues past this yield.
                    yield return StartCoroutine( CheckIfCBSEPhysics((Value) => {
                        iscbsephysics = Value;
                    }));

					if(iscbsephysics){
						Debug.LogError("ENABLING CBSE PHYSICS DATASET");
						loader.mDataSetsToLoad = GetCBSEPhysicsDataSet();
						loader.mDataSetsToActivate = GetCBSEPhysicsDataSet();
					}else{
						Debug.LogError("ENABLING CBSE SCIENCE DATASETS");
						loader.mDataSetsToLoad = GetCBSEScienceDataSet();
						loader.mDataSetsToActivate = GetCBSEScienceDataSet();
					}
				}

				// Dataset names must be set before the loader is enabled and told to load, and the
				// tracker manager is initialised only after that.
				loader.enabled = true;
				loader.LoadDatasets();
				QCARManager.Instance.Init();

                yield return null;

				yield return StartCoroutine(HidePreloader());
            }
        }

        // Need to do VUForia Camera Settings for reset!
        yield return null;
        // Camera options are reapplied after every switch, in both modes.
        VUForiaCameraOptions.Instance.ChangeCameraSettings();

		yield return null;
		
        // When isMangalyaanSelected is set on the controller, ChangeMangalyaanObject runs after
        // the mode change.
        if(ObjectsController.Instance.isMangalyaanSelected){
			ObjectsController.Instance.ChangeMangalyaanObject();		
		}

		yield return null;
    }
    
    /// <summary>
    /// Calls the static isCBSEPhysics method of the Java class named by Constants.DDE_CLASS,
    /// passing the current activity, and reports through the callback whether it returned 1. Any
    /// other value, or an exception (which is logged), gives false. The callback runs one frame
    /// after the call.
    /// </summary>
    IEnumerator CheckIfCBSEPhysics(System.Action<bool> result){
        
		int isPhysics = 0;
		
		AndroidJavaObject player_activity_context = null;
			try{
				using(AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
	  				player_activity_context = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                    using (AndroidJavaClass clazz = new AndroidJavaClass(Constants.DDE_CLASS)) {
					    isPhysics = clazz.CallStatic<int>("isCBSEPhysics", player_activity_context);
                    }
				}
			}catch (System.Exception e){
				Debug.LogError("Android JNI Exception in call to getBoardId ()");
				Debug.LogException(e);
			}
		
            yield return null;
            result(isPhysics == 1);
    }

	IEnumerator ShowPreloader(){
		// Wrapped as a coroutine so ChangeSetting can yield on it, which allows one frame after
		// the call before loading continues.
		MNP.ShowPreloader(string.Empty, "Initializing AR System...");
		yield return null;
	}

	IEnumerator HidePreloader(){
		MNP.HidePreloader();
		yield return null;
	}

    /// <summary>
    /// Sets the menu state as one exclusive choice. The gallery wins over the cake when both flags
    /// are set, giving galleryIndex 0; the cake alone gives 1, and neither gives -1. Capture is
    /// always cleared, so a call of (false, false, true, false) leaves only options active, with
    /// galleryIndex -1.
    /// </summary>
    public void ChangeShowMenuSettings(bool showSatGallery, bool showInfoView, bool showOptions, bool showCake) {
        if (showSatGallery)
            ObjectsController.Instance.galleryIndex = 0;
        else if (showCake)
            ObjectsController.Instance.galleryIndex = 1;
        else
            ObjectsController.Instance.galleryIndex = -1;

        showInfo = showInfoView;
        expandSettings = showOptions;

        isActiveMangalyaan = showSatGallery;
        isActiveCapture = false;
        isActiveOptions = showOptions;
        isActiveInfo = showInfoView;
        isActiveCake = showCake;
    }

    /// <summary>
    /// Enables or disables the tracker behaviour if Start found one, then waits one frame.
    /// </summary>
    public IEnumerator ToggleQCARLibraryStatus(bool status) {
        if (qcar != null)
        {
            qcar.enabled = status;
        }
        yield return null;
    }

    /// <summary>
    /// Keeps the menus hidden and the watermark on for 0.2 seconds after the screenshot request,
    /// then restores the GUI and resets the capture button state.
    /// </summary>
    IEnumerator CaptureWaitTime() {
        yield return new WaitForSeconds(0.2f);
        Instance.ShowGUI = true;
        CWaterMarkController.Instance.EnableWaterMark(false);
        isActiveCapture = false;
    }

    void OnGUI() {
        // Hiding the GUI, as capture does, stops all drawing, including the marker help show and
        // hide calls below.
        if (!ShowGUI) return;
        CTools.VirtualScreenScale();
        GUI.skin = skin;
        gui_top_bar();
        
        if (ShowCamerMode){
            CreateCameraModeButton();
            return; // will NOT show any other GUI items!
        }

        gui_menu_bar();

        if (showInfo){
            GUI.DrawTexture(rect_showinfo, InfoImage);
        }

        if (isActiveOptions) {
            gui_options_bar();
        }

        // Marker help is shown only in AR mode while no marker is found, and hidden otherwise, on
        // every GUI pass.
        if (noWebCam && !isInManualMode) {
            CMarkerHelpController.Instance.Show();
        }
        else {
            CMarkerHelpController.Instance.Hide();
        }
    }

    #region NEW GUI

    Rect rect_top_bar;
    Rect rect_menu_bar;
    Rect rect_options_group;

    /// <summary>
    /// Each button texture array holds the inactive texture at index 0 and the active one at index
    /// 1, so each array needs at least two entries.
    /// </summary>
    public Texture2D[] btnTexMangalyaan;
    public Texture2D[] btnTexCapture;
    public Texture2D[] btnTexInfo;
    public Texture2D[] btnTexOptions;
    public Texture2D[] btnTexCake;
    public Texture2D[] btnTexReset;

    public bool isActiveMangalyaan;
    public bool isActiveCapture;
    public bool isActiveInfo;
    public bool isActiveOptions;
    public bool isActiveCake;
    public bool isActiveReset;

    #region BOTTOM MENU BAR
    //Bottom Menu Bar
    void gui_top_bar() {

        GUILayout.BeginArea(rect_top_bar);
        GUILayout.BeginVertical();
        GUILayout.Space(5f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);

        // The back button forces a garbage collection and then quits. Application.Quit has no
        // effect in the editor.
        if (GUILayout.Button("", "BackButtonStyle", GUILayout.Width(184), GUILayout.Height(74))) {
            System.GC.Collect();
            Application.Quit();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    void gui_menu_bar() {

        GUILayout.BeginArea(rect_menu_bar, bottombarstyle);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        // The cakes button appears only for a science model, and in AR mode only while a marker is
        // found. Reset appears only in manual mode.
        if(Instance.isScienceModel){
			if(Instance.isInManualMode){
		        gui_btn_cakes();
			}else{
				if(!Instance.noWebCam){
	        		gui_btn_cakes();
				}
			}
		}

        gui_btn_capture();
        gui_btn_options();

        if(Instance.isInManualMode){
			gui_btn_reset();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    /// <summary>
    /// A bottom bar with the info and view-selfies buttons. It uses the same rectangle as the main
    /// menu bar but no bar style.
    /// </summary>
    void gui_ex_menu_bar() {
        GUILayout.BeginArea(rect_menu_bar);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        
        gui_btn_info();

        GUILayout.Space(10);
        gui_btn_viewselfies();

        GUILayout.Space(10);

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
    
    void gui_btn_cakes() {
        GUILayout.Space(40);
        if (GUILayout.Button(get_btn_texture(ButtonType.CAKE),"BtnStyle")) {
            // SendMessage calls OnClick_PlayPresentation on every component of this GameObject
            // that defines it, including this one.
            SendMessage("OnClick_PlayPresentation");
        }
    }

    public void OnClick_PlayPresentation()
    {
        // Each click flips presentation mode. The cake button's active texture follows the new
        // state, and the objects controller starts or stops the presentation to match.
        isInPresentation = !isInPresentation;

        isActiveCake = isInPresentation;

        if (isInPresentation)
        {
            ObjectsController.Instance.PlayModelPresentation();
        }
        else {
            ObjectsController.Instance.StopModelPresentation();
        }
    }


    void gui_btn_viewselfies() {
        if (GUILayout.Button("", styleBtnViewSelfies, GUILayout.Width(Instance.texBtnViewSelfies.width), GUILayout.Height(Instance.texBtnViewSelfies.height))) {
            // Opens the URL stored in Constants through the system's handler.
            Application.OpenURL(Constants.URL_FACEBOOK_SMARTUR3D);
        }
    }

    void gui_btn_mangalyaan() {
        if (GUILayout.Button(get_btn_texture(ButtonType.MANGALYAAN),"BtnStyle")) {   
            // The toggled flag goes through ChangeShowMenuSettings, which turns off info, options
            // and the cake state and sets galleryIndex to 0 or -1.
            isActiveMangalyaan = !isActiveMangalyaan;

            ChangeShowMenuSettings(isActiveMangalyaan, false, false, false);
        }
    }

    void gui_btn_capture() {
        GUILayout.Space(40);
        if (GUILayout.Button(get_btn_texture(ButtonType.CAPTURE),"BtnStyle")) {
            // The capture flag is flipped here, but CaptureWaitTime sets it back to false, so
            // after the delay the button shows its inactive texture again.
            isActiveCapture = !isActiveCapture;
            // Order matters: the GUI is hidden and the watermark enabled before the screenshot
            // request, and the coroutine undoes both after 0.2 seconds.
            Instance.ShowGUI = false;
            CWaterMarkController.Instance.EnableWaterMark(true);
            MobileScreenCapture.Instance.TakeScreenshot();
            StartCoroutine(CaptureWaitTime());
        }
    }

    void gui_btn_info() {
        GUILayout.Space(40);
        if (GUILayout.Button(get_btn_texture(ButtonType.INFO),"BtnStyle")) {
            // Opening info through ChangeShowMenuSettings closes options, the gallery and the cake
            // state.
            isActiveInfo = !isActiveInfo;

            showInfo = isActiveInfo;

            ChangeShowMenuSettings(false, showInfo, false, false);
        }
    }

    void gui_btn_options() {
        GUILayout.Space(40);
        if (GUILayout.Button(get_btn_texture(ButtonType.OPTIONS),"BtnStyle")) {
            isActiveOptions = !isActiveOptions;

            ChangeShowMenuSettings(false, false, isActiveOptions, false);
        }
    }

    void gui_btn_reset() {
        GUILayout.Space(40);
        if (GUILayout.Button(get_btn_texture(ButtonType.RESET),"BtnStyle")) {
            // Resets the main camera's TBDragOrbit only in manual mode, and the button itself is
            // drawn only in that mode.
            if(Instance.isInManualMode)
                Camera.main.GetComponent<TBDragOrbit>().ResetCamera();   
        }
    }

    public enum ButtonType { MANGALYAAN, CAPTURE, INFO, OPTIONS, CAKE, RESET }

    /// <summary>
    /// Picks index 1 of the button's texture array when its active flag is set, and index 0
    /// otherwise. For example, with isActiveOptions true the options button shows btnTexOptions[1].
    /// A value outside the enum returns null.
    /// </summary>
    Texture2D get_btn_texture(ButtonType btn_type) {
        Texture2D ret=null;
        switch (btn_type) {
            case ButtonType.MANGALYAAN:
                ret = (!isActiveMangalyaan)? btnTexMangalyaan[0] : btnTexMangalyaan[1];
                break;
            case ButtonType.CAPTURE:
                ret = (!isActiveCapture) ? btnTexCapture[0] : btnTexCapture[1];
                break;
            case ButtonType.INFO:
                ret = (!isActiveInfo) ? btnTexInfo[0] : btnTexInfo[1];
                break;
            case ButtonType.OPTIONS:
                ret = (!isActiveOptions) ? btnTexOptions[0] : btnTexOptions[1];
                break;
            case ButtonType.CAKE:
                ret = (!isActiveCake) ? btnTexCake[0] : btnTexCake[1];
                break;
            case ButtonType.RESET:
                ret = (!isActiveReset) ? btnTexReset[0] : btnTexReset[1];
                break;
            default:
                break;
        }

        return ret;
    }
    #endregion

    #region CENTER MENU BAR

    void gui_options_bar() {
        GUILayout.BeginArea(rect_options_group);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("", styleRotateBtn, GUILayout.Width(RotateTex.width), GUILayout.Height(RotateTex.height))){
            // SendMessage calls RotateCurrentObject on the objects controller's GameObject.
            ObjectsController.Instance.SendMessage("RotateCurrentObject");
        }

        GUILayout.Space(30);

        // The mode button shows the manual texture while in AR mode and the AR texture while in
        // manual mode, sized from arTex either way. A click flips the mode, shows marker help when
        // entering AR, and runs ChangeSetting again.
        if (GUILayout.Button("", !isInManualMode ? styleManualBtn : styleARBtn,GUILayout.Width(arTex.width), GUILayout.Height(arTex.height))){
            isInManualMode = !isInManualMode;
			
            if(!isInManualMode)
                CMarkerHelpController.Instance.Show();

            StartCoroutine(ChangeSetting());
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    #endregion

    #endregion
} // top class
