/*
 * Loads one 3D model named by the Android host activity, places a copy of it under parentObj, and
 * keeps that copy positioned, scaled and titled each frame in either marker-tracking or manual
 * mode. Start asks the activity through JNI for the model name, content folder, board id and
 * marker info, then runs LoadModel. LoadModel downloads the model and its image target, reads the
 * model's JSON for highlight, color-change, hidden-object and manual-transform data, and stores
 * the prefab in loadedObj. Once Settings.Instance.isFirstTime is false, Update makes a copy from
 * loadedObj, choosing the satellite, cake or science-model path by name. OnGUI's zoom buttons
 * write scaleValue into that copy, and the public presentation methods start or stop sequences on
 * the components attached to it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using LitJson;
using System.Collections.Generic;

public class ObjectsController : MonoBehaviour {
	string[] satellitesNames;
	/// <summary>
	/// Assigned in the constructor; other scripts reach this controller through it.
	/// </summary>
	public static ObjectsController Instance;
	/// <summary>
	/// Anchor that every copy is parented to. Update switches its SmoothFollow on or off depending
	/// on mode, and Awake records its starting x scale.
	/// </summary>
	public GameObject parentObj;
	string[] cakesNames;
	int cakeSelectedIndex = -1;
	/// <summary>
	/// Last cake copy made by InstantiateCakeObject; OnGUI sets Settings.Instance.showEditName from
	/// whether it is non-null.
	/// </summary>
	GameObject selectedCake;
	/// <summary>
	/// Uniform scale that OnGUI writes to currentSelectedObj; each zoom button event steps it by
	/// 0.025, and it is clamped to 0.1 through 10.
	/// </summary>
	float scaleValue;
	/// <summary>
	/// The copy currently in the scene. It stays null until Update instantiates it from loadedObj,
	/// and each instantiate path destroys the previous copy before replacing it.
	/// </summary>
	GameObject currentSelectedObj;
	float oldScaleValue;
	GameObject satObj;
	public GUISkin skin;
	public Texture2D[] texSats;
	public Texture2D[] texCakes;
	public Texture2D texObjects;
	public Texture2D texObjectsActive;
	Rect rect_btn_objcets;
	Rect rect_slider_scale;
	public GameObject normalMangalyaan;
	public bool isMangalyaanSelected;
	
	GUIStyle styleMangalyaanBtn;
	
	Rect rect_btn_plus;
	Rect rect_btn_minus;
	Rect rect_cakegallery_group;
	
	float screenwidth;
	float screenheight;
	float originalScaleX=1.0f;
	
	public Texture2D mangalyaangalleryBG;
	public Texture2D cakesgalleryBG;
	
	private bool isScienceModel;
	
	string[] strSeparator = new string[] { "_" };
	Dictionary<string, float> objScaleDict = new Dictionary<string, float>();

	string filePath = System.IO.Directory.GetCurrentDirectory()+"/animal_sizes.txt";

	string[] Category = new string[] { "Satellites", "Greetings" };
	int selectedCategory = -1;
	
	Vector2 scrollPos = Vector2.zero;

	int satSelectedIndex = -1;

	/// <summary>
	/// Prefab taken from the downloaded asset dictionary by LoadModel. Its scale and rotation are
	/// the defaults copied onto each copy.
	/// </summary>
	GameObject loadedObj;

	public int galleryIndex = -1;
	bool isFirstTime = true;
	
	public int currentSatSelectedIndex = -1;
	public int currentSelectedIndex = -1;
	public int currentSelectedGalleryIndex = -1;
	/// <summary>
	/// Set in Start from objectToLoad; InstantiateSelectedObj switches on it to pick the satellite
	/// or cake path.
	/// </summary>
	public string currentObjToLoad = "Euglena";
	
	/// <summary>
	/// SmoothFollow found on the ARObject scene object in Awake; its target is pointed at the
	/// marker or at parentObj when a copy is made.
	/// </summary>
	SmoothFollow sf;
	
	
	public string objectToLoad = string.Empty;
	public string contentPath = string.Empty;
	GameObject imageTargetObject;
	Hashtable hTransform = new Hashtable();
	
	bool expandedObjects = false;
	
	Rect rect_gallery_group;
	
	Rect rect_gallery;
	Rect rect_gallery_satellites;



	/// <summary>
	/// Finish time handed to ObjHighlightController. CreateArrayListForcObj overwrites it with the
	/// JSON "finishtime"; otherwise it stays 10.
	/// </summary>
	float ft = 10f;
	/// <summary>
	/// Per-model lists of string dictionaries built from JSON in LoadModel and handed to the
	/// highlight, color-change and show/hide components of each science-model copy.
	/// </summary>
	ArrayList childList;
	ArrayList colorChangeList;
	ArrayList hiddenObjsList;
	/// <summary>
	/// Applied in manual mode. Get_New_manual_Rotation replaces these defaults from the JSON
	/// "manual_mode_transform" or from loadedObj.
	/// </summary>
	Vector3 new_manual_rotation = new Vector3(0f, 180f, 0f);
	Vector3 new_manual_position = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Board id from the host. A value of 1 gives image target "ImageTarget"+model, 8 or 9 add an
	/// "_8" suffix, and any other value leaves LoadModel's target name empty.
	/// </summary>
	public int state_board_id = 1;

	float btn_width = 120f;
	float btn_height = 37f;
	Rect r = new Rect(0f, 0f, 0f, 0f);
	float gal_width = 360f;
	float gal_height = 350f;
	int selectedIndex = -1;
	
	/// <summary>
	/// Sets the static Instance when the component object is constructed, so other scripts can call
	/// this controller through ObjectsController.Instance.
	/// </summary>
	private ObjectsController(){
		Instance = this;
	}
	/// <summary>
	/// Runs before Start, so originalScaleX and sf are set before any copy is made. If no object
	/// named ARObject exists, Find returns null and the .gameObject access throws.
	/// </summary>
	void Awake(){
		originalScaleX = parentObj.transform.localScale.x;
		
		// Find Smooth Follow Controller Here
		sf = GameObject.Find("ARObject").gameObject.GetComponent<SmoothFollow>();
	}

	void Start () 
	{
		screenwidth = CTools.GetVirtualScreenWidth();
		screenheight = CTools.GetVirtualScreenHeight();
		// Rects are in virtual screen units from CTools, matching the VirtualScreenScale that
		// OnGUI applies. With a virtual height of 800, for example, the zoom buttons start at y =
		// 680.
		rect_btn_objcets = new Rect(5f, CTools.GetVirtualScreenHeight()-(45f),192f, 37f);
		rect_btn_minus = new Rect(15f, screenheight-(120f), 110f, 110f);
		rect_btn_plus = new Rect(135f, screenheight-(120f), 110f, 110f);

		rect_slider_scale = new Rect(rect_btn_objcets.x+10f,CTools.GetVirtualScreenHeight()-rect_btn_objcets.height-(100f),140f,30f);

		//Get Name of Model
		objectToLoad = GetModelNameToLoad();
		// Each host getter falls back to a default when its JNI call throws: model "Ethene", an
		// empty content path, board 1, and empty marker info.
		contentPath = GetContentPath();
		state_board_id = GetBoardId();

		CMarkerHelpController.Instance.SetMarkerInfo(GetMarkerInfo());

		Debug.LogError ("----AR_Animals.ObjectsController->ModelName: " +objectToLoad+ ", contentPath: " +contentPath+ ", board_id: " +state_board_id);
		currentObjToLoad = objectToLoad;
		// LoadModel is a coroutine, so Start returns before the download finishes; loadedObj stays
		// null and InstantiateSelectedObj does nothing until it is set.
		StartCoroutine(LoadModel(contentPath, objectToLoad));

		styleMangalyaanBtn = GetMyStyle(texObjects, texObjectsActive);
	}
	
	/// <summary>
	/// Calls the static getModelToLoad on the host Java class, passing the current Activity; any
	/// exception is logged and "Ethene" is returned instead.
	/// </summary>
	string GetModelNameToLoad()
	{
		string modelName = "Ethene";
		AndroidJavaObject currentActivity = null;
		try {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				// The using blocks dispose the Java class references once the call returns.
				using (AndroidJavaClass cls = new AndroidJavaClass(Constants.DDE_CLASS)) 
				{
					modelName = cls.CallStatic<string>("getModelToLoad", currentActivity);
				}
			}
		} catch (Exception e) {
			Debug.LogException(e);
		}

		return modelName;
	}
	
	string GetContentPath()
	{
		string path = string.Empty;
		AndroidJavaObject currentActivity = null;
		try {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				using (AndroidJavaClass cls = new AndroidJavaClass(Constants.DDE_CLASS)) 
				{
					path = cls.CallStatic<string>("getContentPath", currentActivity);
				}
			}
		} catch (Exception e) {
			Debug.LogError("Android JNI Exception in call to getContentPath ()!");
			Debug.LogException(e);
		}
		
		return path;
	}
	
	int GetBoardId()
	{
		int id = 1;
		AndroidJavaObject currentActivity = null;
		try {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				using (AndroidJavaClass cls = new AndroidJavaClass(Constants.DDE_CLASS)) 
				{
					id = cls.CallStatic<int>("getBoardId", currentActivity);
				}
			}
		} catch (Exception e) {
			Debug.LogError("Android JNI Exception in call to getBoardId ()");
			Debug.LogException(e);
		}
		
		return id;
	}
	
	string GetMarkerInfo()
	{
		string info = string.Empty;
		AndroidJavaObject currentActivity = null;
		try {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				using (AndroidJavaClass cls = new AndroidJavaClass(Constants.DDE_CLASS)) 
				{
					info = cls.CallStatic<string>("getMarkerInfo", currentActivity);
				}
			}
		} catch (Exception e) {
			Debug.LogError("Android JNI Exception in call to getMarkerInfo ()");
			Debug.LogException(e);
		}
		
		return info;
	}

	/// <summary>
	/// Copies the skin's BtnStyle, so GetMyStyle can change backgrounds without altering the shared
	/// skin style.
	/// </summary>
	GUIStyle GetPlainStyle()
	{
		return new GUIStyle(skin.GetStyle("BtnStyle"));
	}
	
	GUIStyle GetMyStyle(Texture2D normaltex, Texture2D activetex)
	{
		GUIStyle mystyle = GetPlainStyle();
		mystyle.normal.background = normaltex;
		mystyle.active.background = activetex;
		return mystyle;
	}

	/// <summary>
	/// Works in two parts each frame. It first sets Settings.Instance.showTitle and title
	/// visibility from the copy's name, then creates a missing copy and places it according to
	/// manual mode and webcam availability.
	/// </summary>
	void Update () {
		if(currentSelectedObj) {
			// Names are tested in order: "fun", then "CAKE", then presentation state. A name
			// containing both "fun" and "CAKE" therefore takes the first branch.
			if(currentSelectedObj.name.Contains("fun")) {
				if(currentSelectedObj.name.Contains("MANGALYAAN") || currentSelectedObj.name.Contains("PSLV")) {
					GameObject obj = null;
					obj = currentSelectedObj as GameObject;
					// Requires MANGALYAAN and PSLV copies to carry a child named 3DText; without
					// one, .gameObject on the null result throws.
					GameObject titleObj = obj.transform.FindChild("3DText").gameObject;
					Settings.Instance.showTitle = true;
					if(titleObj.name == "3DText") {
						titleObj.SetActive(Settings.Instance.showText ? true : false);
					}
				} else {
					if(currentSelectedObj.name.Contains("ORBIT")) {
						Settings.Instance.showTitle = true;
					} else {
						Settings.Instance.showTitle = false;
					}
				}
			}else if(currentSelectedObj.name.Contains("CAKE")) {
				Settings.Instance.showTitle = false;
			}else if (!Settings.Instance.isInPresentation){
				GameObject obj = null;
				// The try/catch turns a missing 3DText child into obj staying null, which selects
				// the no-title branch below.
				try{
					obj = currentSelectedObj.transform.FindChild("3DText").gameObject;
				}catch{
				}
				if(obj){
					Settings.Instance.showTitle = true;
					bool ststus = (Settings.Instance.showText?true:false);
					Debug.Log("Status :"+ststus.ToString());
					if(ststus){
						currentSelectedObj.GetComponent<ObjHighlightController>().ShowAllTitles();
					}else{
						currentSelectedObj.GetComponent<ObjHighlightController>().hideAllTitles();
					}
				}else{
					Settings.Instance.showTitle = false;
				}
			}else {
				Settings.Instance.showTitle = false;
			}
		}
		
		// In manual mode a missing copy is made once setup has finished, using the manual
		// rotation. Following is switched off, and parentObj and the copy are pinned to their
		// manual local positions every frame.
		if(Settings.Instance.isInManualMode) {
			if(!Settings.Instance.isFirstTime) {
				if(currentSelectedObj == null) {
					InstantiateSelectedObj();
					if(currentSelectedObj != null) {
						currentSelectedObj.transform.localRotation = Quaternion.Euler(new_manual_rotation);
					}
				}
			}
			
			parentObj.GetComponent<SmoothFollow>().enabled = false;
			parentObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			if(currentSelectedObj != null) {
				currentSelectedObj.transform.localPosition = new_manual_position;
			}
		}
		
		if(Settings.Instance.isInManualMode && currentSelectedObj != null)
		{
			parentObj.GetComponent<SmoothFollow>().enabled = false;
			currentSelectedObj.transform.localPosition = new_manual_position;
		}else if(!Settings.Instance.isInManualMode && !Settings.Instance.noWebCam) {
			if(!Settings.Instance.isFirstTime) {
				if(currentSelectedObj == null) {
					InstantiateSelectedObj();
				}
			}
			parentObj.GetComponent<SmoothFollow>().enabled = true;
			
		}
		
		// Without a webcam outside manual mode, the copy is moved to local (-100, 100, 1000), away
		// from the anchor. With a webcam it follows the marker found by FindTargetToFollow and
		// sits at the local origin.
		if(!Settings.Instance.isInManualMode && Settings.Instance.noWebCam && currentSelectedObj != null)
		{
			currentSelectedObj.transform.localPosition = new Vector3(-100f, 100f, 1000f);
		}else if (!Settings.Instance.isInManualMode && !Settings.Instance.noWebCam && currentSelectedObj != null)
		{
			Transform itarget = FindTargetToFollow();
			parentObj.GetComponent<SmoothFollow>().enabled = true;
			// The target is reassigned every frame and becomes null whenever FindTargetToFollow
			// finds no marker.
			parentObj.GetComponent<SmoothFollow>().target = itarget;
			// Set Default pos here.
			currentSelectedObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}
	
	/// <summary>
	/// Manual mode uses the JSON-derived manual rotation; otherwise the copy takes the prefab's
	/// rotation back.
	/// </summary>
	public void ResetSelectedObjectRotation(bool manualMode)
	{
		if(currentSelectedObj==null)
			return;
	
		if(manualMode) {
			currentSelectedObj.transform.localRotation = Quaternion.Euler(new_manual_rotation);
		}else {
			currentSelectedObj.transform.localRotation = loadedObj.transform.localRotation;
		}
	}

	/// <summary>
	/// Marker names mirror those built in LoadModel. On board 1 with model Ethene, for example, it
	/// looks for "ImageTargetEthene(Clone)", because Instantiate appends "(Clone)" to the marker
	/// LoadModel creates. Manual mode and ColorMarker targets use the plain "ImageTarget".
	/// </summary>
	Transform FindTargetToFollow()
	{
		GameObject itarget = null;
		if(Settings.Instance.isInManualMode) {
			if(itarget == null) {
				itarget = GameObject.Find("ImageTarget");
			}
			return itarget.transform;
		}
		
		if(!Settings.Instance.ImageTargetName.Contains("ColorMarker")) {
			if(state_board_id == 1) {
				itarget = GameObject.Find("ImageTarget"+ loadedObj.name +"(Clone)");
			} else if(state_board_id == 8 || state_board_id == 9) {
				itarget = GameObject.Find("ImageTarget"+ loadedObj.name +"_8(Clone)");
			}
			Debug.Log("Not Color marker");
		}
		else {
			itarget = GameObject.Find("ImageTarget");
		}
		
		// Returns null when the marker does not exist yet, or when the board id is not 1, 8 or 9.
		return itarget != null ? itarget.transform : null;
	}
	
	/// <summary>
	/// Chooses by prefab name first. Names starting "fun_" go to the satellite or cake path chosen
	/// by currentObjToLoad, and other values make no copy; every other prefab is built as a science
	/// model.
	/// </summary>
	void InstantiateSelectedObj()
	{
		if(currentSelectedObj==null && loadedObj) {
			if(loadedObj.name.StartsWith("fun_")) {
				switch(currentObjToLoad)
				{
				case "fun_MANGALYAAN":
				case "fun_PSLV":
				case "fun_ORBIT":
					InstantiateSatObject();
					break;
				case "CAKE2_strawberry":
					InstantiateCakeObject();
					break;
				default:
					break;
				}
			}else
			{
				InstantiateScienceModel();
			}
		}
	}

	IEnumerator Wait() 
	{
		yield return new WaitForSeconds(0.05f);
	}
	
	void ChangeSettings(bool showQuestion, bool showText)
	{
	}
	
	/// <summary>
	/// Only the stopSound flag has an effect here.
	/// </summary>
	void ChangeSettings(bool showQuestion, bool showText, bool stopSound)
	{
		if(stopSound)
		{
			SoundController.Instance.StopSound();
		}
	}
	
	/// <summary>
	/// Applies the virtual-screen scaling first so the fixed Rects from Start map onto the real
	/// screen. Nothing is drawn while the GUI is hidden or camera mode is on.
	/// </summary>
	void OnGUI()
	{
		CTools.VirtualScreenScale ();
		if(!Settings.Instance.ShowGUI || Settings.Instance.ShowCamerMode) {
			return;
		}
		GUI.skin = skin;
		
		if(Settings.Instance.ShowGUI)
		{
			if(currentSelectedObj) {
				// RepeatButton returns true on each GUI event while held, so holding zooms
				// continuously; starting from 1.0, five such events give 1.125.
				if(GUI.RepeatButton(rect_btn_plus, string.Empty, "ZoomInStyle")){
					scaleValue += 0.025f;
				}
				
				if( GUI.RepeatButton(rect_btn_minus, string.Empty, "ZoomOutStyle")){
					scaleValue -= 0.025f;
				}
				// The clamp keeps the scale positive, so repeated zoom-out cannot flip or collapse
				// the model.
				scaleValue = Mathf.Clamp(scaleValue, 0.1f, 10f);
				// Copies whose names contain Image_Plane keep their own scale, although scaleValue
				// still changes.
				if((!currentSelectedObj.name.Contains("Image_Plane"))){
					currentSelectedObj.transform.localScale = new Vector3(scaleValue,scaleValue, scaleValue);
				}
			}
			oldScaleValue = scaleValue;
			
			if(currentSelectedObj) {
				Animation anim = currentSelectedObj.GetComponent<Animation>();
				
				bool scienceObject = false;
				if(anim) {
					scienceObject = (anim.clip.name.Contains("presentation") ? false : true);
				}
				
				Settings.Instance.showReplay = false;
			}
		}
		Settings.Instance.showEditName = selectedCake != null;
		
	}

	/// <summary>
	/// Draws a three-column selection grid of satellite thumbnails when galleryIndex is 0 or cake
	/// thumbnails when it is 1. Assigning galStyle's background changes the skin's shared
	/// GalleryStyle, which BeginGroup then draws with.
	/// </summary>
	void gui_gallery() 
	{
		Texture2D[] gallery=null;
		Rect galleryGroup = rect_gallery_group;
		GUIStyle galStyle = skin.GetStyle("GalleryStyle");
		if(galleryIndex == 0)
		{
			gallery = texSats;
			galleryGroup = rect_gallery_group;
			galStyle.normal.background = mangalyaangalleryBG;
		}
		if(galleryIndex == 1)
		{
			gallery = texCakes;
			galleryGroup = rect_cakegallery_group;
			galStyle.normal.background = cakesgalleryBG;
		}
		
		currentSelectedGalleryIndex = galleryIndex;
		
		GUI.BeginGroup(galleryGroup, string.Empty, "GalleryStyle");
		currentSelectedIndex = selectedIndex = 
			GUI.SelectionGrid(galleryIndex==0?rect_gallery_satellites:rect_gallery, selectedIndex, gallery, 3, skin.GetStyle("GridStyle"));
		GUI.EndGroup();
		// After a pick, the Mangalyaan and cake flags are cleared and the gallery collapses.
		// GUI.changed is reset so the same pick is handled only once.
		if(GUI.changed && selectedIndex > -1) 
		{
			GUI.changed = false;
			{
				Settings.Instance.isActiveMangalyaan = false;
				Settings.Instance.isActiveCake = false;
				if(galleryIndex == 0 && galleryIndex == 1) {
					galleryIndex = -1;
				}
				expandedObjects = false;
			}
		}
	}
	
	/// <summary>
	/// Centers a box on the virtual screen; on a 1280 by 800 screen, a 360 by 350 box starts at
	/// (460, 225).
	/// </summary>
	public Rect GetCenterRect(float width, float height)
	{
		return new Rect ((screenwidth - width) / 2,
		                 (screenheight - height)/2,width, height);
	}

	public void EditName()
	{
	}

	public void RotateCurrentObject() {
		if(currentSelectedObj != null) {
			// Adds 90 degrees around y over 1.5 seconds, so repeated calls stack the turns.
			iTween.RotateAdd(currentSelectedObj, iTween.Hash("y", 90f, "time", 1.5f));
		}
	}
	
	public void ReplayAnimation() {
		if(currentSelectedObj != null) {
			Animation anim = currentSelectedObj.animation;
			if(anim != null) {
				// A press while the clip is still playing does nothing. Otherwise the text is
				// hidden and the matching sound restarts.
				if(!anim.isPlaying) {
					anim.Play();
					Settings.Instance.showText = false;
					PlaySound(currentSelectedObj);
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the sound by exact clone name first, then by substring; the final flag is passed
	/// straight to SoundController. Names that match no branch play nothing.
	/// </summary>
	void PlaySound(GameObject currentObj)
	{
		if(currentObj.name == "fun_PSLV(Clone)") {
			SoundController.Instance.PlayGallarelSound(contentPath + "Sat/", "launch", true);
		}else if(currentObj.name == "PSLVanim_satellite(Clone)") {
			SoundController.Instance.PlayGallarelSound(contentPath + "Sat/", "dismantle", false);
		}else if(currentObj.name.Contains("fun_MANGALYAAN") || currentObj.name.Contains("Normal")) {
			SoundController.Instance.PlayGallarelSound(contentPath + "Sat/", "MangalYaandismantle", false);
		}else if(currentObj.name.Contains("fun_ORBIT")) {
			SoundController.Instance.PlayGallarelSound(contentPath + "Sat/", "Sat_Orbital_Sound", true);
		}
	}
	
	/// <summary>
	/// Clones loadedObj under parentObj at the prefab's scale, points sf at parentObj, replaces the
	/// previous copy, and seeds scaleValue from the clone's x scale. Because svalue is 0, nothing
	/// is subtracted.
	/// </summary>
	void InstantiateCakeObject()
	{
		ObjectInfoController.Instance.showInfo = false;

		// A non-cake copy is removed here together with its sound; the later check removes any
		// cake copy that remains.
		if(currentSelectedObj && !currentSelectedObj.name.Contains("Cake")) {
			DestroyCurrentSelectedObject ();
			ChangeSettings(false, false, true);
		}
		
		float svalue = 0f;
		SoundController.Instance.StopSound();
		
		// Created at the world origin, then reparented, with its local rotation reset to zero.
		selectedCake = Instantiate (loadedObj, Vector3.zero, Quaternion.identity) as GameObject;
		sf.target = parentObj.transform;
		
		selectedCake.transform.parent = parentObj.transform;
		selectedCake.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		selectedCake.transform.localScale = loadedObj.transform.localScale;
		
		if (currentSelectedObj) {
			DestroyCurrentSelectedObject ();
		}
		currentSelectedObj = selectedCake;
		Settings.Instance.trackable = parentObj.GetComponent<DefaultTrackableEventHandler>();
		isMangalyaanSelected = false;
		
		if(selectedCake != null) {
			oldScaleValue = scaleValue = (selectedCake.transform.localScale.x)-svalue;
		}
	}
	
	/// <summary>
	/// Shows the info panel, removes any previous copy and its sound, then clones loadedObj under
	/// parentObj with the prefab's rotation. It sets the label from the clone's name and starts
	/// that clone's sound.
	/// </summary>
	void InstantiateSatObject()
	{
		ObjectInfoController.Instance.showInfo = true;

		if(currentSelectedObj && !currentSelectedObj.name.Contains("satellite")) {
			DestroyCurrentSelectedObject ();
			ChangeSettings(false, false, true);
		}
		
		SoundController.Instance.StopSound();
		
		if (currentSelectedObj) {
			DestroyCurrentSelectedObject ();
		}
		
		float svalue = 0f;
		
		satObj = Instantiate (loadedObj, Vector3.zero, Quaternion.identity) as GameObject;
		// Scale is first copied from parentObj, then overwritten with a uniform scale taken from
		// the prefab's x; a prefab scale of (0.5, 0.4, 0.6) gives (0.5, 0.5, 0.5).
		satObj.transform.localScale = parentObj.transform.localScale;
		satObj.transform.parent = parentObj.transform;
		currentSelectedObj = satObj;
		Vector3 currScale = loadedObj.transform.localScale;
		svalue = currScale.x;
		Debug.Log("svalue :"+svalue.ToString());
		satObj.transform.localScale = new Vector3(svalue, svalue, svalue);
		satObj.transform.localRotation = Quaternion.Euler(new Vector3(loadedObj.transform.localRotation.eulerAngles.x,loadedObj.transform.localRotation.eulerAngles.y, loadedObj.transform.localRotation.eulerAngles.z));

		Settings.Instance.trackable = parentObj.GetComponent<DefaultTrackableEventHandler>();
		ObjectInfoController.Instance.SetLabelData(satObj.name);
		Settings.Instance.showText = false ;
		// Case-sensitive match on "Mangalyaan" in the clone's name.
		isMangalyaanSelected = (currentSelectedObj.name.Contains("Mangalyaan") ? true : false);

		
		if(satObj != null) {
			oldScaleValue = scaleValue = loadedObj.transform.localScale.x;
		}
		
		PlaySound(currentSelectedObj);
	}
	
	/// <summary>
	/// Fetches a dictionary of objects keyed by name: the model under its own name and, when
	/// present, the image target under itName. Models whose names contain "fun" skip the JSON step.
	/// </summary>
	IEnumerator LoadModel(string contentpath, string model)
	{
		Dictionary<string,GameObject> goDict = null;
		string itName = string.Empty;
		if (state_board_id == 1){
			itName = "ImageTarget"+ model;
		}else if(state_board_id == 8 || state_board_id == 9){
			itName = "ImageTarget"+ model + "_8";
		}
		GameObject obj = null;
		string jsonString = string.Empty;

		string folder = contentpath;
		// yield return StartCoroutine waits for the download to finish before goDict is read; the
		// delegate is how the result comes back.
		yield return StartCoroutine (AssetDownloadManager.Instance.DownloadMyAsset(folder, model, itName, delegate(Dictionary<string,GameObject> Value) {
			goDict = Value;
		}));

		if(!model.Contains("fun")) {
			yield return StartCoroutine(JsonLoader.Instance.LoadJson(folder, model, delegate(string Value) {
				jsonString = Value;
			}));
		}

		childList = new ArrayList();
		colorChangeList = new ArrayList();
		hiddenObjsList = new ArrayList();

		if (imageTargetObject){
			imageTargetObject = null;
		}
		// goDict must be non-null and hold the model key; goDict[model] below throws
		// KeyNotFoundException if that key is missing.
		if(goDict.ContainsKey(itName)){
			imageTargetObject = goDict[itName];
		}
		if(imageTargetObject){
			// Instantiating the marker gives it the "(Clone)" name that FindTargetToFollow
			// searches for.
			Instantiate(imageTargetObject, imageTargetObject.transform.localPosition, imageTargetObject.transform.localRotation);
			Settings.Instance.currentImagetObjName = itName;
		}

		if(loadedObj){
			loadedObj = null;
		}
		loadedObj = goDict[model];
		
		if(loadedObj && !loadedObj.name.Contains("fun")) {
			// Without JSON the lists stay empty and the manual transform keeps its defaults:
			// rotation (0, 180, 0) and position at the origin.
			if(jsonString != string.Empty) {
				childList = CreateArrayListForcObj(jsonString, loadedObj.name);
				colorChangeList = CreateArrayListColorObj(jsonString);
				hiddenObjsList = CreateArrayListHiddenObj(jsonString);
				Get_New_manual_Rotation(jsonString);
			}else {
				Debug.LogError("json not found: "+model);
			}
		}
	}
	
	/// <summary>
	/// Replaces any copy with a fresh clone at the prefab's scale. It seeds scaleValue and sets
	/// rotation and position for the current mode, then attaches the behaviour components that the
	/// JSON lists call for.
	/// </summary>
	void InstantiateScienceModel() {
		if(currentSelectedObj != null) {
			Destroy(currentSelectedObj);
			currentSelectedObj = null;
		}
		currentSelectedObj = Instantiate (loadedObj, Vector3.zero, Quaternion.identity) as GameObject;
		Debug.Log("loaded Obj name :"+loadedObj.name);
		// The target is looked up before parenting. In manual mode sf keeps whatever target it
		// already had.
		Transform itarget = FindTargetToFollow();
		currentSelectedObj.transform.parent = parentObj.transform;
		if(!Settings.Instance.isInManualMode)
		{
			sf.target = itarget;
		}

		currentSelectedObj.transform.localScale = loadedObj.transform.localScale;
		scaleValue = loadedObj.transform.localScale.x;
		
		if(!Settings.Instance.isInManualMode) {
			currentSelectedObj.transform.localRotation = loadedObj.transform.localRotation;
			currentSelectedObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		}else {
			currentSelectedObj.transform.localRotation = Quaternion.Euler(new_manual_rotation);
			currentSelectedObj.transform.localPosition = new_manual_position;
		}
		ObjHighlightController objh = null;
		ColorChangeController cc = null;
		ShowHideObjController sh = null;

		// Show/hide and color-change components are attached only when the JSON gave entries,
		// reusing any already on the clone; the highlight controller is attached every time.
		if(hiddenObjsList.Count > 0) {
			if(currentSelectedObj.GetComponent<ShowHideObjController>() == null) {
				sh = currentSelectedObj.AddComponent<ShowHideObjController>();
			}else {
				sh = currentSelectedObj.GetComponent<ShowHideObjController>();
			}
			sh.hideObjsList = hiddenObjsList;
		}
		if(colorChangeList.Count > 0) {
			if(currentSelectedObj.GetComponent<ColorChangeController>() == null) {
				cc = currentSelectedObj.AddComponent<ColorChangeController>();
			}else {
				cc = currentSelectedObj.GetComponent<ColorChangeController>();
			}
			cc.colorChangeObjList = colorChangeList;
		}

		if(currentSelectedObj.GetComponent<ObjHighlightController>() == null) { 
			objh = currentSelectedObj.AddComponent<ObjHighlightController>();
		}else {
			objh = currentSelectedObj.GetComponent<ObjHighlightController>();
		}
		objh.objList = childList;
		objh.finishtime = ft;
		Settings.Instance.isScienceModel = true;
	}

	/// <summary>
	/// Each "color_change_objects" entry becomes a dictionary of objname, time and newcolor. The
	/// (string) casts require JSON string values, such as "time": "2.5" rather than 2.5, or they
	/// throw.
	/// </summary>
	ArrayList CreateArrayListColorObj(string js) {
		ArrayList list = new ArrayList();

		JsonData json_animation = JsonMapper.ToObject(js);
		IDictionary idUnity = json_animation;
		if(idUnity.Contains("color_change_objects")) {
			int length_color_change_objects = json_animation["color_change_objects"].Count;
			
			for (int k = 0; k < length_color_change_objects; k++) {
				Dictionary<string, string> dict_color_change_objects = new Dictionary<string, string>();
				
				dict_color_change_objects.Add ("objname", (string)json_animation["color_change_objects"][k]["objname"]);
				dict_color_change_objects.Add ("time", (string)json_animation["color_change_objects"][k]["time"]);
				dict_color_change_objects.Add ("newcolor", (string)json_animation["color_change_objects"][k]["newcolor"]);
				
				list.Add (dict_color_change_objects);
			}
		}
		return list;
	}

	/// <summary>
	/// Same shape as the color list, but reads "hidden_objs" entries with objname, time and scale.
	/// </summary>
	ArrayList CreateArrayListHiddenObj(string js) {
		ArrayList list = new ArrayList();
		
		JsonData json_animation = JsonMapper.ToObject(js);
		IDictionary idUnity = json_animation;
		string hiddenobjtag = "hidden_objs";
		if(idUnity.Contains(hiddenobjtag)) {
			int length_hidden_objs = json_animation[hiddenobjtag].Count;
			
			for (int k = 0; k < length_hidden_objs; k++) {
				Dictionary<string, string> dict_color_change_objects = new Dictionary<string, string>();
				
				dict_color_change_objects.Add ("objname", (string)json_animation[hiddenobjtag][k]["objname"]);
				dict_color_change_objects.Add ("time", (string)json_animation[hiddenobjtag][k]["time"]);
				dict_color_change_objects.Add ("scale", (string)json_animation[hiddenobjtag][k]["scale"]);
				
				list.Add (dict_color_change_objects);
			}
		}
		return list;
	}

	/// <summary>
	/// Reads "finishtime" into ft and the array stored under the prefab's own name. There is no key
	/// check here, so the JSON must contain both.
	/// </summary>
	ArrayList CreateArrayListForcObj(string js, string objName) {
		ArrayList list = new ArrayList();
		
		JsonData json_animation = JsonMapper.ToObject(js);
		ft = float.Parse(json_animation["finishtime"].ToString());
		int count = json_animation[objName].Count;
		Debug.Log("Dictcount :"+count.ToString());
		for(int m=0; m<count; m++)
		{
			int innerCount = json_animation[objName][m].Count;
			
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add ("objname", (string)json_animation[objName][m]["objname"]);
			dict.Add ("time", (string)json_animation[objName][m]["time"]);

			list.Add (dict);
		}
		return list;
	}

	/// <summary>
	/// The first "manual_mode_transform" entry holds comma-separated strings; position "0,-0.5,0"
	/// with rotation "0,180,0" gives position (0, -0.5, 0) and rotation (0, 180, 0). Each string
	/// needs at least three parts. Without the key, the prefab's rotation and the origin are used.
	/// </summary>
	void Get_New_manual_Rotation(string js) {
		JsonData json_animation = JsonMapper.ToObject(js);
		IDictionary idUnity = json_animation;
		String[] split_tag = new String[] { "," };
		if(idUnity.Contains("manual_mode_transform")) {
			string position_value= (string)json_animation["manual_mode_transform"][0]["position"];
			string rotation_value = (string)json_animation["manual_mode_transform"][0]["rotation"];
			string[] rotation_val_split = rotation_value.Split(split_tag, StringSplitOptions.None);
			string[] position_val_split = position_value.Split(split_tag, StringSplitOptions.None);

			// Read in the invariant culture, as the JSON writes them, whatever the device's locale.
			float x_rot = float.Parse(rotation_val_split[0].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			float y_rot = float.Parse(rotation_val_split[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			float z_rot = float.Parse(rotation_val_split[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			float x_pos = float.Parse(position_val_split[0].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			float y_pos = float.Parse(position_val_split[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			float z_pos = float.Parse(position_val_split[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			new_manual_rotation = new Vector3(x_rot, y_rot, z_rot);
			new_manual_position = new Vector3(x_pos, y_pos, z_pos);
		}else {
			new_manual_rotation = loadedObj.transform.localRotation.eulerAngles;
			new_manual_position = new Vector3(0f, 0f, 0f);
		}
	}
	
	/// <summary>
	/// Puts the anchor back at its local origin with no rotation.
	/// </summary>
	public void ResetParentObj()
	{
		parentObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		parentObj.transform.localRotation = Quaternion.identity;
	}
	/// <summary>
	/// Sound is stopped even when there is no copy to destroy.
	/// </summary>
	private void DestroyCurrentSelectedObject()
	{
		if(currentSelectedObj) {
			Destroy(currentSelectedObj);
			currentSelectedObj = null;
		}
		SoundController.Instance.StopSound();
	}
	
	public void ChangeMangalyaanObject()
	{
	}

	/// <summary>
	/// Opens the marker help, then restarts the highlight, color-change and show/hide sequences,
	/// stopping the color change before starting it again. It needs an ObjHighlightController on
	/// the copy; InstantiateScienceModel attaches one, while the satellite and cake paths here add
	/// none.
	/// </summary>
	public void PlayModelPresentation()
	{
		Debug.LogError ("WHO CALLED ME ?");
		CMarkerHelpController.Instance.OnClick_BtnHelp ();

		if(currentSelectedObj) {
			currentSelectedObj.GetComponent<ObjHighlightController>().hideAllTitles();
			currentSelectedObj.GetComponent<ObjHighlightController>().StartSequence();

			if(currentSelectedObj.GetComponent<ColorChangeController>() != null) {
				currentSelectedObj.GetComponent<ColorChangeController>().StopColorChange();
				currentSelectedObj.GetComponent<ColorChangeController>().StartColorChangeSequence();
			}

			if(currentSelectedObj.GetComponent<ShowHideObjController>() != null) {
				currentSelectedObj.GetComponent<ShowHideObjController>().StartShowHideSequence();
			}
		}
	}
	
	/// <summary>
	/// Stops sound, hides titles and ends each running sequence; show/hide state is reset rather
	/// than just stopped.
	/// </summary>
	public void StopModelPresentation()
	{
		if(currentSelectedObj) {
			SoundController.Instance.StopSound();
			currentSelectedObj.GetComponent<ObjHighlightController>().hideAllTitles();
			currentSelectedObj.GetComponent<ObjHighlightController>().StopPresentation();
			
			if(currentSelectedObj.GetComponent<ColorChangeController>() != null) {
				currentSelectedObj.GetComponent<ColorChangeController>().StopColorChange();
			}
			
			if(currentSelectedObj.GetComponent<ShowHideObjController>() != null) {
				currentSelectedObj.GetComponent<ShowHideObjController>().ResetHideSettings();
			}
			Settings.Instance.showText = false ;
		}
	}

	void OnDisable()
	{
	}
}
