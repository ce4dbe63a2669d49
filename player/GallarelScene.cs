// The gallery and 3D viewer's scene, Gallarel3DScene: the gallery's canvases and controllers, their inspector references and the
// scene's button wiring. Art is a blank placeholder.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build makes the gallery scene's objects from scratch, top to bottom. It calls BuildViewer, which
/// calls BuildViews, and each step fills in fields that later steps read. Running it twice leaves
/// two of every object; only the store's product list is cleared first.
/// </summary>
public static class GallarelScene
{
	/// <summary>
	/// Makes a named object under parent, or at the root when parent is null. Passing false to
	/// SetParent keeps its local transform as created. It then sets its own active flag; an object
	/// under an inactive parent stays inactive in the hierarchy.
	/// </summary>
	static GameObject Node(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Every canvas made here starts as an inactive root with a Canvas and a CanvasGroup, so it
	/// stays hidden until something activates it.
	/// </summary>
	static GameObject Canvas(string name)
	{
		GameObject go = Node(name, null, false);
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasGroup>();
		return go;
	}

	/// <summary>
	/// Makes an active child holding one new component of type T and returns that component. For
	/// RectTransform, Unity turns the object's Transform into a RectTransform.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Returns the Button so that callers can also store it in a controller's field.
	/// </summary>
	static Button Button(string name, Transform parent, Action onClick)
	{
		Button b = Add<Button>(name, parent);
		b.onClick.AddListener(onClick);
		return b;
	}

	public static void Build()
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		// The GUIController and its Camera sit on the same tagged object; BuildViewer later adds
		// the viewer's components there too.
		GUIController gui = mainCamera.AddComponent<GUIController>();
		gui.mainCamera = mainCamera.AddComponent<Camera>();

		new GameObject("Location").AddComponent<CLocation>();
		new GameObject("Coroutiner").AddComponent<Coroutiner>();
		// The CanvasManager collects every canvas and panel reference made below, and several
		// buttons call its methods.
		CanvasManager canvases = new GameObject("CanvasManager").AddComponent<CanvasManager>();

		GameObject home = Canvas("HomeCanvas");
		HomeController homeController = home.AddComponent<HomeController>();
		Button("BtnGallery", home.transform, homeController.OnClick_Goto_Gallery);
		Button("BtnARDemo", home.transform, homeController.OnClick_ARDemo_Video);
		Button("BtnInt3DDemo", home.transform, homeController.OnClick_Int3DDemo_Video);
		// Buy is the only home button the controller keeps a reference to.
		homeController.btnBuy = Button("BtnBuy", home.transform, homeController.OnClick_BuyNow);
		Button("BtnShare", home.transform, homeController.OnClick_Share);
		Button("BtnRate", home.transform, homeController.OnClick_Rate);
		Button("BtnFeedback", home.transform, homeController.OnClick_Feedback);
		Button("BtnSuggest", home.transform, homeController.OnClick_SuggestModel);
		Button("BtnProblem", home.transform, homeController.OnClick_ReportProblem);
		canvases.HomeCanvas = home;

		// Unlike the canvases from Canvas, the menu is created active and has no CanvasGroup.
		GameObject menu = Node("MenuCanvas", null);
		menu.AddComponent<Canvas>();
		CElabController elab = new GameObject("ElabController").AddComponent<CElabController>();
		elab.MenuCanvas = menu;
		// Resources.Load returns null when no asset exists at the path, which leaves the prefab
		// field null.
		elab.SubjectPrefab = (GameObject)Resources.Load("Gallery/SubjectButton", typeof(GameObject));
		elab.ModelPrefab = (GameObject)Resources.Load("Gallery/ModelButton", typeof(GameObject));
		GameObject subjects = Node("SubjectsPanel", menu.transform);
		elab.SubjectsPanelAnimator = subjects.AddComponent<Animator>();
		Button("BtnGallery", subjects.transform, elab.OnClick_Gallery_Button);
		// ScrollContent holds the GameObject of a RectTransform child of the subjects panel.
		elab.ScrollContent = Add<RectTransform>("Content", subjects.transform).gameObject;
		GameObject models = Node("ModelsPanel", menu.transform);
		elab.ModelsPanelAnimator = models.AddComponent<Animator>();
		elab.SelectedSubject = Add<Text>("SelectedSubject", models.transform);
		Button("BtnClose", models.transform, elab.OnClick_Close_ModelsPanel);
		Button("BtnBack", models.transform, elab.OnClick_Back_ModelsPanel);
		// Unlock opens the product info canvas through the CanvasManager; that canvas's Close
		// button hides it again.
		Button("BtnUnlock", models.transform, canvases.ShowProductInfoCanvas);
		elab.ModelsScrollView = Add<ScrollRect>("ModelsScrollView", models.transform);
		elab.ModelScrollContent = Add<RectTransform>("Content", elab.ModelsScrollView.transform).gameObject;

		GameObject intro = Canvas("IntroCanvas");
		IntroController introController = intro.AddComponent<IntroController>();
		introController.editName = Add<InputField>("EditName", intro.transform);
		introController.editSchool = Add<InputField>("EditSchool", intro.transform);
		introController.editCountry = Add<InputField>("EditCountry", intro.transform);
		introController.editRFCode = Add<InputField>("EditRFCode", intro.transform);
		introController.toggleGroup = Add<ToggleGroup>("Pages", intro.transform);
		Toggle[] pages = new Toggle[4];
		for (int i = 0; i < 4; i++)
		{
			// The loop names the toggles Page1 to Page4 and joins each one to the Pages group. The
			// group's object is also their parent.
			pages[i] = Add<Toggle>("Page" + (i + 1), introController.toggleGroup.transform);
			pages[i].group = introController.toggleGroup;
		}
		// Page1 is switched on after all four have joined the group, so the group starts with that
		// page chosen.
		pages[0].isOn = true;
		introController.pageind1 = pages[0];
		introController.pageind2 = pages[1];
		introController.pageind3 = pages[2];
		introController.pageind4 = pages[3];
		Button("BtnSubmit", intro.transform, introController.OnClick_Btn_Submit);
		canvases.IntroCanvas = intro;

		GameObject msgBox = Canvas("MsgBoxCanvas");
		MsgBoxController box = msgBox.AddComponent<MsgBoxController>();
		box.panel = Node("Panel", msgBox.transform);
		box.Message = Add<Text>("Message", box.panel.transform);
		box.BtnOk = Button("BtnOk", box.panel.transform, box.OnClick_Btn_OK);
		box.BtnCancel = Button("BtnCancel", box.panel.transform, box.OnClick_Btn_Cancel);
		// The fill image sits inside a ProgressBar node, two levels below the panel.
		box.FillBar = Add<Image>("FillBar", Node("ProgressBar", box.panel.transform).transform);
		canvases.MsgBoxCanvas = msgBox;

		GameObject feedback = Canvas("FeedbackCanvas");
		FeedbackController feedbackController = feedback.AddComponent<FeedbackController>();
		feedbackController.Icon = Add<Image>("Icon", feedback.transform);
		feedbackController.TitleText = Add<Text>("Title", feedback.transform);
		feedbackController.msgInput = Add<InputField>("MsgInput", feedback.transform);
		// Three named sprites are made for the feedback dialog's icon choices.
		feedbackController.iconFeedback = new Sprite { name = "IconFeedback" };
		feedbackController.iconSuggestModel = new Sprite { name = "IconSuggestModel" };
		feedbackController.iconReportProblem = new Sprite { name = "IconReportProblem" };
		Button("BtnSubmit", feedback.transform, feedbackController.OnClick_Submit);
		Button("BtnCancel", feedback.transform, feedbackController.OnClick_Cancel);
		canvases.FeedbackCanvas = feedback;

		GameObject product = Canvas("ProductInfoCanvas");
		ProductInfoController productController = product.AddComponent<ProductInfoController>();
		Button("BtnMonthly", product.transform, productController.OnClick_btn_buy_monthly);
		Button("BtnYearly", product.transform, productController.OnClick_btn_buy_yearly);
		Button("BtnReferNow", product.transform, productController.OnClick_btn_refer_now);
		// Close on the product canvas goes to the CanvasManager, not to the product controller.
		Button("BtnClose", product.transform, canvases.HideProductInfoCanvas);
		canvases.ProductInfoCanvas = product;

		GameObject panels = Canvas("PanelsCanvas");
		// The panels canvas and its Left and Right panels must be set before BuildViewer, which
		// reads all three from the CanvasManager.
		canvases.PanelsCanvas = panels;
		canvases.LeftPanel = Node("LeftPanel", panels.transform);
		canvases.RightPanel = Node("RightPanel", panels.transform);
		BuildViewer(mainCamera, gui, canvases);

		// The lesson player's parts.
		GameObject app = new GameObject("App");
		app.AddComponent<CCharController>();
		app.AddComponent<MakeTTF>();
		app.AddComponent<OrderManager>();
		app.AddComponent<MouseWatch>();
		BusyManager busy = new GameObject("BusyManager").AddComponent<BusyManager>();
		// The busy camera is an inactive root, so its status text child is inactive in the
		// hierarchy until the camera object is turned on.
		busy.busyCam = Node("BusyCamera", null, false);
		busy.busyCam.AddComponent<Camera>();
		busy.statusMsg = Add<TTFText>("StatusText", busy.busyCam.transform);

		// The store's products, as the plug-in's settings list them.
		UM_InAppPurchaseManager.Products.Clear();
		// Prices are stored as strings, together with their currency code.
		UM_InAppPurchaseManager.Products.Add(new UM_InAppProduct { id = IAPPProducts.PRODUCT_YEARLY, Title = "All 3D models for a year",
			Description = "All 300+ 3D models, one year", ActualPrice = "1999.00", CurrencyCode = "INR" });
		UM_InAppPurchaseManager.Products.Add(new UM_InAppProduct { id = IAPPProducts.PRODUCT_MONTHLY, Title = "All 3D models for a month",
			Description = "All 300+ 3D models, one month", ActualPrice = "249.00", CurrencyCode = "INR" });
	}

