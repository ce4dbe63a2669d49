/*
 * Opens the Heart model from the gallery's first subject and drives the title, highlight and
 * analyze tools through scripted input. Helpers turn a world position into a screen point, choose
 * a tool by switching its left panel toggle on and off, and read the TextMesh captions under a
 * part. A caption is made by pressing on a part and dragging out to the side. A double tap clears
 * one part's captions, and each tool's undo button clears what that tool left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The viewer's titles, highlight and analyze tools on the gallery's Heart.</summary>
[Collection("server")]
public class TitleTests : GalleryRun
{
	public TitleTests(ServerFixture server) : base(server) { }

	/// <summary>
	/// Finds a child of the root Heart by name, so the model must already be open.
	/// </summary>
	static Transform Part(string name) { return GameObject.Find("/Heart").transform.FindChild(name); }

	/// <summary>Opens the gallery's Heart; placed runs first, on the started gallery.</summary>
	void OpenHeart(System.Action placed = null)
	{
		StartGallery();
		if (placed != null) placed();
		OpenSubject(1);
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]");
		// Waits until the Heart exists and the main controller is enabled, then lets two more
		// frames pass before any input.
		WaitUntil(() => GameObject.Find("/Heart") != null && GUIController.Instance.mainController.enabled);
		Run("frames 2");
	}

	static string At(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// Flips y because WorldToScreenPoint counts from the bottom. The invariant culture fixes
		// the number format, and the 0 format rounds to whole pixels, so (640.4, 200.6) on a
		// screen 720 high gives "640 519".
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0} {1:0}", p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Switches the toggle on, lets two frames pass and switches it off again; the tool chosen by
	/// the on switch is expected to stay active afterwards.
	/// </summary>
	static void Tool(string toggle) { Run("toggle /PanelsCanvas/LeftPanel/" + toggle + " on", "frames 2", "toggle /PanelsCanvas/LeftPanel/" + toggle + " off"); }

	/// <summary>
	/// Inactive children are included, so a hidden caption still counts.
	/// </summary>
	static string[] Captions(Transform part) { return part.GetComponentsInChildren<TextMesh>(true).Select(t => t.text).ToArray(); }

	/// <summary>A press on a part dragged out to the right, which captions it.</summary>
	static void Caption(Transform part) { Run("drag " + At(part.position) + " " + At(part.position + new Vector3(1.5f, 0.3f, 0))); }

	[Fact]
	public void APressAndDragCaptionsAPartWithItsLocalizedTitle()
	{
		OpenHeart();
		Tool("TglTitle");
		// The drag hint must be on screen before the first caption and gone after it.
		Assert.Contains("button /HelpPanel/BtnTouchDragHint", Player.Screen());
		Caption(Part("Atrium"));

		Assert.Equal(new[] { "Atrium" }, Captions(Part("Atrium")));
		Assert.Contains("TextMesh (\"Atrium\")", Run("tree Heart"));
		Transform line = Part("Atrium").FindChild("NewVectorLine");
		Assert.Equal("VectorLine-Title", line.tag);
		Assert.DoesNotContain("BtnTouchDragHint", Player.Screen());

		// A single click on another part must leave the Atrium's caption line in place.
		Run("click " + At(Part("Aorta").position));
		Assert.NotNull(Part("Atrium").FindChild("NewVectorLine"));
		Caption(Part("Aorta"));
		Assert.Equal(new[] { "Aorta" }, Captions(Part("Aorta")));
		Run("quit");
	}

	[Fact]
	public void ALanguageManagerPlacedInTheSceneGivesTheTitles()
	{
		// The LanguageManager is placed after the gallery starts and before the subject opens.
		OpenHeart(() => new GameObject("Languages").AddComponent<LanguageManager>());
		Tool("TglTitle");
		Caption(Part("Atrium"));
		Assert.Equal(new[] { "Atrium" }, Captions(Part("Atrium")));
		Run("quit");
	}

	[Fact]
	public void TitlesChosenAgainAfterAnExplodeHandleEachTapOnce()
	{
		OpenHeart();
		Tool("TglTitle");
		Tool("TglBreakUp");
		// Explode is undone and given 2.5 s before titles are chosen a second time.
		Run("wait 1", "button /PanelsCanvas/LeftPanel/BtnBreakUpUndo", "wait 2.5");
		Tool("TglTitle");
		Caption(Part("Atrium"));
		Run("click " + At(Part("Atrium").position), "click " + At(Part("Atrium").position), "wait 0.5");
		// A single Theme1_Title_u object shows that the double tap was handled once, even though
		// the title tool was chosen twice.
		Assert.Single(UnityEngine.Engine.objects, g => g.name == "Theme1_Title_u");
		Run("quit");
	}

	[Fact]
	public void ADoubleTapClearsAPartsCaptionsAndTitleUndoClearsThemAll()
	{
		OpenHeart();
		Tool("TglTitle");
		Caption(Part("Atrium"));
		Caption(Part("Ventricle"));
		// Two clicks on the same spot and a short wait make the double tap. It must clear only the
		// Atrium's captions and line and play the undo sound under the main camera.
		Run("click " + At(Part("Atrium").position), "click " + At(Part("Atrium").position), "wait 0.5");
		Assert.Empty(Captions(Part("Atrium")));
		Assert.Null(Part("Atrium").FindChild("NewVectorLine"));
		Assert.NotNull(GameObject.Find("/Main Camera/Theme1_Title_u"));
		Assert.Single(Captions(Part("Ventricle")));
		// Only the Ventricle's caption line is left.
		Assert.Equal(1, CaptionLines());

		Run("button /PanelsCanvas/LeftPanel/BtnTitleUndo", "frames 1");
		Assert.Empty(Captions(Part("Ventricle")));
		Assert.Null(Part("Ventricle").FindChild("NewVectorLine"));
		Run("quit");
	}

	[Fact]
	public void LegacyTitlesLabelAHoveredPartAndTheirLineFollowsIt()
	{
		OpenHeart();
		GameObject.Find("/Heart").transform.position = new Vector3(0, 0, 0);
		// The LegacyTitles object is found among all objects and switched on by hand.
		Resources_FindLegacy().SetActive(true);
		Run("click " + At(Part("Ventricle").position), "frames 2");
		Assert.Contains("label \"Ventricle\"", Player.Screen());

		Run("drag " + At(Part("Ventricle").position) + " " + At(Part("Ventricle").position + new Vector3(1, 0, 0)));
		Assert.Equal(new[] { "Ventricle" }, Captions(Part("Ventricle")));
		LineRenderer line = Part("Ventricle").GetComponentInChildren<LineRenderer>();
		Vector3 start = line.positions[0];
		// Moving the part up one unit must move the start of its line by the same amount after one
		// frame.
		Part("Ventricle").localPosition += new Vector3(0, 1, 0);
		Run("frames 1");
		Assert.Equal(start + new Vector3(0, 1, 0), line.positions[0]);
		Run("quit");
	}

	static GameObject Resources_FindLegacy()
	{
		return UnityEngine.Engine.objects.Single(g => g.name == "LegacyTitles");
	}

	[Fact]
	public void HighlightBoxesAPartAndUndoRemovesThem()
	{
		OpenHeart();
		Tool("TglHighlight");
		Run("click " + At(Part("Atrium").position), "frames 1");
		Assert.NotNull(Part("Atrium").GetComponent<CBoundingBox>());
		// A click adds a CBoundingBox and starts highlightAnim. A second click removes the box but
		// leaves the animation playing, and only the undo button stops it.
		Assert.True(Part("Atrium").animation["highlightAnim"].time >= 0 && Part("Atrium").animation.isPlaying);

		Run("wait 0.6", "click " + At(Part("Atrium").position), "frames 1");
		Assert.Null(Part("Atrium").GetComponent<CBoundingBox>());
		Assert.True(Part("Atrium").animation.isPlaying);

		Run("wait 0.6", "click " + At(Part("Aorta").position), "frames 1");
		Assert.NotNull(Part("Aorta").GetComponent<CBoundingBox>());
		Run("wait 0.6", "button /PanelsCanvas/LeftPanel/BtnHighlightUndo", "frames 1");
		Assert.Null(Part("Aorta").GetComponent<CBoundingBox>());
		Assert.False(Part("Atrium").animation.isPlaying);
		Run("quit");
	}

	[Fact]
	public void AnAnalyzedPartIsShownAloneAndBackReturns()
	{
		OpenHeart();
		Tool("TglAnalyze");
		Run("click " + At(Part("Atrium").position), "frames 2");
		Transform copy = GameObject.Find("/Atrium(Clone)").transform;
		Transform anacam = GameObject.Find("/ANACAM").transform;
		// Analyze puts a clone of the part at x 2000, viewed by its own ANACAM. It also removes
		// /App and stops the main camera's orbit.
		Assert.Equal(2000, copy.position.x);
		Assert.Null(GameObject.Find("/App"));
		Assert.False(Camera.main.GetComponent<TBDragOrbit>().enabled);
		Assert.Contains("button \"Back\"", Player.Screen());

		Run("drag 600 300 700 300");
		// A drag turns the clone, and the + key brings ANACAM closer to it.
		Assert.NotEqual(0, copy.rotation.eulerAngles.y);
		float far = (anacam.position - copy.position).magnitude;
		Run("press +");
		Assert.True((anacam.position - copy.position).magnitude < far);

		// Back must undo all of this, and after 1.1 s another part can be analyzed and then
		// cleared by the analyze undo button.
		Run("press Back", "frames 1");
		Assert.Null(GameObject.Find("/ANACAM"));
		Assert.NotNull(GameObject.Find("/App"));
		Assert.True(Camera.main.GetComponent<TBDragOrbit>().enabled);
		Run("wait 1.1", "click " + At(Part("Ventricle").position), "frames 2");
		Assert.NotNull(GameObject.Find("/Ventricle(Clone)"));
		Run("button /PanelsCanvas/LeftPanel/BtnAnalyzeUndo", "frames 1");
		Assert.Null(GameObject.Find("/ANACAM"));
		Run("quit");
	}
}
