/*
 * Opens the Heart model and works the viewer's right panel and the canvases it opens: the AR view
 * with its marker dialog, tracking and controls, and the stereo view with its help pages and
 * panel. It also covers the pen, capture with share and upload, settings, the suggestion form and
 * swipes. View switches a right panel toggle on and waits a second. Checks read modes from
 * GUIController, objects found by path, the player's screen listing and log, and the records the
 * server fixture keeps of uploads and feedback.
 */
using System.Linq;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The viewer's right panel: AR and stereo views, the pen, capture and share, settings, suggest us, swipes.</summary>
[Collection("server")]
public class ViewsTests : GalleryRun
{
	public ViewsTests(ServerFixture server) : base(server) { }

	static GUIController Gui { get { return GUIController.Instance; } }
	/// <summary>
	/// Found by its bare name rather than the root path, so the getter still reaches the model
	/// after the AR view parents it under ImageTarget.
	/// </summary>
	static Transform Heart { get { return GameObject.Find("Heart").transform; } }
	/// <summary>
	/// Whether an object is present is how these tests tell if a canvas or camera is shown.
	/// </summary>
	static bool Shown(string path) { return GameObject.Find(path) != null; }

	void OpenHeart()
	{
		StartGallery();
		OpenSubject(1);
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]");
		WaitUntil(() => GameObject.Find("/Heart") != null && Gui.mainController.enabled);
		Run("frames 2");
	}

	static void View(string toggle) { Run("toggle /PanelsCanvas/RightPanel/" + toggle + " on", "wait 1"); }

	[Fact]
	public void TheARViewShowsTheModelOnTheMarkerAnd3DGoesBack()
	{
		OpenHeart();
		View("TglARView");
		// The AR view switches to ARMode, shows its camera and canvases, turns off the main camera
		// and parents the Heart under ImageTarget.
		Assert.Equal(GUIController.EnumSelectionMode.ARMode, Gui.selectedMode);
		Assert.True(Shown("/ARCamera") && Shown("/ARGUICanvas") && Shown("/MarkerCanvas"));
		Assert.False(Gui.mainCamera.enabled);
		Assert.Equal("ImageTarget", Heart.parent.name);

		// After Yes on the marker dialog the model stays hidden until tracking finds the marker,
		// and then every renderer is switched on.
		Run("button /MarkerCanvas/BtnYes", "wait 0.6");
		Assert.False(Heart.GetComponentInChildren<Renderer>().enabled);
		Run("track GallarelMarker found");
		Assert.True(Heart.GetComponentsInChildren<Renderer>(true).All(r => r.enabled));

		// Going back to 3D must remove the AR camera, unparent the Heart and give back the main
		// camera and its orbit.
		View("Tgl3DView");
		Assert.Equal(GUIController.EnumSelectionMode.ThreeDMode, Gui.selectedMode);
		Assert.False(Shown("/ARCamera"));
		Assert.Null(Heart.parent);
		Assert.True(Gui.mainCamera.enabled && Gui.tbOrbit.enabled);
		Run("quit");
	}

	[Fact]
	public void BackFromTheARViewOpensTheNextModelIn3DAndARPutsThatOneOnTheMarker()
	{
		OpenHeart();
		View("TglARView");
		// Leaves the AR view after tracking, goes back to the gallery and opens the second model.
		Run("button /MarkerCanvas/BtnYes", "wait 0.6", "track GallarelMarker found", "button /PanelsCanvas/BtnBack", "wait 1",
			"button /MenuCanvas/SubjectsPanel/Content/SubjectButton(Clone)[1]", "wait 1", "button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[2]");
		WaitUntil(() => GameObject.Find("/Brain") != null && Gui.mainController.enabled);
		Run("frames 2");
		// The new model must start in 3D with none of the AR objects.
		Assert.Equal(GUIController.EnumSelectionMode.ThreeDMode, Gui.selectedMode);
		Assert.False(Shown("/ARCamera") || Shown("/ARGUICanvas"));
		Assert.True(Gui.view3D.isOn && Gui.mainCamera.enabled && Gui.tbOrbit.enabled);

		View("TglARView");
		// AR must now place the Brain under ImageTarget, where one zoom in gives 1.025.
		Run("button /MarkerCanvas/BtnYes", "wait 0.6", "track GallarelMarker found", "button /ARGUICanvas/BtnZoomIn");
		Assert.Equal(1.025f, GameObject.Find("/ImageTarget/Brain").transform.localScale.x, 3);
		Run("quit");
	}

	[Fact]
	public void WithoutTheMarkerTheARCameraOrbitsAndAQuickAnswerKeepsThePanels()
	{
		OpenHeart();
		View("TglARView");
		// No means there is no marker, so the dialog closes and the model stays visible.
		Run("button /MarkerCanvas/BtnNo", "wait 1");
		Assert.False(CMarkerCheck.Instance.haveMarker);
		Assert.False(Shown("/MarkerCanvas"));
		Assert.True(Heart.GetComponentInChildren<Renderer>().enabled);
		Run("toggle /PanelsCanvas/LeftPanel/TglTakeApart on", "frames 2", "drag 1000 100 1100 100");
		// Without a marker a drag orbits the AR camera away from (0, 0, -10), even with take apart
		// on.
		Assert.NotEqual(new Vector3(0, 0, -10), Gui.ARCamera.transform.position);

		// Turning the check off and on must keep the panels. After five frames the dialog is back,
		// and Yes sets haveMarker.
		CMarkerCheck.Instance.IsActive = false;
		Assert.True(Shown("/PanelsCanvas"));
		CMarkerCheck.Instance.IsActive = true;
		Run("frames 5", "button /MarkerCanvas/BtnYes", "wait 1");
		Assert.True(CMarkerCheck.Instance.haveMarker);
		Assert.True(Shown("/PanelsCanvas"));
		Run("quit");
	}

	[Fact]
	public void ARControlsZoomAndRotateAndLeavingRestoresTheModel()
	{
		OpenHeart();
		View("TglARView");
		Run("button /MarkerCanvas/BtnNo", "button /ARGUICanvas/BtnZoomIn", "button /ARGUICanvas/BtnZoomIn");
		// Each zoom in adds 0.025, so two give 1.05. Thirty zoom outs would reach 1.05 - 0.75 =
		// 0.3, but the scale stops at 0.5.
		Assert.Equal(1.05f, Heart.localScale.x, 3);
		for (int i = 0; i < 30; i++) Run("button /ARGUICanvas/BtnZoomOut");
		Assert.Equal(0.5f, Heart.localScale.x, 3);
		// One rotate turns the model 90 degrees about y within 1.6 s.
		Run("button /ARGUICanvas/BtnRotate", "wait 1.6");
		Assert.Equal(90, Heart.localRotation.eulerAngles.y, 2);

		// Going back to 3D restores scale 1 and no rotation.
		View("Tgl3DView");
		Assert.Equal(1f, Heart.localScale.x, 3);
		Assert.Equal(0, Heart.localRotation.eulerAngles.y, 2);
		Run("quit");
	}

	[Fact]
	public void EveryARVisitsFirstZoomInApplies()
	{
		OpenHeart();
		for (int visit = 0; visit < 3; visit++)
		{
			View("TglARView");
			Run("button /MarkerCanvas/BtnNo", "button /ARGUICanvas/BtnZoomIn");
			// The first zoom in of each visit gives 1.025, which shows the scale goes back to 1
			// each time AR is left.
			Assert.Equal(1.025f, Heart.localScale.x, 3);
			View("Tgl3DView");
		}
		Run("quit");
	}

	[Fact]
	public void StereoFromARLeavesARAndSBSOffGoesBackTo3D()
	{
		OpenHeart();
		View("TglARView");
		// The marker is found and then lost before the stereo view is chosen.
		Run("button /MarkerCanvas/BtnYes", "wait 0.6", "track GallarelMarker found", "track GallarelMarker lost");
		View("TglStereoView");
		// Choosing stereo from AR must remove the AR objects and unparent the model.
		Assert.False(Shown("/ARCamera") || Shown("/ARGUICanvas"));
		Assert.Null(Heart.parent);

		// SBS off must turn the 3D toggle on and give back the colliders and the main camera,
		// after which stereo can be chosen again.
		Run("button /SBSGUICanvas/Panel/BtnSBSOff", "wait 1");
		Assert.True(GameObject.Find("/PanelsCanvas/RightPanel/Tgl3DView").GetComponent<Toggle>().isOn);
		Assert.True(Heart.GetComponentsInChildren<Collider>(true).All(c => c.enabled) && Gui.mainCamera.enabled);
		View("TglStereoView");
		Assert.Equal(GUIController.EnumSelectionMode.SBSMode, Gui.selectedMode);
		Run("quit");
	}

	[Fact]
	public void ACaptureFromThePenOr3DLeavesThePenToolsOutAndTheARControlsOff()
	{
		OpenHeart();
		// During the capture frame the watermark shows and the pen canvas is hidden; 0.5 s later
		// the pen canvas is back, with no AR controls.
		Run("button /PanelsCanvas/RightPanel/BtnPen", "wait 1", "button /DrawCanvas/BtnCapture", "frames 1");
		Assert.Contains("texture \"WaterMark\"", Player.Screen());
		Assert.False(Shown("/DrawCanvas"));
		Run("wait 0.5");
		Assert.True(Shown("/DrawCanvas") && !Shown("/ARGUICanvas"));

		// A capture from the panels after the pen opens the share dialog, with both the pen canvas
		// and the AR controls hidden.
		Run("dialog 1", "button /PanelsCanvas/RightPanel/BtnPen", "wait 1", "button /PanelsCanvas/BtnCapture", "wait 0.5");
		Assert.Contains("dialog: Share: Share this image with friends?", Player.Screen());
		Assert.False(Shown("/DrawCanvas") || Shown("/ARGUICanvas"));
		Run("quit");
	}

	[Fact]
	public void AnErrorInAButtonsHandlerIsLoggedAndTheRunGoesOn()
	{
		OpenHeart();
		// The AR controls in the 3D view, where zoom has no target.
		CanvasManager.Instance.ARGUICanvas.SetActive(true);
		// Zoom has no model to act on here, so its handler throws. The exception must be logged,
		// and the next button must still open the form.
		Run("button /ARGUICanvas/BtnZoomIn", "button /PanelsCanvas/RightPanel/BtnSuggestUs");
		Assert.Contains(Player.Log, l => l.StartsWith("exception: NullReferenceException"));
		Assert.Equal("Suggest a model", Text("/FeedbackCanvas/Title"));
		Run("quit");
	}

	[Fact]
	public void ACaptureIsSavedSharedAndUploaded()
	{
		// The location is set before the run, and the upload is expected to carry it as the
		// latitude.
		Environment_Location("18.5,73.8");
		OpenHeart();
		View("TglARView");
		// The panels are faded to alpha 0 during the capture, and after 0.5 s the share dialog is
		// the only dialog line, with the screenshot saved to disk.
		Run("button /MarkerCanvas/BtnNo", "wait 1", "button /ARGUICanvas/BtnCapture", "frames 2");
		Assert.Contains("texture \"WaterMark\"", Player.Screen());
		Assert.Equal(0f, GameObject.Find("/PanelsCanvas").GetComponent<CanvasGroup>().alpha);
		Run("wait 0.5");
		Assert.StartsWith("dialog: Share: Share this image with friends?", Player.Screen().Split('\n').Single(l => l.StartsWith("dialog")));
		Assert.True(System.IO.File.Exists(CARGUI.Instance.screenshotPath));

		Run("dialog 0", "frames 1", "button /ShareCanvas/BtnUpload", "wait 0.5");
		// The last upload record must carry the student id, this device's id and the latitude.
		string upload = server.Records("uploads").Last();
		Assert.Contains("\"stud_id\":\"1001\"", upload);
		Assert.Contains("\"device_id\":\"" + SystemInfo.deviceUniqueIdentifier + "\"", upload);
		Assert.Contains("\"latitude\":\"18.5\"", upload);

		Run("button /ShareCanvas/BtnShare", "frames 1");
		Assert.Contains(Player.Log, l => l == "share: Gallarel App: Hey! this was shared via Gallarel 3D App [picture 1280x720]");
		// Points both web stacks at a different loopback port, where the next upload must fail and
		// show the no internet message.
		ServerFixture.UseProxy(new WebProxy("http://127.0.0.1:9"));
		Run("button /ShareCanvas/BtnUpload", "frames 1");
		Assert.Contains("message: Internet Connection: Not connected to internet.", Player.Screen());
		Run("button /ShareCanvas/BtnCancel");
		Assert.False(Shown("/ShareCanvas"));
		Run("quit");
	}

	/// <summary>
	/// Sets the variable for the whole process.
	/// </summary>
	static void Environment_Location(string location) { System.Environment.SetEnvironmentVariable("UNITY_LOCATION", location); }

	[Fact]
	public void TheStereoViewShowsItsHelpPagesAndPanel()
	{
		OpenHeart();
		View("TglStereoView");
		Assert.Equal(GUIController.EnumSelectionMode.SBSMode, Gui.selectedMode);
		// The stereo view opens with its panel shown and its help canvas. Two taps on the help
		// image reach SBSHelp3, and a third tap closes the help.
		Assert.Contains("animator /SBSGUICanvas/Panel SBSPanelShow", Player.Screen());
		Run("button /SBSHelpCanvas/BtnImage", "button /SBSHelpCanvas/BtnImage");
		Assert.Contains("image /SBSHelpCanvas/BtnImage SBSHelp3", Player.Screen());
		Run("button /SBSHelpCanvas/BtnImage", "wait 0.6");
		Assert.False(Shown("/SBSHelpCanvas"));
		Run("wait 3");
		// The panel hides by itself within 3 s, and the arrow button shows it again.
		Assert.Contains("animator /SBSGUICanvas/Panel SBSPanelHide", Player.Screen());
		Run("button /SBSGUICanvas/BtnArrow", "frames 2");
		Assert.Contains("animator /SBSGUICanvas/Panel SBSPanelShow", Player.Screen());

		// Explode works from the stereo panel, and SBS off returns to 3D and removes the panel's
		// canvas.
		Run("button /SBSGUICanvas/Panel/BtnExplode", "frames 2");
		Assert.True(Gui.mainController.exploded);
		Run("button /SBSGUICanvas/Panel/BtnSBSOff", "wait 1");
		Assert.Equal(GUIController.EnumSelectionMode.ThreeDMode, Gui.selectedMode);
		Assert.False(Shown("/SBSGUICanvas"));

		View("Tgl3DView");
		View("TglStereoView");
		// Don't show stores 1 under the help key and closes the help canvas.
		Run("toggle /SBSHelpCanvas/TglDontShow on", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.KEY_SBS_HELP_DONT_SHOWAGAIN, 0));
		Assert.False(Shown("/SBSHelpCanvas"));
		Run("quit");
	}

	[Fact]
	public void ThePenDrawsStrokesTheEraserAndClearTakeThemAway()
	{
		OpenHeart();
		Run("button /PanelsCanvas/RightPanel/BtnPen", "wait 1");
		Assert.True(Gui.IsInDrawingMode && Shown("/DrawCanvas"));
		// Choosing a colour, a size and the pen must write nothing to the output.
		Assert.Equal("", Run("toggle /DrawCanvas/ColorPanel/TglColor4 on", "toggle /DrawCanvas/SizePanel/TglSize5 on", "toggle /DrawCanvas/TglPen on"));
		Run("drag 100 100 300 100");
		LineRenderer stroke = GameObject.Find("/Stroke").GetComponent<LineRenderer>();
		// Colour 4 gives a red of 224/255 and size 5 a width of 0.2, and the drag leaves more than
		// five points.
		Assert.Equal(224 / 255f, stroke.material.color.r, 3);
		Assert.Equal(0.2f, stroke.startWidth, 3);
		Assert.True(stroke.positions.Length > 5);

		// The eraser's drag at x 200 from y 50 to 150 crosses the first stroke at y 100, so only
		// the stroke at y 500 is left.
		Run("drag 100 500 300 500", "toggle /DrawCanvas/TglEraser on", "drag 200 50 200 150");
		Assert.Single(UnityEngine.Engine.objects, g => g.name == "Stroke");
		// Size 1 gives a width of 0.01, and choosing size 5 again gives back 0.2.
		Run("toggle /DrawCanvas/TglPen on", "toggle /DrawCanvas/SizePanel/TglSize1 on", "drag 100 600 300 600");
		Assert.Equal(0.01f, UnityEngine.Engine.objects.Last(g => g.name == "Stroke").GetComponent<LineRenderer>().startWidth, 3);
		Run("toggle /DrawCanvas/SizePanel/TglSize5 on", "drag 100 650 300 650");
		Assert.Equal(0.2f, UnityEngine.Engine.objects.Last(g => g.name == "Stroke").GetComponent<LineRenderer>().startWidth, 3);
		// Clear removes every stroke.
		Run("button /DrawCanvas/BtnClear", "frames 1");
		Assert.Null(GameObject.Find("/Stroke"));

		// The size button slides its panel up, and pressing it again 0.6 s later slides it down.
		Run("button /DrawCanvas/BtnSize", "button /DrawCanvas/BtnColorPick");
		Assert.Contains("animator /DrawCanvas/SizePanel SizePanelSlideUp", Player.Screen());
		Run("wait 0.6", "button /DrawCanvas/BtnSize");
		Assert.Contains("animator /DrawCanvas/SizePanel SizePanelSlideDown", Player.Screen());

		// While drawing, a click on the Atrium with glassy chosen must not reach the model, so no
		// material is stored.
		Run("toggle /PanelsCanvas/LeftPanel/TglGlassy on", "frames 2");
		Vector3 atrium = Camera.main.WorldToScreenPoint(Heart.FindChild("Atrium").position);
		Run(string.Format("click {0:0} {1:0}", atrium.x, Screen.height - atrium.y));
		Assert.Empty(CStore.MaterialData.Keys.Cast<GameObject>());
		Run("quit");
	}

	[Fact]
	public void SettingsOpenFromThePanelsAndTheirPairsSetTheRenderPathAndTweens()
	{
		OpenHeart();
		Run("button /PanelsCanvas/BtnSettings", "wait 1");
		// Settings open with tweens on and the advanced path.
		Assert.True(GameObject.Find("/SettingsCanvas/TglTweensOn").GetComponent<Toggle>().isOn);
		Assert.True(GameObject.Find("/SettingsCanvas/TglAdvanced").GetComponent<Toggle>().isOn);
		// Basic selects VertexLit and advanced selects Forward on the main camera.
		Run("toggle /SettingsCanvas/TglBasic on");
		Assert.Equal(RenderingPath.VertexLit, Gui.mainCamera.renderingPath);
		Run("toggle /SettingsCanvas/TglAdvanced on");
		Assert.Equal(RenderingPath.Forward, Gui.mainCamera.renderingPath);
		Run("toggle /SettingsCanvas/TglTweensOff on");
		Assert.False(CTools.ActivityTweensEnabled());

		Run("button /SettingsCanvas/BtnClose", "wait 1");
		Assert.True(Shown("/PanelsCanvas") && !Shown("/SettingsCanvas"));
		// With tweens off, the hidden part is inactive right after the click, with no wait for the
		// shrink.
		Run("toggle /PanelsCanvas/LeftPanel/TglHide on", "frames 2");
		Vector3 aorta = Camera.main.WorldToScreenPoint(Heart.FindChild("Aorta").position);
		Run(string.Format("click {0:0} {1:0}", aorta.x, Screen.height - aorta.y));
		Assert.False(Heart.FindChild("Aorta").gameObject.activeInHierarchy);
		Run("quit");
	}

	[Fact]
	public void SuggestUsOpensTheSuggestionForm()
	{
		OpenHeart();
		Run("button /PanelsCanvas/RightPanel/BtnSuggestUs");
		Assert.Equal("Suggest a model", Text("/FeedbackCanvas/Title"));
		// The submitted suggestion is recorded by the server with message type 2.
		Run("type /FeedbackCanvas/MsgInput \"A kidney, please\"", "button /FeedbackCanvas/BtnSubmit", "wait 1");
		Assert.Contains("\"msg_type\":\"2\"", server.Records("feedback").Last());

		// The Sgst key opens the same form.
		Run("press Sgst", "frames 1");
		Assert.Equal("Suggest a model", Text("/FeedbackCanvas/Title"));
		Run("quit");
	}

	[Fact]
	public void SwipesAreRecordedOutsideDrawingOnly()
	{
		OpenHeart();
		TouchController touch = Gui.mainCamera.GetComponent<TouchController>();
		// A drag from x 300 to 700 counts as a right swipe with a delta of 40.
		Run("drag 300 600 700 600");
		Assert.True(touch.isSwipedRight);
		Assert.Equal(40f, touch.deltaXValue, 1);
		// In drawing mode the reverse drag must not count as a left swipe.
		Run("button /PanelsCanvas/RightPanel/BtnPen", "frames 2", "drag 700 600 300 600");
		Assert.False(touch.isSwipedLeft);
		Run("quit");
	}
}