	static Toggle Toggle(string name, Transform parent, Action<bool> onChange)
	{
		Toggle t = Add<Toggle>(name, parent);
		// A null handler registers nothing; the 3D view and tweens-off toggles are made this way.
		if (onChange != null) t.onValueChanged.AddListener(onChange);
		return t;
	}

	/// <summary>The 3D viewer on the main camera: its controller, orbit, tool handler, panels, sounds, hints and gestures.</summary>
	static void BuildViewer(GameObject mainCamera, GUIController gui, CanvasManager canvases)
	{
		mainCamera.transform.position = new Vector3(0, 0, -10);
		gui.tbOrbit = mainCamera.AddComponent<TBDragOrbit>();
		gui.mainController = mainCamera.AddComponent<CMainController>();
		// The main controller and the bounding box controller are added disabled.
		gui.mainController.enabled = false;
		// GUIHandler is a child of the camera, so it moves with the camera.
		gui.guihandler = Add<TTGUIHandler>("GUIHandler", mainCamera.transform);
		gui.boundingBoxController = mainCamera.AddComponent<CBoundingBoxController>();
		gui.boundingBoxController.enabled = false;
		gui.boundingBoxController.lineMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "BoxLine" };
		mainCamera.AddComponent<AudioManager>();
		mainCamera.AddComponent<CCamController>().skin = new GUISkin { name = "CamSkin" };
		// This title canvas is created active and separate from the canvases made by Canvas.
		GameObject titles = new GameObject("Canvas");
		titles.AddComponent<Canvas>();
		DrawVectorLine lines = titles.AddComponent<DrawVectorLine>();
		lines.lineMat = new Material(Shader.Find("Unlit/Texture")) { name = "TitleLine" };
		lines.titleMaterial = new Material(Shader.Find("Diffuse")) { name = "TitleText" };
		lines.labelSkin = new GUISkin { name = "LabelSkin" };

