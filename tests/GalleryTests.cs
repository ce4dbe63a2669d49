/*
 * Drives the gallery scene end to end through the player's console commands. Each outcome is
 * checked in the scene graph, in the player's log and screen dump, and in the records that the
 * ServerFixture keeps per kind: registrations, devices, activity, purchases, clicks and feedback.
 * Most tests begin with StartGallery, which sets the first-run flag and reaches the home screen,
 * and end with a quit command so the next test can start the player again. Before each test the
 * base constructors point the web proxy at the fixture and reset the environment variables, so a
 * test may change them without cleaning up.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The gallery app, Gallarel3DScene, against the web back end's stand-in.</summary>
[Collection("server")]
public class GalleryTests : GalleryRun
{
	public GalleryTests(ServerFixture server) : base(server) { }

	/// <summary>
	/// Starts three times. The first start has a location set. The second clears the location but
	/// keeps the same data folder, and the test still expects longitude 73.8 to be read back. The
	/// third uses a new data folder, DataFolder plus "-new", and reads latitude 0.
	/// </summary>
	[Fact]
	public void StartUpConnectsTheStoreReadsTheAccountAndTakesThePosition()
	{
		Environment.SetEnvironmentVariable("UNITY_LOCATION", "18.5,73.8");
		StartGallery();
		// The match is on the whole log line, including the "error:" prefix that the player writes
		// before it.
		Assert.Contains("error: Connected", Player.Log);
		Assert.Equal("asha@school.example", CElabController.Instance.mAccountName);
		Assert.Equal(18.5f, CLocation.Instance.GetLatitude());
		Run("quit");

		Environment.SetEnvironmentVariable("UNITY_LOCATION", null);
		Player.Start("Gallarel3DScene");
		Run("wait 1");
		Assert.Equal(73.8f, CLocation.Instance.GetLongitude());
		Run("quit");

		// UNITY_DATA is left changed here, because xUnit builds a new instance for each test and
		// PlayerRun's constructor sets the variable again.
		Environment.SetEnvironmentVariable("UNITY_DATA", DataFolder + "-new");
		Player.Start("Gallarel3DScene");
		Run("wait 1");
		Assert.Equal(0f, CLocation.Instance.GetLatitude());
		Run("quit");
	}

	/// <summary>
	/// Starts the scene directly, without StartGallery setting the first-run flag, so the intro
	/// canvas is expected after two frames.
	/// </summary>
	[Fact]
	public void FirstRunRegistersTheUserAndGoesOn()
	{
		Player.Start("Gallarel3DScene");
		Run("frames 2");
		Assert.True(GameObject.Find("/IntroCanvas").activeInHierarchy);

		// The school name is quoted so its two words reach the field as one value.
		Run("type /IntroCanvas/EditName Asha", "type /IntroCanvas/EditSchool \"Hill School\"", "type /IntroCanvas/EditCountry India",
			"type /IntroCanvas/EditRFCode 1042", "button /IntroCanvas/BtnSubmit", "wait 3");

		string registration = server.Records("registrations").Last();
		// A fixed substring ties this check to the key order and to the absence of spaces in the
		// JSON the app posts; the RF code is expected as a string under digi_rid.
		Assert.Contains("\"firstname\":\"Asha\",\"school_name\":\"Hill School\",\"country\":\"India\"", registration);
		Assert.Contains("\"digi_rid\":\"1042\"", registration);
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.KEY_FIRST_RUN, 0));
		Assert.Null(GameObject.Find("/IntroCanvas"));
		Assert.NotNull(GameObject.Find("/HomeCanvas"));
		Run("quit");
	}

	/// <summary>
	/// The digi id the controller holds must appear in a device record together with this machine's
	/// SystemInfo.deviceUniqueIdentifier. The home canvas must also be fully faded in, alpha 1,
	/// after StartGallery's three-second wait.
	/// </summary>
	[Fact]
	public void TheDeviceGetsItsDigiIdAndTheHomeScreen()
	{
		StartGallery();
		int digiId = CElabController.Instance.mDigiId;
		Assert.Contains(server.Records("devices"), d => d.Contains("\"digi_id\":\"" + digiId + "\"") && d.Contains(SystemInfo.deviceUniqueIdentifier));
		Assert.Equal(1f, GameObject.Find("/HomeCanvas").GetComponent<CanvasGroup>().alpha);
		Run("quit");
	}

	[Fact]
	public void WithoutTheInternetTheHomeScreenSaysSo()
	{
		// Nothing is expected to answer on this loopback port, so every request through this proxy
		// fails and the message box replaces the home canvas.
		ServerFixture.UseProxy(new WebProxy("http://127.0.0.1:9"));
		StartGallery();
		Assert.StartsWith("No internet connection found!", Text("/MsgBoxCanvas/Panel/Message"));
		Assert.Null(GameObject.Find("/HomeCanvas"));
		Run("quit");
	}

	/// <summary>
	/// Sets the unknown digi id 7 before opening the gallery. The subjects request then comes back
	/// as an error box with one Ok button at index 0, and SubjectsLoaded stays false. After "dialog
	/// 0" dismisses the box, the retry sends ShowSubjectsPanel to the ElabController object before
	/// pressing the gallery button again.
	/// </summary>
	[Fact]
	public void TheGalleryListsTheSubjectsAndShowsAnErrorAnswer()
	{
		StartGallery();
		CElabController.Instance.mDigiId = 7;
		Run("button /HomeCanvas/BtnGallery", "wait 1");
		// Player.Screen renders a message box as its text followed by each button as index and
		// label in brackets, which is where the 0 for "dialog 0" comes from.
		Assert.Contains("message: Error: Invalid request: unknown device [0: Ok]", Player.Screen());
		Assert.False(CElabController.Instance.SubjectsLoaded);
		Assert.NotNull(GameObject.Find("/HomeCanvas/BtnGallery"));

		Run("dialog 0", "send ElabController ShowSubjectsPanel", "wait 2", "button /HomeCanvas/BtnGallery", "wait 1");
		// Passing false to GetComponentsInChildren skips inactive texts, so only the visible
		// subject buttons are listed.
		string[] subjects = GameObject.Find("/MenuCanvas/SubjectsPanel/Content").GetComponentsInChildren<Text>(false).Select(t => t.text).ToArray();
		Assert.Equal(new[] { "Biology (Free models!)", "Chemistry", "Physics" }, subjects);
		Run("quit");
	}

	/// <summary>
	/// The model titles mark the free models with "(Free!)", while the SelectedSubject header shows
	/// the subject's name without the marker. Subject 3 has no models, and the app answers it with
	/// an error box rather than an empty list.
	/// </summary>
	[Fact]
	public void ASubjectListsItsModelsWithTheFreeOnesMarked()
	{
		StartGallery();
		OpenSubject(1);
		Assert.Equal(new[] { "Human Heart (Free!)", "Human Brain (Free!)", "Human Lungs" }, ModelTitles());
		Assert.Equal("Biology", Text("/MenuCanvas/ModelsPanel/SelectedSubject"));

		Run("button /MenuCanvas/ModelsPanel/BtnBack", "wait 1", "button /MenuCanvas/SubjectsPanel/Content/SubjectButton(Clone)[3]", "wait 1");
		Assert.Contains("message: Error: No models found for this subject! [0: Ok]", Player.Screen());
		Run("quit");
	}

	/// <summary>
	/// The first click on the heart shows the download message within 40 frames, then waits for a
	/// root object named Heart. The download lands under persistentDataPath/ELAB in a folder named
	/// by CTools.MD5 of the zip URL, holding the bundle and the English JSON. Model 3, the lungs,
	/// is not marked free, so opening it leaves interactivity locked. Clicking the heart again logs
	/// NEED DOWNLOAD: False and opens the model from that folder.
	/// </summary>
	[Fact]
	public void AModelDownloadsOnceAndOpensInTheViewer()
	{
		StartGallery();
		OpenSubject(1);
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]", "frames 40");
		Assert.Equal("Downloading model...", Text("/MsgBoxCanvas/Panel/Message"));
		// WaitUntil polls up to 300 times, three frames each, and then asserts, so a download that
		// never finishes fails here instead of hanging.
		WaitUntil(() => GameObject.Find("/Heart") != null);

		// The activity record for the heart carries model_id 11 as a string.
		Assert.Contains(server.Records("activity"), a => a.Contains("\"model_id\":\"11\""));
		string cache = Path.Combine(Application.persistentDataPath, "ELAB", CTools.MD5("http://models.example/zips/Heart.zip"));
		Assert.True(File.Exists(Path.Combine(cache, "Heart.unity3d")) && File.Exists(Path.Combine(cache, "Heart-en.json")));
		Assert.NotNull(GUIController.ProjectAssetBundle);
		Assert.False(GUIController.InteractivityLocked);
		Assert.Null(GameObject.Find("/MsgBoxCanvas"));

		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[3]", "frames 40");
		WaitUntil(() => GameObject.Find("/Lungs") != null);
		Assert.True(GUIController.InteractivityLocked);
		// Opening the second model removes the first, so no Heart root remains.
		Assert.Null(GameObject.Find("/Heart"));

		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]", "frames 3");
		Assert.Contains("error: NEED DOWNLOAD: False", Player.Log);
		WaitUntil(() => GameObject.Find("/Heart") != null);
		Run("quit");
	}

	/// <summary>
	/// The heart is downloaded first. Then the brain download starts and is cancelled once its
	/// progress bar fills above zero. After the cancel the models panel returns to ModelsPanelShow
	/// and no Brain root exists. Clicking the heart again must still reach OnClicked_GalleryItem,
	/// which shows up as the second such log line.
	/// </summary>
	[Fact]
	public void CancelStopsTheDownloadAndACachedModelStillOpensAfterIt()
	{
		StartGallery();
		OpenSubject(1);
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]");
		WaitUntil(() => GameObject.Find("/Heart") != null);
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[2]", "wait 1.1");
		WaitUntil(() => GameObject.Find("/MsgBoxCanvas/Panel/ProgressBar/FillBar").GetComponent<Image>().fillAmount > 0);

		Run("button /MsgBoxCanvas/Panel/BtnCancel");
		WaitUntil(() => GameObject.Find("/MenuCanvas/ModelsPanel").GetComponent<Animator>().state == "ModelsPanelShow");
		Assert.Null(GameObject.Find("/Brain"));

		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]", "wait 1");
		Assert.Equal(2, Player.Log.Count(l => l == "error: Sending message OnClicked_GalleryItem (Heart)"));
		Run("quit");
	}

	/// <summary>
	/// Purchases are not approved unless a test sets approveNextPurchase. Buying from the home
	/// screen therefore only logs the unpaid result and shows no box. The monthly product on the
	/// product screen shows a failure box and closes that screen. No purchase record with this
	/// device's digi id may reach the server.
	/// </summary>
	[Fact]
	public void PurchasesFromHomeAndTheProductScreenFinishUnpaid()
	{
		StartGallery();
		Run("button /HomeCanvas/BtnBuy", "frames 3");
		Assert.Contains("log: Store: purchase of All 300+ 3D Models not paid", Player.Log);
		Assert.Null(GameObject.Find("/MsgBoxCanvas"));

		Run("button /HomeCanvas/BtnGallery", "wait 1", "send CanvasManager ShowProductInfoCanvas", "button /ProductInfoCanvas/BtnMonthly", "frames 3");
		Assert.Equal("Failed to purchase All 300+ 3D models, one month", Text("/MsgBoxCanvas/Panel/Message"));
		Assert.Null(GameObject.Find("/ProductInfoCanvas"));
		Assert.DoesNotContain(server.Records("purchases"), p => p.Contains("\"digi_id\":\"" + CElabController.Instance.mDigiId + "\""));
		Run("quit");
	}

	/// <summary>
	/// approveNextPurchase makes the next purchase succeed, so the server receives a record with
	/// the digi id and the product name. Confirming with Ok reloads the gallery: IsPurchased is
	/// true, the free markers are dropped from subject and model titles, and the lungs open with
	/// interactivity unlocked.
	/// </summary>
	[Fact]
	public void APaidPurchaseIsReportedAndTheGalleryReloadsUnlocked()
	{
		StartGallery();
		OpenSubject(1);
		UM_InAppPurchaseManager.approveNextPurchase = true;
		Run("button /MenuCanvas/ModelsPanel/BtnUnlock", "button /ProductInfoCanvas/BtnYearly", "frames 3");
		Assert.Equal("All 300+ 3D models, one year was successfully purchased!", Text("/MsgBoxCanvas/Panel/Message"));
		Assert.Contains(server.Records("purchases"), p => p.Contains("\"digi_id\":\"" + CElabController.Instance.mDigiId + "\"") && p.Contains("All 300+ 3D Models"));

		Run("button /MsgBoxCanvas/Panel/BtnOk", "wait 2", "button /MenuCanvas/SubjectsPanel/Content/SubjectButton(Clone)[1]", "wait 1");
		Assert.True(CElabController.Instance.IsPurchased);
		Assert.Equal("Biology", GameObject.Find("/MenuCanvas/SubjectsPanel/Content").GetComponentInChildren<Text>().text);
		Assert.Equal(new[] { "Human Heart", "Human Brain", "Human Lungs" }, ModelTitles());
		Run("button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[3]", "frames 3");
		Assert.False(GUIController.InteractivityLocked);
		Run("quit");
	}

	/// <summary>
	/// The server's click records must grow by exactly one. The logged share text must end with the
	/// referral code, which is the device's digi id.
	/// </summary>
	[Fact]
	public void ReferAFriendCountsTheClickAndSharesTheCode()
	{
		StartGallery();
		int before = server.Records("clicks").Length;
		Run("send CanvasManager ShowProductInfoCanvas", "button /ProductInfoCanvas/BtnReferNow", "frames 2");
		Assert.Equal(before + 1, server.Records("clicks").Length);
		Assert.Contains(Player.Log, l => l.StartsWith("share: ") && l.EndsWith("Referral Code: " + CElabController.Instance.mDigiId));
		Run("quit");
	}

	/// <summary>
	/// Presses seven home buttons in turn but expects six url lines, because BtnShare logs a share
	/// instead of opening a page. The three server pages carry the digi id as a query value.
	/// </summary>
	[Fact]
	public void HomeLinksOpenTheirPagesAndShareTheApp()
	{
		StartGallery();
		foreach (string b in new[] { "BtnARDemo", "BtnInt3DDemo", "BtnRate", "BtnFeedback", "BtnSuggest", "BtnProblem", "BtnShare" })
			Run("button /HomeCanvas/" + b);
		string id = CElabController.Instance.mDigiId.ToString();
		// Substring(5) strips the five-character "url: " prefix.
		string[] urls = Player.Log.Where(l => l.StartsWith("url: ")).Select(l => l.Substring(5)).ToArray();
		Assert.Equal(new[] { "https://youtu.be/vfOtkj1c2nM", "https://youtu.be/3cZjClk_m38", "market://details?id=com.augmented.android",
			"http://server.example/digi/digi_feedback.php?digi_id=" + id, "http://server.example/digi/digi_suggest.php?digi_id=" + id,
			"http://server.example/digi/digi_prob.php?digi_id=" + id }, urls);
		Assert.Contains(Player.Log, l => l.StartsWith("share: AugmentEd App: Check out this amazing"));
		Run("quit");
	}

	/// <summary>
	/// Loops over the three feedback kinds, setting each through SetActionType before the canvas
	/// opens. Each submit must post one record whose msg_type is the kind's number, and must close
	/// the canvas. A submit with an empty message shows "Nothing to submit!" and leaves the count
	/// at before plus three.
	/// </summary>
	[Fact]
	public void FeedbackOfEachKindIsPostedAndAnEmptyOneIsNot()
	{
		StartGallery();
		int before = server.Records("feedback").Length;
		foreach (int kind in new[] { FeedbackController.FEEDBACK, FeedbackController.SUGGESTMODEL, FeedbackController.REPORTPROBLEM })
		{
			FeedbackController.Instance.SetActionType(kind, "Kind " + kind);
			CanvasManager.Instance.ShowFeedbackCanvas();
			Run("type /FeedbackCanvas/MsgInput \"More models please\"", "button /FeedbackCanvas/BtnSubmit", "wait 1");
			Assert.Contains("\"msg_type\":\"" + kind + "\"", server.Records("feedback").Last());
			Assert.Null(GameObject.Find("/FeedbackCanvas"));
		}
		Assert.Equal(before + 3, server.Records("feedback").Length);

		CanvasManager.Instance.ShowFeedbackCanvas();
		Run("button /FeedbackCanvas/BtnSubmit");
		Assert.Equal("Nothing to submit!", Text("/MsgBoxCanvas/Panel/Message"));
		Assert.Equal(before + 3, server.Records("feedback").Length);
		Run("quit");
	}

	/// <summary>
	/// Returns the Animator state name of a panel under MenuCanvas, which the tests compare with
	/// the panels' Show and Hide state names.
	/// </summary>
	static string State(string panel) { return GameObject.Find("/MenuCanvas/" + panel).GetComponent<Animator>().state; }

	/// <summary>
	/// Closing the models panel plays its hide state at once and brings the subjects panel back
	/// after half a second. When a model is open, closing the models panel hides it but leaves
	/// PanelsCanvas in the scene.
	/// </summary>
	[Fact]
	public void PanelsCloseAndGoBackAsTheCodeSays()
	{
		StartGallery();
		OpenSubject(1);
		Assert.Equal("SubjectsPanelHide", State("SubjectsPanel"));
		Run("button /MenuCanvas/ModelsPanel/BtnClose", "frames 3");
		Assert.Equal("ModelsPanelHide", State("ModelsPanel"));
		Run("wait 0.5");
		Assert.Equal("SubjectsPanelShow", State("SubjectsPanel"));

		Run("button /MenuCanvas/SubjectsPanel/Content/SubjectButton(Clone)[1]", "wait 1", "button /MenuCanvas/ModelsPanel/ModelsScrollView/Content/ModelButton(Clone)[1]");
		WaitUntil(() => GameObject.Find("/Heart") != null);
		Run("button /MenuCanvas/ModelsPanel/BtnClose", "wait 1");
		Assert.Equal("ModelsPanelHide", State("ModelsPanel"));
		Assert.NotNull(GameObject.Find("/PanelsCanvas"));
		Run("quit");
	}

	/// <summary>
	/// Escape while the product screen is open closes that screen without quitting. Once BtnClose
	/// has shut the screen, Escape quits the player, which is why this test ends without a quit
	/// command.
	/// </summary>
	[Fact]
	public void TheBackKeyClosesTheProductScreenElseQuits()
	{
		StartGallery();
		OpenSubject(1);
		Run("button /MenuCanvas/ModelsPanel/BtnUnlock", "key Escape");
		Assert.Null(GameObject.Find("/ProductInfoCanvas"));
		Assert.False(Player.HasQuit);

		Run("button /MenuCanvas/ModelsPanel/BtnUnlock", "button /ProductInfoCanvas/BtnClose", "key Escape");
		Assert.True(Player.HasQuit);
	}

	/// <summary>
	/// DisplayMessageBox with a start value and true shows the progress bar and a cancel button.
	/// AddProgressValue adds to the bar, so 0.25 plus 0.25 reads back as 0.5 after a frame. Cancel
	/// raises OnClicked_Cancel but leaves the box visible. The one-argument form shows neither the
	/// bar nor Cancel, and its Ok button raises OnClicked_OK and hides the box.
	/// </summary>
	[Fact]
	public void TheMessageBoxShowsItsTextBarAndButtonsAndRaisesItsEvents()
	{
		StartGallery();
		int ok = 0, cancel = 0;
		MsgBoxController.OnClicked_OK += () => ok++;
		MsgBoxController.OnClicked_Cancel += () => cancel++;
		MsgBoxController box = MsgBoxController.Instance;

		box.DisplayMessageBox("Saved", 0.25f, true);
		box.AddProgressValue(0.25f);
		Run("frames 1");
		Assert.Equal(0.5f, box.GetProgressValue());
		Assert.Contains("button /MsgBoxCanvas/Panel/BtnCancel", Player.Screen());
		Run("button /MsgBoxCanvas/Panel/BtnCancel");
		Assert.Equal(1, cancel);
		Assert.True(box.IsVisible());

		box.DisplayMessageBox("Done");
		Run("frames 1");
		string screen = Player.Screen();
		Assert.DoesNotContain("FillBar", screen);
		Assert.DoesNotContain("BtnCancel", screen);
		Run("button /MsgBoxCanvas/Panel/BtnOk");
		Assert.Equal(1, ok);
		Assert.False(box.IsVisible());
		Run("quit");
	}
}
