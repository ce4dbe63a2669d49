/*
 * Runs the AR viewer through ARRun, mostly in manual mode without a marker. It checks the heart
 * presentation's timeline, the title switch, the satellite models, the cake name dialog, screen
 * capture and the annotation scene's upload and share. StartManual opens a model with StartViewer
 * and presses NoARModeBtn. Capture presses the capture button, checks that the captured screen
 * holds only the watermark, and answers the share dialog. Uploads go to the ServerFixture, which
 * the constructor sets as the web proxy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

/// <summary>The AR science viewer's presentation, titles, satellites, cake name, capture and the AnnotationScene.</summary>
[Collection("server")]
public class PresentationTests : ARRun
{
	readonly ServerFixture server;

	public PresentationTests(ServerFixture server)
	{
		this.server = server;
		ServerFixture.UseProxy(server.Proxy);
	}

	/// <summary>
	/// Models are created as clones under the ARObject root, so the lookup appends "(Clone)".
	/// </summary>
	static Transform Model(string name) { return GameObject.Find("ARObject/" + name + "(Clone)").transform; }

	void StartManual(string model = "Heart")
	{
		StartViewer(model);
		Run("press NoARModeBtn", "frames 3");
	}

	/// <summary>
	/// Follows the heart presentation in time. The animation and the Heart sound start at once. By
	/// 2.2 seconds the atrium title is shown with its LookAt, and by 2.5 the atrium colour has
	/// changed. By 4.8 the ventricle's blue is 1, by 8.8 the valve's scale is one, and by 12.8 the
	/// presentation has ended and hidden the title. Stopping a second run restores the valve's zero
	/// scale, the ventricle's blue of 0.1 and silence.
	/// </summary>
	[Fact]
	public void ThePresentationRunsItsTimelineAndStopRestoresTheModel()
	{
		StartManual();
		Transform heart = Model("Heart");
		Color atriumColor = heart.FindChild("Atrium").renderer.material.color;
		Run("press PresentationBtn", "frames 2");
		Assert.True(heart.animation.isPlaying);
		Assert.Equal("Heart", SoundController.Instance.audioSource.clip.name);
		Run("wait 2.2");
		Assert.True(heart.FindChild("3DText/Atrium/3DText_Atrium").gameObject.activeInHierarchy);
		Assert.NotNull(heart.FindChild("3DText/Atrium/3DText_Atrium").GetComponent<LookAt>());
		Run("wait 0.3");
		Assert.NotEqual(atriumColor, heart.FindChild("Atrium").renderer.material.color);

		Run("wait 2.3");
		Assert.Equal(1f, heart.FindChild("Ventricle").renderer.material.color.b, 2);
		Run("wait 4");
		Assert.Equal(Vector3.one, heart.FindChild("Valve").localScale);
		Run("wait 4");
		Assert.False(Settings.Instance.isInPresentation);
		Assert.False(heart.FindChild("3DText/Atrium/3DText_Atrium").gameObject.activeInHierarchy);

		// The button keeps its active look after a presentation ends by itself.
		Assert.Equal("", Run("press PresentationBtnActive", "wait 9", "press PresentationBtnActive", "frames 2"));
		Assert.Equal(Vector3.zero, heart.FindChild("Valve").localScale);
		Assert.Equal(0.1f, heart.FindChild("Ventricle").renderer.material.color.b, 2);
		Assert.False(SoundController.Instance.audioSource.isPlaying);
		Run("quit");
	}

	/// <summary>
	/// Help shows the heart marker hint, and starting a presentation closes it. The hint stays
	/// closed across a stop and restart, and pressing Help twice leaves it closed.
	/// </summary>
	[Fact]
	public void APresentationClosesTheMarkerHelpThatHelpOpens()
	{
		StartManual();
		Run("press Help", "frames 1");
		Assert.Contains("Heart marker", Player.Screen());
		Run("press PresentationBtn", "frames 2");
		Assert.DoesNotContain("Heart marker", Player.Screen());
		Run("press PresentationBtnActive", "frames 2", "press PresentationBtn", "frames 2");
		Assert.DoesNotContain("Heart marker", Player.Screen());
		Run("press Help", "frames 1", "press Help", "frames 1");
		Assert.DoesNotContain("Heart marker", Player.Screen());
		Run("quit");
	}

	/// <summary>
	/// In AR mode the presentation button appears only after the heart image target reports found.
	/// The quotes in the second check match the exact button name.
	/// </summary>
	[Fact]
	public void InARThePresentationIsOfferedOnlyOnTheMarker()
	{
		StartViewer();
		Run("press ARModeBtn", "frames 8");
		Assert.DoesNotContain("PresentationBtn", Player.Screen());
		Run("track ImageTargetHeart found", "frames 2");
		Assert.Contains("\"PresentationBtn\"", Player.Screen());
		Run("quit");
	}

	/// <summary>
	/// showText takes effect within two frames, turning the heart's titles on and off. The second
	/// start checks a title of another model under its 3DText child.
	/// </summary>
	[Fact]
	public void TheTitleSwitchShowsAndHidesEveryTitle()
	{
		StartManual();
		Settings.Instance.showText = true;
		Run("frames 2");
		Assert.True(Model("Heart").FindChild("3DText/Ventricle/3DText_Ventricle").gameObject.activeInHierarchy);
		Settings.Instance.showText = false;
		Run("frames 2");
		Assert.False(Model("Heart").FindChild("3DText/Atrium/3DText_Atrium").gameObject.activeInHierarchy);
		Run("quit");

		StartManual("fun_MANGALYAAN");
		Settings.Instance.showText = true;
		Run("frames 2");
		Assert.True(Model("fun_MANGALYAAN").FindChild("3DText/Title2").gameObject.activeInHierarchy);
		Run("quit");
	}

	/// <summary>
	/// The PSLV model shows its two info labels and plays the launch sound on a loop as soon as
	/// manual mode opens.
	/// </summary>
	[Fact]
	public void ASatelliteShowsItsInfoAndPlaysItsSound()
	{
		StartManual("fun_PSLV");
		string screen = Player.Screen();
		Assert.Contains("label \"fun : Satellites and their launch vehicles\"", screen);
		Assert.Contains("label \"Function : Carry instruments into orbit round the Earth or Mars\"", screen);
		Assert.Equal("launch", SoundController.Instance.audioSource.clip.name);
		Assert.True(SoundController.Instance.audioSource.loop && SoundController.Instance.audioSource.isPlaying);
		Run("quit");
	}

	/// <summary>
	/// The wall animation plays from the start. By 3.2 seconds the satellite has risen to y 5 and
	/// its opening animation has begun, and by 5.2 the wall's geo child is hidden. Setting isReplay
	/// shows geo again, puts the satellite back at y -17, plays it and clears the flag. A second
	/// later the satellite is still at -17.
	/// </summary>
	[Fact]
	public void MangalyaanRisesOpensAndReplayCloses()
	{
		StartManual("fun_MANGALYAAN");
		Transform mars = Model("fun_MANGALYAAN");
		Transform satellite = mars.FindChild("Mangalyaan");
		Assert.True(mars.FindChild("Wall").animation.isPlaying);
		Run("wait 3.2");
		Assert.Equal(5f, satellite.localPosition.y, 2);
		Assert.True(satellite.animation["satellite_opening_anim"].time > 0);
		Run("wait 2");
		Assert.False(mars.FindChild("Wall/geo").gameObject.activeInHierarchy);

		Settings.Instance.isReplay = true;
		Run("frames 2");
		Assert.True(mars.FindChild("Wall/geo").gameObject.activeInHierarchy);
		Assert.Equal(-17f, satellite.localPosition.y, 2);
		Assert.True(satellite.animation.isPlaying);
		Assert.False(Settings.Instance.isReplay);
		Run("wait 1");
		Assert.Equal(-17f, satellite.localPosition.y, 2);
		Run("quit");
	}

	/// <summary>
	/// Setting allowEditText opens the dialog. Ok writes the typed name into the TextMesh tagged
	/// TextObject and clears the flag; that text sits on Cake02_strawberry with the CakeText02
	/// material at a fixed local position. Cancel keeps the earlier name.
	/// </summary>
	[Fact]
	public void TheCakeDialogWritesTheNameOnTheCakeAndCancelLeavesIt()
	{
		StartManual();
		EditCakeText.Instance.allowEditText = true;
		Run("frames 1", "type #1 Asha", "press OkBtn", "frames 1");
		Assert.False(EditCakeText.Instance.allowEditText);
		GameObject text = GameObject.FindGameObjectWithTag("TextObject");
		Assert.Equal("Asha", text.GetComponent<TextMesh>().text);
		Assert.Equal("Cake02_strawberry", text.transform.parent.name);
		Assert.Equal("CakeText02", text.renderer.sharedMaterial.name);
		Assert.Equal(new Vector3(-0.111f, 2.24f, -0.9486f), text.transform.localPosition);

		EditCakeText.Instance.allowEditText = true;
		Run("frames 1", "type #1 Ravindranath", "press CancelBtn", "frames 1");
		Assert.Equal("Asha", GameObject.FindGameObjectWithTag("TextObject").GetComponent<TextMesh>().text);
		Run("quit");
	}

	/// <summary>A capture answered with button N of the share dialog; nothing but the watermark is drawn in it.</summary>
	void Capture(int answer)
	{
		// The screen dump right after the press is the capture itself. Half a second later the
		// share dialog appears, and the answer picks its button.
		Run("press CaptureBtn", "frames 2");
		string capture = Player.Screen();
		Assert.Contains("texture \"WaterMark\"", capture);
		Assert.DoesNotContain("CaptureBtn", capture);
		Assert.DoesNotContain("Help", capture);
		Assert.DoesNotContain("Heart marker", capture);
		Run("wait 0.5");
		Assert.Contains("dialog: Share: Share this image with friends?", Player.Screen());
		Run("dialog " + answer, "frames 2");
	}

	/// <summary>
	/// Answer 1 stays in AR_Animals. After switching to AR, a second capture answered with 0 saves
	/// the picture under the data folder's gallery path. It stores that path in PlayerPrefs and
	/// opens AnnotationScene showing a texture 1280 pixels wide.
	/// </summary>
	[Fact]
	public void ACaptureIsSavedAndOpensInTheAnnotationScene()
	{
		StartManual();
		Capture(1);
		Assert.Equal("AR_Animals", Application.loadedLevelName);
		Assert.Contains("button \"Help\"", Player.Screen());
		Run("press OptionsBtn", "press ARBtn", "frames 2");
		Assert.Contains("Heart marker", Player.Screen());
		Capture(0);
		string path = PlayerPrefs.GetString(Constants.KEY_CAPTURE_PATH, "");
		Assert.StartsWith(Path.Combine(DataFolder, "gallery", "Smartur3D"), path);
		Assert.True(File.Exists(path));
		Assert.Equal("AnnotationScene", Application.loadedLevelName);
		Assert.Equal(1280, GameObject.Find("Picture").GetComponent<GUITexture>().texture.width);
		Run("quit");
	}

	/// <summary>
	/// With a location set, the upload record carries stud_id and latitude as strings, and the
	/// preloader is gone after half a second. Share logs a 1280x720 picture. With the proxy pointed
	/// at a closed port, the upload shows an Internet Connection message instead. Back returns to
	/// AR_Animals.
	/// </summary>
	[Fact]
	public void TheAnnotationSceneUploadsSharesAndGoesBack()
	{
		Environment.SetEnvironmentVariable("UNITY_LOCATION", "18.5,73.8");
		StartManual();
		Capture(0);
		Run("wait 1", "button /Canvas/BtnUpload", "wait 0.5");
		string upload = server.Records("uploads").Last();
		Assert.Contains("\"stud_id\":\"2002\"", upload);
		Assert.Contains("\"latitude\":\"18.5\"", upload);
		Assert.DoesNotContain("preloader", Player.Screen());

		Run("button /Canvas/BtnShare", "frames 1");
		Assert.Contains(Player.Log, l => l.StartsWith("share: Gallarel App:") && l.EndsWith("[picture 1280x720]"));
		ServerFixture.UseProxy(new WebProxy("http://127.0.0.1:9"));
		Run("button /Canvas/BtnUpload", "frames 1");
		Assert.Contains("message: Internet Connection:", Player.Screen());

		Run("button /Canvas/BtnBack", "frames 2");
		Assert.Equal("AR_Animals", Application.loadedLevelName);
		Environment.SetEnvironmentVariable("UNITY_LOCATION", null);
		Run("quit");
	}

	/// <summary>
	/// Starting AnnotationScene directly, with no capture, still uploads a picture. The server
	/// stores it as a .jpg named by the upload count, and no exception is logged.
	/// </summary>
	[Fact]
	public void WithoutACaptureTheSamplePictureIsUploaded()
	{
		Player.Start("AnnotationScene");
		Run("frames 2", "button /Canvas/BtnUpload", "wait 0.5");
		Assert.DoesNotContain(Player.Log, l => l.StartsWith("exception"));
		Assert.DoesNotContain("preloader", Player.Screen());
		Assert.True(File.Exists(Path.Combine(server.DataFolder, "uploads", server.Records("uploads").Length + ".jpg")));
		Run("quit");
	}
}