		// The older titles tool, kept in the scene but inactive.
		DrawLine legacy = Node("LegacyTitles", null, false).AddComponent<DrawLine>();
		legacy.Cam = gui.mainCamera;
		legacy.lineMat = lines.lineMat;
		legacy.labelSkin = lines.labelSkin;
		legacy.textObj = (GameObject)Resources.Load("Viewer/TitleText", typeof(GameObject));

		// The analysis view, hidden until a part is analyzed.
		AppManager appManager = new GameObject("AppManager").AddComponent<AppManager>();
		// The lights and the analyze root are both inactive roots.
		appManager.appLights = Node("AnalyzeLights", null, false);
		GameObject analyze = Node("AppAnalyze", null, false);
		analyze.AddComponent<CAnalyze>();
		analyze.AddComponent<SkyboxOptions>();
		appManager.app_analyze = analyze;
		new GameObject("FingerGestures").AddComponent<FingerGestures>();

		// Two sound themes, each with a clip for every action.
		AudioThemes themes = mainCamera.AddComponent<AudioThemes>();
		// With t = 1 and 2, this makes Theme1 and Theme2. Each gets one AudioSource child per enum
		// value below COUNT, named after that value; a value named Analyze, for example, gives a
		// child named Analyze with the clip Theme2_Analyze. Theme1 is added to setlist at index 0
		// and Theme2 at index 1.
		for (int t = 1; t <= 2; t++)
		{
			GameObject theme = Node("Theme" + t, null);
			for (int i = 0; i < (int)AudioThemes.EnumAudioType.COUNT; i++)
			{
				string clip = ((AudioThemes.EnumAudioType)i).ToString();
				Add<AudioSource>(clip, theme.transform).clip = new AudioClip { name = "Theme" + t + "_" + clip, length = 0.5f };
			}
			themes.setlist.Add(theme);
		}

