// The AR science viewer's scene, AR_Animals: what its scripts find by name or are handed in the inspector. Textures are blank placeholders named for `press`.
using UnityEngine;

/// <summary>
/// Each builder makes its scene's objects afresh with new GameObject calls and looks nothing up, so
/// running one twice leaves two of every object.
/// </summary>
public static class ARAnimalsScene
{
	/// <summary>
	/// Makes a new texture of the given size, 128 by 128 when none is given, and names it so the
	/// scripts' texture fields can be told apart.
	/// </summary>
	static Texture2D Tex(string name, int width = 128, int height = 128)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// Returns the normal texture at index 0 and its "Active" variant at index 1, both 192 by 148;
	/// for example, Pair("CaptureBtn") gives CaptureBtn and CaptureBtnActive.
	/// </summary>
	static Texture2D[] Pair(string name)
	{
		return new[] { Tex(name, 192, 148), Tex(name + "Active", 192, 148) };
	}

	public static void Build()
	{
		// One skin instance is handed to ObjectsController, Settings, ObjectInfoController and
		// EditCakeText, so a change to it shows in all four.
		GUISkin skin = new GUISkin { name = "ARSkin" };

		GameObject arCamera = new GameObject("ARCamera");
		arCamera.tag = "MainCamera";
		arCamera.transform.position = new Vector3(0, 0, -10);
		arCamera.AddComponent<ComponentFactoryStarterBehaviour>();
		arCamera.AddComponent<QCARBehaviour>();
		arCamera.AddComponent<DataSetLoadBehaviour>().enabled = false;
		arCamera.AddComponent<DefaultInitializationErrorHandler>();
		// The orbit stays disabled. Its target is set once ARObject exists, and Settings is handed
		// the same component as tbdoScript.
		TBDragOrbit orbit = arCamera.AddComponent<TBDragOrbit>();
		orbit.enabled = false;

		GameObject arObject = new GameObject("ARObject");
		arObject.AddComponent<SmoothFollow>();
		orbit.target = arObject.transform;

		GameObject imageTarget = new GameObject("ImageTarget");
		// The image target tracks the trackable named ColorMarker.
		imageTarget.AddComponent<ImageTargetBehaviour>().mTrackableName = "ColorMarker";
		imageTarget.AddComponent<DefaultTrackableEventHandler>();

		GameObject controllers = new GameObject("Controllers");
		ObjectsController objects = controllers.AddComponent<ObjectsController>();
		objects.parentObj = arObject;
		objects.skin = skin;
		objects.texObjects = Tex("ObjectsBtn");
		objects.texObjectsActive = Tex("ObjectsBtnActive");

		Settings settings = controllers.AddComponent<Settings>();
		settings.skin = skin;
		settings.tbdoScript = orbit;
		settings.ImageTarget = imageTarget;
		// This is fetched back from ARCamera, so it is the handler instance added there earlier,
		// and ARCamera must be built before Settings.
		settings.diehScript = arCamera.GetComponent<DefaultInitializationErrorHandler>();
		settings.texBtnBack = Tex("BackBtn", 184, 74);
		settings.texARModeBtn = Tex("ARModeBtn");
		settings.texNoARModeBtn = Tex("NoARModeBtn");
		settings.RotateTex = Tex("RotateBtn");
		settings.ManualTex = Tex("ManualBtn");
		settings.arTex = Tex("ARBtn");
		settings.InfoImage = Tex("InfoImage", 1880, 1012);
		// Each of the four button arrays holds the normal texture and then the active one.
		settings.btnTexCapture = Pair("CaptureBtn");
		settings.btnTexOptions = Pair("OptionsBtn");
		settings.btnTexCake = Pair("PresentationBtn");
		settings.btnTexReset = Pair("ResetBtn");

		controllers.AddComponent<AudioSource>();
		// GetComponent finds the AudioSource added on the line above; if those two lines were
		// swapped, the sound controller would get null.
		controllers.AddComponent<SoundController>().audioSource = controllers.GetComponent<AudioSource>();
		controllers.AddComponent<JsonLoader>();
		controllers.AddComponent<AssetDownloadManager>();
		controllers.AddComponent<MobileScreenCapture>();
		controllers.AddComponent<VUForiaCameraOptions>();
		controllers.AddComponent<CMarkerHelpController>();
		controllers.AddComponent<CWaterMarkController>().texWaterMark = Tex("WaterMark", 280, 80);
		controllers.AddComponent<ObjectInfoController>().skin = skin;

		// The cake the name dialog writes on.
		GameObject cake = new GameObject("Cake02_strawberry");
		// The cake is its own root object, not a child of Controllers, and EditCakeText reaches it
		// through parent.
		EditCakeText cakeText = controllers.AddComponent<EditCakeText>();
		cakeText.parent = cake;
		cakeText.skin = skin;
		cakeText.texOk = Tex("OkBtn", 96, 48);
		cakeText.texOkActive = Tex("OkBtnActive", 96, 48);
		cakeText.texCancel = Tex("CancelBtn", 96, 48);
		cakeText.texCancelActive = Tex("CancelBtnActive", 96, 48);
		cakeText.texMat = new Material[4];
		// Four Diffuse materials are named from the loop index: i = 0 gives "CakeText0" + 1, that
		// is CakeText01, and i = 3 gives CakeText04.
		for (int i = 0; i < 4; i++) cakeText.texMat[i] = new Material(Shader.Find("Diffuse")) { name = "CakeText0" + (i + 1) };
	}

	/// <summary>The scene for a captured picture: the picture, and Back, Upload and Share.</summary>
	public static void BuildAnnotation()
	{
		new GameObject("Location").AddComponent<CLocation>();
		// The picture is a separate object whose GUITexture is handed to the editor, along with a
		// 640 by 360 sample texture.
		CEditImage editor = new GameObject("EditImage").AddComponent<CEditImage>();
		editor.guitexture = new GameObject("Picture").AddComponent<GUITexture>();
		editor.mockTexture = Tex("SamplePicture", 640, 360);
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasGroup>();
		// Each button is a child of the canvas and calls the matching editor method when clicked.
		Button("BtnBack", canvas.transform, editor.OnClick_Btn_Back);
		Button("BtnUpload", canvas.transform, editor.OnClick_Btn_Upload);
		Button("BtnShare", canvas.transform, editor.OnClick_Btn_Share);
	}

	static void Button(string name, Transform parent, System.Action onClick)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the new object's local position, rotation and scale as created,
		// instead of preserving its world pose under the parent.
		go.transform.SetParent(parent, false);
		go.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(onClick);
	}
}
