/*
 * Drives the AR_Animals scene through the command runner it inherits. Each test writes the
 * launcher file with StartViewer, then sends press, frames, wait, drag and track commands. It
 * checks the scene graph, PlayerPrefs, the main camera and the text that Player.Screen returns.
 * The model only appears after a mode is picked, so most tests press NoARModeBtn or ARModeBtn and
 * step frames before reading Model. Tests that run to the end send quit; BackQuits instead expects
 * the back button itself to end the player.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The AR science viewer, AR_Animals, started by the launcher stand-in on its shipped Heart model.</summary>
public class ARViewerTests : ARRun
{
	/// <summary>
	/// Looks the object up on every access, so it gives null before a mode is chosen and the live
	/// clone afterwards. It only finds the Heart model, so tests on other models use their own
	/// paths.
	/// </summary>
	static Transform Model { get { GameObject m = GameObject.Find("ARObject/Heart(Clone)"); return m ? m.transform : null; } }

	/// <summary>
	/// Boards 1 and 8 create differently named image targets. Until No-AR mode is chosen the model
	/// is not loaded, which the null check before the press confirms.
	/// </summary>
	[Theory]
	[InlineData(1, "ImageTargetHeart(Clone)")]
	[InlineData(8, "ImageTargetHeart_8(Clone)")]
	public void LoadsTheLaunchersModelWithTheBoardsTarget(int board, string target)
	{
		StartViewer(board: board);
		Assert.NotNull(GameObject.Find(target));
		Assert.Null(Model);

		Run("press NoARModeBtn", "frames 2");

		Assert.NotNull(Model.GetComponent<ObjHighlightController>());
		Assert.NotNull(Model.GetComponent<ColorChangeController>());
		Assert.NotNull(Model.GetComponent<ShowHideObjController>());
		// The loaded model faces half round about the vertical. A precision of 3 rounds away float
		// error from the Euler conversion.
		Assert.Equal(180, Model.localRotation.eulerAngles.y, 3);
		Run("quit");
	}

	[Fact]
	public void AModelsComponentGetsTheBundlesOtherObjectsAsPrefabs()
	{
		string content = Path.Combine(DataFolder, "content") + "/";
		Directory.CreateDirectory(content);
		// The bundle is JSON. Its main asset Lab carries a ShowMagalyaan whose two object fields
		// name other assets of the same bundle, and whose parent field is a path to Lab's own
		// child Holder.
		File.WriteAllText(content + "Lab.unity3d", "{\"mainAsset\":\"Lab\",\"assets\":{\"Lab\":{\"name\":\"Lab\",\"components\":[{\"type\":\"ShowMagalyaan\","
			+ "\"irisYaan1\":\"Wall1\",\"irisYaan2\":\"Wall6x6\",\"parent\":\"./Holder\"}],\"children\":[{\"name\":\"Holder\"}]},"
			+ "\"Wall1\":{\"name\":\"Wall1\"},\"Wall6x6\":{\"name\":\"Wall6x6\"}}}");
		StartViewer("Lab", content: content);
		Run("press NoARModeBtn", "frames 2", "press Wall1", "frames 1");
		// Pressing Wall1 puts a clone of that asset under Holder at local scale 0.04, which shows
		// the names were resolved to bundle prefabs.
		Assert.Equal(0.04f, GameObject.Find("ARObject/Lab(Clone)/Holder/Wall1(Clone)").transform.localScale.x, 3);
		Run("quit");
	}

	[Fact]
	public void AModelNotInTheFolderEndsInTheLoadError()
	{
		// Kidney has no bundle in the shipped content. Loading must log the bundle error and a
		// KeyNotFoundException, and the player must keep running.
		StartViewer(model: "Kidney");
		Run("press NoARModeBtn", "frames 5");

		Assert.Contains(Player.Log, l => l.StartsWith("error: Failed To Load Asset Bundle"));
		Assert.Contains(Player.Log, l => l.StartsWith("exception: KeyNotFoundException"));
		Assert.False(Player.HasQuit);
		Run("quit");
	}

	[Fact]
	public void ABundleWithoutTheModelLoadsNothingAndKeepsRunning()
	{
		string content = Path.Combine(DataFolder, "content") + "/";
		Directory.CreateDirectory(content);
		// The bundle's only asset is X, so the requested model is not in it. Unlike a missing
		// bundle, this case must log no exception at all.
		File.WriteAllText(content + "Nothing.unity3d", "{\"mainAsset\":\"X\",\"assets\":{\"X\":{\"name\":\"X\"}}}");
		StartViewer("Nothing", content: content);
		Run("press NoARModeBtn", "frames 5");
		Assert.DoesNotContain(Player.Log, l => l.StartsWith("exception"));
		Run("quit");
	}

	[Fact]
	public void NoARKeepsTheChoiceTurnsTheOrbitOnAndShowsHelp()
	{
		StartViewer();
		string picker = Player.Screen();
		Assert.Contains("\"ARModeBtn\"", picker);
		Assert.Contains("\"NoARModeBtn\"", picker);

		Run("press NoARModeBtn", "frames 1");

		// No-AR stores the marker choice as 0. The default of -1 makes a missing key fail the
		// check instead of reading as 0.
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.KEY_MARKER_CHOICE, -1));
		Assert.True(Camera.main.GetComponent<TBDragOrbit>().enabled);
		Assert.Contains("button \"Help\"", Player.Screen());
		Assert.DoesNotContain("vuforia: tracker running", Player.Screen());
		Run("quit");
	}

	[Fact]
	public void ARKeepsTheChoiceAndStartsTheTrackerBehindThePreloader()
	{
		StartViewer();
		// Two frames after choosing AR the preloader is still shown. Five more frames let the
		// tracker start and the preloader go.
		Run("press ARModeBtn", "frames 2");
		Assert.Contains("preloader: Initializing AR System...", Player.Screen());

		Run("frames 5");

		Assert.Equal(1, PlayerPrefs.GetInt(Constants.KEY_MARKER_CHOICE, -1));
		string screen = Player.Screen();
		Assert.DoesNotContain("preloader", screen);
		Assert.Contains("vuforia: tracker running", screen);
		Run("quit");
	}

	/// <summary>
	/// The data sets depend on board and physics flag. Board 1 with physics gives two sets, board 1
	/// without it four, and board 9 its own three. In each case every loaded set is also active.
	/// </summary>
	[Theory]
	[InlineData(1, 1, "ColorMarker, Physics10")]
	[InlineData(1, 0, "BIO10, Chemistry10, ColorMarker, MathsMarkers")]
	[InlineData(9, 0, "ColorMarker, MathsMarkers, Science_AP")]
	public void DataSetsFollowTheBoard(int board, int physics, string sets)
	{
		StartViewer(board: board, physics: physics);
		Run("press ARModeBtn", "frames 8");

		Assert.Contains("data sets loaded [" + sets + "], active [" + sets + "]", Player.Screen());
		Run("quit");
	}

	[Fact]
	public void TheModelFollowsTheMarkerAndHidesWhenItIsLost()
	{
		StartViewer();
		Run("press ARModeBtn", "frames 8");
		Assert.Contains("Heart marker, page 112", Player.Screen());

		// A successful track command returns an empty string. Moving the target and stepping two
		// frames should carry ARObject to (1, 2, 3) with the model at its origin and the marker
		// hint hidden.
		Assert.Equal("", Run("track ImageTargetHeart found"));
		GameObject.Find("ImageTargetHeart(Clone)").transform.position = new Vector3(1, 2, 3);
		Run("frames 2");
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("ARObject").transform.position);
		Assert.Equal(Vector3.zero, Model.localPosition);
		Assert.DoesNotContain("Heart marker, page 112", Player.Screen());

		Run("track ImageTargetHeart lost", "frames 2");
		// On loss the model is parked at a fixed far-off local position, and the hint returns.
		Assert.Equal(new Vector3(-100, 100, 1000), Model.localPosition);
		Assert.Contains("Heart marker, page 112", Player.Screen());
		Run("quit");
	}

	[Fact]
	public void OptionsSwitchBetweenARAndManualWithTheCameraSettings()
	{
		StartViewer();
		// Manual mode enables the drag orbit, with normal focus and torch off. ARBtn brings back
		// continuous autofocus with torch on and turns the orbit off.
		Run("press ARModeBtn", "frames 8", "press OptionsBtn", "press ManualBtn", "frames 8");
		Assert.True(Settings.Instance.isInManualMode);
		Assert.True(Camera.main.GetComponent<TBDragOrbit>().enabled);
		Assert.Contains("started, focus FOCUS_MODE_NORMAL, torch off", Player.Screen());

		Run("press ARBtn", "frames 8");
		Assert.False(Camera.main.GetComponent<TBDragOrbit>().enabled);
		Assert.Contains("started, focus FOCUS_MODE_CONTINUOUSAUTO, torch on", Player.Screen());

		// Each ChangeCameraDirection message toggles between front and back camera, and the video
		// setting changes with it.
		Run("send Controllers ChangeCameraDirection");
		Assert.Matches("vuforia camera: CAMERA_FRONT, started, .* video ON", Player.Screen());
		Run("send Controllers ChangeCameraDirection");
		Assert.Matches("vuforia camera: CAMERA_BACK, started, .* video DEFAULT", Player.Screen());
		Run("quit");
	}

	[Fact]
	public void ZoomStepsTheScaleWithinItsBounds()
	{
		StartViewer();
		Run("press NoARModeBtn", "frames 2", "press ZoomInStyle", "press ZoomInStyle");
		Assert.Equal(1.05f, Model.localScale.x, 3);

		for (int i = 0; i < 45; i++) Run("press ZoomOutStyle");
		Assert.Equal(0.1f, Model.localScale.x, 3);
		Run("quit");
	}

	[Fact]
	public void RotateTurnsTheModelAQuarterOverOneAndAHalfSeconds()
	{
		StartViewer();
		Run("press NoARModeBtn", "frames 2", "press OptionsBtn", "press RotateBtn", "wait 0.5");
		// Half a second in, the angle lies strictly between the start at 180 and the end at 270.
		// After 1.6 seconds in all it has settled at 270, a quarter turn.
		Assert.InRange(Model.localRotation.eulerAngles.y, 181, 269);

		Run("wait 1.1");
		Assert.Equal(270, Model.localRotation.eulerAngles.y, 2);
		Run("quit");
	}

	[Fact]
	public void ADragOrbitsTheCameraAndResetBringsItBack()
	{
		StartViewer();
		Run("press NoARModeBtn", "frames 2", "drag 600 300 700 300");
		Transform camera = Camera.main.transform;
		// A 100-pixel horizontal drag moves the camera off (0, 0, -10), and ResetBtn returns it
		// there exactly.
		Assert.NotEqual(new Vector3(0, 0, -10), camera.position);

		Run("press ResetBtn");
		Assert.Equal(new Vector3(0, 0, -10), camera.position);
		Run("quit");
	}

	[Fact]
	public void BackQuits()
	{
		StartViewer();
		Run("press BackButtonStyle");
		// Back ends the player itself, so no quit command follows.
		Assert.True(Player.HasQuit);
	}
}