		GameObject left = canvases.LeftPanel;
		left.AddComponent<Animator>();
		// Each navigator is a child of the panels canvas, not of its panel. It holds its own
		// Animator and is handed the panel it opens.
		LeftPanelNavigator leftNavigator = Add<LeftPanelNavigator>("LeftNavigator", canvases.PanelsCanvas.transform);
		leftNavigator.gameObject.AddComponent<Animator>();
		leftNavigator.leftPanel = left;
		Button("BtnOpen", leftNavigator.transform, leftNavigator.OnClick);
		GameObject right = canvases.RightPanel;
		right.AddComponent<Animator>();
		RightPanelNavigator rightNavigator = Add<RightPanelNavigator>("RightNavigator", canvases.PanelsCanvas.transform);
		rightNavigator.gameObject.AddComponent<Animator>();
		rightNavigator.panel = right;
		Button("BtnOpen", rightNavigator.transform, rightNavigator.OnClick);

		UnityUIAdapter ui = mainCamera.AddComponent<UnityUIAdapter>();
		ui.guicontroller = gui;
		// The left panel's tools each pair a toggle with an undo button, except Reset. These
		// toggles get no ToggleGroup, so each turns on and off independently.
		Toggle("TglTakeApart", left.transform, ui.OnToggle_TakeApart);
		Button("BtnTakeApartUndo", left.transform, ui.OnUndo_TakeApart);
		Toggle("TglTitle", left.transform, ui.OnToggle_Title);
		Button("BtnTitleUndo", left.transform, ui.OnUndo_Title);
		Toggle("TglGlassy", left.transform, ui.OnToggle_Glassy);
		Button("BtnGlassyUndo", left.transform, ui.OnUndo_Glassy);
		Toggle("TglBreakUp", left.transform, ui.OnToggle_BreakUp);
		Button("BtnBreakUpUndo", left.transform, ui.OnUndo_BreakUp);
		Toggle("TglHide", left.transform, ui.OnToggle_Hide);
		Button("BtnHideUndo", left.transform, ui.OnUndo_Hide);
		Toggle("TglHighlight", left.transform, ui.OnToggle_Highlight);
		Button("BtnHighlightUndo", left.transform, ui.OnUndo_Highlight);
		Toggle("TglAnalyze", left.transform, ui.OnToggle_Analyze);
		Button("BtnAnalyzeUndo", left.transform, ui.OnUndo_Analyze);
		Toggle("TglReset", left.transform, ui.OnToggle_Reset);
		Button("BtnSuggestUs", right.transform, ui.OnClick_SuggestUs);

