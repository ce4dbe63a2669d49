/*
 * Opens the Heart model from the gallery and checks each left panel tool of the viewer: orbit,
 * take apart, glassy, hide, explode, reset, highlight and analyze. Input goes through scripted
 * drags, clicks, toggles and buttons, and the results are read from part transforms, materials,
 * CStore.MaterialData, the main controller's mode and the player's screen listing and log. Several
 * tests time their checks with waits that fall between the start and end of a tool's animation.
 * Other tests cover a locked model, moving on to a second model, the panels' slide animations,
 * action sounds and gesture hints that stay done across runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The 3D viewer on a model the gallery opened, used through its left panel and the touch screen.</summary>
[Collection("server")]
public class ViewerTests : GalleryRun
{
	public ViewerTests(ServerFixture server) : base(server) { }

	/// <summary>
	/// The main controller is read from GUIController on each use, so it works after a new model is
	/// loaded.
	/// </summary>
	static CMainController Main { get { return GUIController.Instance.mainController; } }
	static Transform Part(string name) { return GameObject.Find("/Heart").transform.FindChild(name); }

	void OpenHeart()
	{
		StartGallery();
		OpenSubject(1);
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]");
		// Loading is done only once the Heart exists and the main controller is enabled.
		WaitUntil(() => GameObject.Find("/Heart") != null && Main.enabled);
		Run("frames 2");
	}

	/// <summary>The point of the screen (y from the top) where a world position is seen.</summary>
	static string At(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// The invariant culture keeps the decimal point, and the 0 format rounds to whole pixels.
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0} {1:0}", p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Switches the toggle on, lets two frames pass and switches it off again; the chosen mode is
	/// expected to stay, as the left panel test checks.
	/// </summary>
	static void Tool(string toggle) { Run("toggle /PanelsCanvas/LeftPanel/" + toggle + " on", "frames 2", "toggle /PanelsCanvas/LeftPanel/" + toggle + " off"); }

	[Fact]
	public void ADragOrbitsTheCameraInRotateModeOnly()
	{
		OpenHeart();
		// The camera starts at (0, 0, -10). In rotate mode a drag must move it, but after a reset
		// and a change to analyze the same drag must not.
		Run("drag 1000 100 1100 100");
		Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);

		Run("send \"Main Camera/GUIHandler\" OnClick_BB_Reset", "frames 2");
		Tool("TglAnalyze");
		Run("drag 1000 100 1100 100");
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
		Run("quit");
	}

	[Fact]
	public void APartDraggedOffPlaysThePeelClipAndComesBack()
	{
		OpenHeart();
		Tool("TglTakeApart");
		Transform atrium = Part("Atrium");
		// Dragging the Atrium two units right must leave its local x between 1.5 and 2.5 and start
		// its animation, while the camera stays put.
		Run("drag " + At(atrium.position) + " " + At(atrium.position + new Vector3(2, 0, 0)), "frames 3");
		Assert.InRange(atrium.localPosition.x, 1.5f, 2.5f);
		Assert.True(atrium.GetComponent<Animation>().isPlaying);
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);

		// A double tap sends the part back to (0, 1, 0) within 1.1 s, using the peelAnim_undo
		// clip.
		Run("click " + At(atrium.position), "click " + At(atrium.position), "wait 1.1");
		Assert.Equal(new Vector3(0, 1, 0), atrium.localPosition);
		Assert.NotNull(atrium.animation.GetClip("peelAnim_undo"));
		Assert.True(atrium.animation.isPlaying);

		Transform aorta = Part("Aorta");
		Run("drag " + At(aorta.position) + " " + At(aorta.position + new Vector3(0, -2, 0)), "button /PanelsCanvas/LeftPanel/BtnTakeApartUndo", "wait 0.5");
		// Undo brings the Aorta back along an animation: it is not yet at (0, -1, 0) after 0.5 s,
		// but it is there 0.6 s later.
		Assert.NotEqual(new Vector3(0, -1, 0), aorta.localPosition);
		Run("wait 0.6");
		Assert.Equal(new Vector3(0, -1, 0), aorta.localPosition);
		Run("quit");
	}

	[Fact]
	public void GlassyPartsKeepTheirMaterialsAndOpaqueGivesThemBack()
	{
		OpenHeart();
		Tool("TglGlassy");
		Renderer atrium = Part("Atrium").renderer, ventricle = Part("Ventricle").renderer;
		Material own = atrium.material;
		// The first click turns the Atrium glassy, with alpha 0.3, and CStore.MaterialData keeps
		// its own material, keyed by the GameObject, in a Material array. The second click does
		// the same for the Ventricle.
		Run("click " + At(atrium.transform.position), "click " + At(ventricle.transform.position));
		Assert.Equal(0.3f, atrium.material.color.a, 3);
		Assert.Same(own, ((Material[])CStore.MaterialData[atrium.gameObject])[0]);

		Material aorta = Part("Aorta").renderer.material;
		// In opacity mode a click on the Atrium gives back its own material, and a click on the
		// never glassy Aorta leaves its material as it was. That leaves only the Ventricle in the
		// store.
		Run("send \"Main Camera\" OnOpacity", "frames 2", "click " + At(atrium.transform.position), "click " + At(Part("Aorta").position), "wait 0.5");
		Assert.Same(own, atrium.material);
		Assert.Same(aorta, Part("Aorta").renderer.material);
		Assert.Single(CStore.MaterialData.Keys.Cast<GameObject>());

		// Undo restores the Ventricle's full alpha and empties the store.
		Run("button /PanelsCanvas/LeftPanel/BtnGlassyUndo", "wait 0.5");
		Assert.Equal(1f, ventricle.material.color.a, 3);
		Assert.Empty(CStore.MaterialData.Keys.Cast<GameObject>());
		Run("quit");
	}

	[Fact]
	public void AModelWithTwoPartsOfOneNameStillStartsItsTools()
	{
		OpenHeart();
		// Adds a second child named Atrium, then disables and re-enables the controller so it
		// starts its tools with the duplicate name present; no ArgumentException may reach the
		// log.
		new GameObject("Atrium").transform.parent = GameObject.Find("/Heart").transform;
		Main.enabled = false;
		Main.enabled = true;
		Assert.DoesNotContain(Player.Log, l => l.StartsWith("exception: ArgumentException"));
		Run("quit");
	}

	[Fact]
	public void AHiddenPartShrinksAwayAndUnhideShowsItAtItsSize()
	{
		OpenHeart();
		Tool("TglHide");
		GameObject aorta = Part("Aorta").gameObject;
		// Hiding shrinks the part first: after 0.35 s its scale is below 1, and after 0.75 s it is
		// inactive with its scale back at one, ready for undo.
		Run("click " + At(aorta.transform.position), "wait 0.35");
		Assert.True(aorta.transform.localScale.x < 1);
		Run("wait 0.4");
		Assert.False(aorta.activeInHierarchy);
		Assert.Equal(Vector3.one, aorta.transform.localScale);

		Run("button /PanelsCanvas/LeftPanel/BtnHideUndo");
		Assert.True(aorta.activeInHierarchy);
		Run("quit");
	}

	[Fact]
	public void ExplodePlaysTheClipAndImplodePutsThePartsBack()
	{
		OpenHeart();
		// The Ventricle is moved away before the explode so that the implode must put it back at
		// zero.
		Part("Ventricle").localPosition = new Vector3(3, 0, 0);
		Tool("TglBreakUp");
		Assert.True(GameObject.Find("/Heart").animation["Explode"].time > 0);
		Assert.True(Main.exploded);
		Assert.NotNull(GameObject.Find("/Main Camera/Theme1_Explode"));

		Run("button /PanelsCanvas/LeftPanel/BtnBreakUpUndo", "wait 1.1");
		Assert.Equal(Vector3.zero, Part("Ventricle").localPosition);
		Assert.False(Main.exploded);
		Run("wait 1");
		// The test expects this logged error about DoHideBubble about a second after the implode.
		Assert.Contains("error: Trying to Invoke method: CMainController.DoHideBubble couldn't be called.", Player.Log);
		Run("quit");
	}

	[Fact]
	public void ResetUndoesEverything()
	{
		OpenHeart();
		Run("drag 1000 100 1100 100");
		Tool("TglGlassy");
		Run("click " + At(Part("Atrium").position));
		Tool("TglHide");
		Run("click " + At(Part("Aorta").position), "wait 0.6");
		Part("Ventricle").localPosition = new Vector3(3, 0, 0);

		// The reset follows an orbit, a glassy part, a hidden part and a moved part, and it must
		// restore each of them and the rotate mode.
		Tool("TglReset");
		Run("wait 0.5");
		Assert.True(Part("Aorta").gameObject.activeInHierarchy);
		Assert.Equal(Vector3.zero, Part("Ventricle").localPosition);
		Assert.Equal(1f, Part("Atrium").renderer.material.color.a, 3);
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
		Assert.Equal(CMainController.ActionMode.ROTATE, Main.activeAction);

		// Glassy must still work after the reset.
		Tool("TglGlassy");
		Run("click " + At(Part("Atrium").position));
		Assert.Equal(0.3f, Part("Atrium").renderer.material.color.a, 3);
		Run("quit");
	}

	[Fact]
	public void ALockedModelOrbitsAndItsToolsShowTheProductScreen()
	{
		StartGallery();
		OpenSubject(1);
		// The third model button opens the Lungs, which can be orbited but whose tools must each
		// show ProductInfoCanvas instead of acting.
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[3]");
		WaitUntil(() => GameObject.Find("/Lungs") != null && Main.enabled);
		Run("drag 1000 100 1100 100");
		Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);

		foreach (string tool in new[] { "toggle /PanelsCanvas/LeftPanel/TglGlassy on", "toggle /PanelsCanvas/LeftPanel/TglTitle on", "button /PanelsCanvas/LeftPanel/BtnAnalyzeUndo" })
		{
			Run(tool, "frames 2");
			Assert.NotNull(GameObject.Find("/ProductInfoCanvas"));
			Run("button /ProductInfoCanvas/BtnClose");
		}
		// None of the three attempts may change the mode or add a CTransparency component.
		Assert.Equal(CMainController.ActionMode.ROTATE, Main.activeAction);
		Assert.Null(Main.GetComponent<CTransparency>());
		Run("quit");
	}

	[Fact]
	public void BackToTheGalleryOpensASecondModelWithItsToolsAndNothingOfTheFirst()
	{
		OpenHeart();
		Tool("TglGlassy");
		Run("click " + At(Part("Atrium").position));
		Tool("TglTitle");
		Run("drag " + At(Part("Aorta").position) + " " + At(Part("Aorta").position + new Vector3(1.5f, 0.3f, 0)));
		// Take apart is left on when Back returns to the subjects panel, and the viewer's panels
		// are removed.
		Run("toggle /PanelsCanvas/LeftPanel/TglTakeApart on", "frames 2", "button /PanelsCanvas/BtnBack", "wait 1");
		Assert.Equal("SubjectsPanelShow", GameObject.Find("/MenuCanvas/SubjectsPanel").GetComponent<Animator>().state);
		Assert.Null(GameObject.Find("/PanelsCanvas"));

		Run("button /MenuCanvas/SubjectsPanel/Content/SubjectButton(Clone)[1]", "wait 1", "button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[2]");
		WaitUntil(() => GameObject.Find("/Brain") != null && Main.enabled);
		Run("frames 2");
		// The Brain must open in rotate mode, with no stored materials and no caption lines left
		// over from the Heart.
		Assert.Equal(CMainController.ActionMode.ROTATE, Main.activeAction);
		Assert.Empty(CStore.MaterialData.Keys.Cast<GameObject>());
		Assert.Equal(0, CaptionLines());
		// Take apart is switched off and on again, then a drag on the Cerebrum must move the part
		// and not the camera.
		Run("toggle /PanelsCanvas/LeftPanel/TglTakeApart off", "toggle /PanelsCanvas/LeftPanel/TglTakeApart on", "frames 2");
		Transform cerebrum = GameObject.Find("/Brain").transform.FindChild("Cerebrum");
		Run("drag " + At(cerebrum.position) + " " + At(cerebrum.position + new Vector3(2, 0, 0)));
		Assert.InRange(cerebrum.localPosition.x, 1.5f, 2.5f);
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
		Run("quit");
	}

	[Fact]
	public void LeftPanelToolsReachTheirActionsAndHideThePanel()
	{
		OpenHeart();
		Run("button /PanelsCanvas/LeftNavigator/BtnOpen");
		// Screen lines read "animator <path> <state>", so the third word is the panel's state.
		Assert.Equal("LeftPanelSlideIn", Player.Screen().Split('\n').Single(l => l.StartsWith("animator /PanelsCanvas/LeftPanel ")).Split(' ')[2]);
		foreach (var tool in new[] { ("TglTakeApart", CMainController.ActionMode.PEEL), ("TglGlassy", CMainController.ActionMode.TRANSPARENT),
			("TglHide", CMainController.ActionMode.HIDE), ("TglHighlight", CMainController.ActionMode.HIGHLIGHT), ("TglAnalyze", CMainController.ActionMode.ANALYZE) })
		{
			Tool(tool.Item1);
			// Each tool's toggle must set its own ActionMode. Analyze comes last, which is why the
			// bounding box controller is off and CAnalyzing is present afterwards.
			Assert.Equal(tool.Item2, Main.activeAction);
		}
		Assert.Contains("animator /PanelsCanvas/LeftPanel LeftPanelSlideOut", Player.Screen());
		Assert.True(GUIController.Instance.boundingBoxController.enabled == false && Main.GetComponent<CAnalyzing>() != null);

		Run("button /PanelsCanvas/RightNavigator/BtnOpen");
		// Opening the right navigator here leaves no animator line for the right panel.
		Assert.DoesNotContain("animator /PanelsCanvas/RightPanel", Player.Screen());
		Tool("TglTakeApart");
		// A click at (1200, 100) in take apart mode slides the right panel out, and the navigator
		// button then slides it back in.
		Run("click 1200 100", "wait 0.6");
		Assert.Contains("animator /PanelsCanvas/RightPanel RightPanelSlideOut", Player.Screen());
		Run("button /PanelsCanvas/RightNavigator/BtnOpen");
		Assert.Contains("animator /PanelsCanvas/RightPanel RightPanelSlideIn", Player.Screen());
		Run("quit");
	}

	[Fact]
	public void ActionSoundsPlayOnceInTheChosenTheme()
	{
		OpenHeart();
		Tool("TglBreakUp");
		// The explode sound object lives under the main camera for less than 0.6 s.
		Assert.NotNull(GameObject.Find("/Main Camera/Theme1_Explode"));
		Run("wait 0.6");
		Assert.Null(GameObject.Find("/Main Camera/Theme1_Explode"));

		// Alpha2 changes the sound theme, so the implode plays Theme2_Explode_u, which is removed
		// once mCurrentStep is set.
		Run("key Alpha2", "wait 0.5", "button /PanelsCanvas/LeftPanel/BtnBreakUpUndo");
		Assert.NotNull(GameObject.Find("/Main Camera/Theme2_Explode_u"));
		GUIController.Instance.mCurrentStep = 1;
		Run("frames 2");
		Assert.Null(GameObject.Find("/Main Camera/Theme2_Explode_u"));
		Run("quit");
	}

	[Fact]
	public void GestureHintsShowUntilDoneAndStayDone()
	{
		OpenHeart();
		Run("toggle /PanelsCanvas/LeftPanel/TglTakeApart on", "frames 2");
		// The drag hint shows until the first take apart drag, while the touch hint for hide is
		// still shown.
		Assert.Contains("button /HelpPanel/BtnTouchDragHint", Player.Screen());
		Transform atrium = Part("Atrium");
		Run("drag " + At(atrium.position) + " " + At(atrium.position + new Vector3(1, 0, 0)));
		Assert.DoesNotContain("BtnTouchDragHint", Player.Screen());

		Run("toggle /PanelsCanvas/LeftPanel/TglHide on", "frames 2");
		Assert.Contains("button /HelpPanel/BtnTouchHint", Player.Screen());
		Run("quit");

		// In the second run the drag hint stays gone, but the hide hint, never acted on, still
		// shows.
		OpenHeart();
		Run("toggle /PanelsCanvas/LeftPanel/TglTakeApart on", "frames 2");
		Assert.DoesNotContain("BtnTouchDragHint", Player.Screen());
		Run("toggle /PanelsCanvas/LeftPanel/TglHide on", "frames 2");
		Assert.Contains("button /HelpPanel/BtnTouchHint", Player.Screen());
		Run("quit");
	}
}