		GameObject settings = Canvas("SettingsCanvas");
		canvases.SettingsCanvas = settings;
		Button("BtnSettings", canvases.PanelsCanvas.transform, canvases.OnClickSettings);
		Button("BtnClose", settings.transform, canvases.OnCloseSettings);
		// The six quality toggles are not grouped, so their handlers alone decide which of them
		// stay on.
		ui.tglFastest = Toggle("TglFastest", settings.transform, ui.OnSettingsToggle_Fastest);
		ui.tglFast = Toggle("TglFast", settings.transform, ui.OnSettingsToggle_Fast);
		ui.tglGood = Toggle("TglGood", settings.transform, ui.OnSettingsToggle_Good);
		ui.tglSimple = Toggle("TglSimple", settings.transform, ui.OnSettingsToggle_Simple);
		ui.tglBeautiful = Toggle("TglBeautiful", settings.transform, ui.OnSettingsToggle_Beautiful);
		ui.tglFantastic = Toggle("TglFantastic", settings.transform, ui.OnSettingsToggle_Fantastic);
		ui.tglAdvanced = Toggle("TglAdvanced", settings.transform, ui.OnSettingsToggle_Advanced);
		ui.tglBasic = Toggle("TglBasic", settings.transform, ui.OnSettingsToggle_Basic);
		ui.tglTweensOn = Toggle("TglTweensOn", settings.transform, ui.OnSettingsAnimations_On);
		// The tweens-off toggle has no handler. Because it shares a group with tweens-on, choosing
		// it turns tweens-on off, and that change raises OnSettingsAnimations_On with false.
		ui.tglTweensOff = Toggle("TglTweensOff", settings.transform, null);
		// Advanced and Basic form one choice, and the two tween toggles another.
		Group(settings, ui.tglAdvanced, ui.tglBasic);
		Group(settings, ui.tglTweensOn, ui.tglTweensOff);

		// BuildViews comes after the adapter exists because it wires the adapter's handlers and
		// fills its pen and eraser fields.
		BuildViews(mainCamera, gui, canvases, ui);

		HelpPanelController help = new GameObject("HelpPanel").AddComponent<HelpPanelController>();
		help.btnTouchDrag = Button("BtnTouchDragHint", help.transform, help.OnClick_Btn_Close);
		help.btnTouch = Button("BtnTouchHint", help.transform, help.OnClick_Btn_Close);
		// Both hint buttons start hidden, and either one closes the help through the same handler.
		help.btnTouchDrag.gameObject.SetActive(false);
		help.btnTouch.gameObject.SetActive(false);
	}

	static Sprite Sprite(string name) { return new Sprite { name = name }; }

	/// <summary>A ToggleGroup on the object holding the toggles, so that one of them is chosen at a time.</summary>
	static void Group(GameObject holder, params Toggle[] toggles)
	{
		// Each call adds a new ToggleGroup to holder and joins every given toggle to it.
		ToggleGroup group = holder.AddComponent<ToggleGroup>();
		foreach (Toggle t in toggles) t.group = group;
	}

	/// <summary>The right panel's views (3D, AR, stereo), the pen's drawing tools, AR controls, capture sharing and the marker question.</summary>
	static void BuildViews(GameObject mainCamera, GUIController gui, CanvasManager canvases, UnityUIAdapter ui)
	{
		// Kept in the scene with its component off: the marker handler records the target on it.
		new GameObject("Settings").AddComponent<Settings>().enabled = false;
		mainCamera.AddComponent<TouchController>();
		CMarkerCheck markerCheck = mainCamera.AddComponent<CMarkerCheck>();

		// The AR camera is an inactive root at the main camera's position. gui.ARCamera gets its
		// Camera, and its orbit is disabled.
		GameObject arCamera = Node("ARCamera", null, false);
		arCamera.transform.position = new Vector3(0, 0, -10);
		gui.ARCamera = arCamera.AddComponent<Camera>();
		arCamera.AddComponent<QCARBehaviour>();
		arCamera.AddComponent<TBDragOrbit>().enabled = false;
		GameObject marker = new GameObject("ImageTarget");
		// The marker tracks the trackable named GallarelMarker.
		marker.AddComponent<ImageTargetBehaviour>().mTrackableName = "GallarelMarker";
		marker.AddComponent<DefaultTrackableEventHandler>();

		Transform right = canvases.RightPanel.transform;
		Toggle view3D = Toggle("Tgl3DView", right, null);
		// isOn is set before the listener is added, so setting it up does not call
		// OnToggle_3DView.
		view3D.isOn = true;
		view3D.onValueChanged.AddListener(ui.OnToggle_3DView);
		gui.view3D = view3D;
		Toggle("TglARView", right, ui.OnToggle_ARView);
		Toggle("TglStereoView", right, ui.OnToggle_Stereo3DView);
		// GetComponentsInChildren must include inactive objects, because the right panel sits
		// under the inactive panels canvas. At this point it finds the three view toggles.
		Group(right.gameObject, right.GetComponentsInChildren<Toggle>(true));
		Button("BtnPen", right, ui.OnClick_PenTool);
		canvases.btnCapture = Button("BtnCapture", canvases.PanelsCanvas.transform, ui.OnClick_Btn_ScreenCapture).gameObject;
		// Back to the gallery: the 3D view is chosen while the panels are shown, the panels go and the subjects come.
		canvases.BackButton = Button("BtnBack", canvases.PanelsCanvas.transform, () => view3D.isOn = true);
		canvases.BackButton.onClick.AddListener(canvases.HidePanelsCanvas);
		// CElabController.Instance is read here, while the scene is being built, not when the
		// button is clicked.
		canvases.BackButton.onClick.AddListener(CElabController.Instance.ShowSubjectsPanel);
		canvases.BackButtonText = Add<Text>("Text", canvases.BackButton.transform);

		GameObject markerCanvas = Canvas("MarkerCanvas");
		canvases.MarkerCanvas = markerCanvas;
		// Both answers go to the same marker check, captured by the lambdas, with true for yes and
		// false for no.
		Button("BtnYes", markerCanvas.transform, () => markerCheck.NotifyTarget(true));
		Button("BtnNo", markerCanvas.transform, () => markerCheck.NotifyTarget(false));

		GameObject arGui = Canvas("ARGUICanvas");
		canvases.ARGUICanvas = arGui;
		// On an object that stays active: a capture hides this canvas while its coroutines run.
		CARGUI controls = canvases.gameObject.AddComponent<CARGUI>();
		Button("BtnZoomIn", arGui.transform, controls.OnClick_ZoomIn);
		Button("BtnZoomOut", arGui.transform, controls.OnClick_ZoomOut);
		Button("BtnRotate", arGui.transform, controls.RotateTargetObject);
		Button("BtnCapture", arGui.transform, controls.OnClick_ScreenCapture);

		GameObject share = Canvas("ShareCanvas");
		canvases.ShareCanvas = share;
		// The share controller lives on the share canvas, and its three buttons call it.
		PostCaptureController post = share.AddComponent<PostCaptureController>();
		Button("BtnShare", share.transform, post.OnClick_Share);
		Button("BtnUpload", share.transform, post.OnClick_Upload);
		Button("BtnCancel", share.transform, post.OnCancel);

		GameObject draw = Canvas("DrawCanvas");
		canvases.DrawCanvas = draw;
		ui.tglPen = Toggle("TglPen", draw.transform, ui.OnClick_Draw_RadioButton);
		ui.tglEraser = Toggle("TglEraser", draw.transform, ui.OnClick_Erase_RadioButton);
		// Pen, eraser and colour are grouped together on the draw canvas, so only one of them is
		// on at a time.
		Group(draw, ui.tglPen, ui.tglEraser, Toggle("TglColor", draw.transform, ui.OnClick_Btn_Color));
		Button("BtnClear", draw.transform, ui.OnClick_Btn_ClearDraw);
		// This capture button calls the same adapter handler as the panels canvas's capture
		// button.
		Button("BtnCapture", draw.transform, ui.OnClick_Btn_ScreenCapture);
		GameObject sizes = Node("SizePanel", draw.transform);
		sizes.AddComponent<Animator>();
		SizePanelNavigator sizeNavigator = sizes.AddComponent<SizePanelNavigator>();
		Button("BtnSize", draw.transform, sizeNavigator.OnClick_Size);
		Action<bool>[] pens = { ui.OnClick_Pensize_1, ui.OnClick_Pensize_2, ui.OnClick_Pensize_3, ui.OnClick_Pensize_4, ui.OnClick_Pensize_5 };
		// With i = 0, this makes TglSize1, wired to OnClick_Pensize_1, and so on up to TglSize5.
		// The group is then built from the panel's toggles, counting inactive ones.
		for (int i = 0; i < pens.Length; i++) Toggle("TglSize" + (i + 1), sizes.transform, pens[i]);
		Group(sizes, sizes.GetComponentsInChildren<Toggle>(true));
		GameObject colours = Node("ColorPanel", draw.transform);
		colours.AddComponent<Animator>();
		ColorPanelNavigator colourNavigator = colours.AddComponent<ColorPanelNavigator>();
		Button("BtnColorPick", draw.transform, colourNavigator.OnClick_ColorPick);
		Action<bool>[] colors = { ui.OnClick_Color_1, ui.OnClick_Color_2, ui.OnClick_Color_3, ui.OnClick_Color_4, ui.OnClick_Color_5 };
		// Colours follow the same pattern: TglColor1 to TglColor5 map to OnClick_Color_1 to
		// OnClick_Color_5, grouped within ColorPanel.
		for (int i = 0; i < colors.Length; i++) Toggle("TglColor" + (i + 1), colours.transform, colors[i]);
		Group(colours, colours.GetComponentsInChildren<Toggle>(true));

		GameObject sbs = Canvas("SBSGUICanvas");
		canvases.SBSGUICanvas = sbs;
		SBSPanelNavigator sbsNavigator = sbs.AddComponent<SBSPanelNavigator>();
		sbsNavigator.panel = Node("Panel", sbs.transform);
		sbsNavigator.animator = sbsNavigator.panel.AddComponent<Animator>();
		sbsNavigator.image = Add<Image>("BtnArrow", sbs.transform);
		// The arrow's Image and its Button share one object, and a click calls the navigator.
		sbsNavigator.image.gameObject.AddComponent<Button>().onClick.AddListener(sbsNavigator.OnClick_Navigator);
		sbsNavigator.downSprite = Sprite("ArrowDown");
		Button("BtnExplode", sbsNavigator.panel.transform, ui.OnClick_SBS_GUI_Explode);
		Button("BtnImplode", sbsNavigator.panel.transform, ui.OnClick_SBS_GUI_Implode);
		Button("BtnSBSOff", sbsNavigator.panel.transform, ui.OnClick_SBS_GUI_SBSOff);
		// The anaglyph depth canvas is a plain inactive node with no Canvas component.
		canvases.AnaglyphDepthCanvas = Node("AnaglyphDepthCanvas", null, false);

		GameObject sbsHelp = Canvas("SBSHelpCanvas");
		canvases.SBSHelpCanvas = sbsHelp;
		SBSHelpController helpPages = sbsHelp.AddComponent<SBSHelpController>();
		helpPages.btnImage = Button("BtnImage", sbsHelp.transform, helpPages.OnClick_Image);
		// The help button's image starts with the first page's sprite; the second and third are
		// held in separate fields.
		helpPages.btnImage.gameObject.AddComponent<Image>().sprite = Sprite("SBSHelp1");
		helpPages.sprite2 = Sprite("SBSHelp2");
		helpPages.sprite3 = Sprite("SBSHelp3");
		helpPages.tglDontShow = Toggle("TglDontShow", sbsHelp.transform, helpPages.OnToggle_DontShowAgain);
		// The SBS type, AR help and loading canvases are made empty and only registered with the
		// CanvasManager.
		canvases.SBSTypeCanvas = Canvas("SBSTypeCanvas");
		canvases.ARHelpCanvas = Canvas("ARHelpCanvas");
		canvases.LoadingCanvas = Canvas("LoadingCanvas");

		CBottomBar1 bottomBar = new GameObject("BottomBar").AddComponent<CBottomBar1>();
		bottomBar.guicontroller = gui;
		bottomBar.skin = new GUISkin { name = "BottomBarSkin" };
		// The watermark texture is 280 by 80, the same size as in the AR scene.
		new GameObject("WaterMark").AddComponent<CWaterMarkController>().texWaterMark = new Texture2D(280, 80) { name = "WaterMark" };
	}
}
