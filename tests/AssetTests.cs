/*
 * Exercises the gallery's asset loaders in the scene that GalleryRun starts, with a shared server
 * fixture that records which bundle paths were fetched. RunCoroutine drives the app's coroutines
 * to completion by chaining a flag after them and blocking until it is set. Some tests install a
 * bundle of their own as the open project's. Others set a content key in Constants for part of the
 * test and clear it in finally, so later tests see none. The collection attribute groups these
 * tests with the others sharing the server, so xUnit does not run them in parallel.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The asset libraries, experiments, the encrypted subject list and the licence check, in Gallarel3DScene.</summary>
[Collection("server")]
public class AssetTests : GalleryRun
{
	/// <summary>
	/// The fixture is handed to the base class, and Fetches reads its records.
	/// </summary>
	public AssetTests(ServerFixture server) : base(server) { }

	/// <summary>Runs one of the app's coroutines on the scene's Coroutiner until it ends.</summary>
	static void RunCoroutine(IEnumerator routine)
	{
		// The flag is only set after the wrapped routine finishes, because Then yields on it
		// first; WaitUntil then blocks the test until that point.
		bool done = false;
		Coroutiner.Instance.StartCoroutine(Then(routine, () => done = true));
		WaitUntil(() => done);
	}

	static IEnumerator Then(IEnumerator routine, Action after)
	{
		// Yielding on the started coroutine makes after run only when the routine and all its
		// nested yields are done.
		yield return Coroutiner.Instance.StartCoroutine(routine);
		after();
	}

	/// <summary>A project bundle of the test's own, made the open project's as the gallery would.</summary>
	void OpenProjectBundle()
	{
		string file = Path.Combine(DataFolder, "Lesson.unity3d");
		// The assets cover each loader tested below: a text style, a plain object, an object with
		// an effect child, sounds, materials, an animation clip's data, and an action list that
		// ties the action wave to an animator controller and a voice clip.
		File.WriteAllText(file, @"{""mainAsset"":""Lesson"",""assets"":{
			""Lesson"":{""type"":""TextAsset"",""text"":""lesson""},
			""Title3D"":{""type"":""TextAsset"",""text"":""{\""FontName\"":\""Arial\""}""},
			""Table"":{""type"":""GameObject"",""name"":""Table""},
			""Volcano"":{""type"":""GameObject"",""name"":""Volcano"",""children"":[{""name"":""FX_object""}]},
			""Bell"":{""type"":""AudioClip"",""length"":1},
			""Wood"":{""type"":""Material"",""color"":[0.6,0.4,0.2,1]},
			""Night"":{""type"":""Material"",""color"":[0,0,0.2,1]},
			""JumpClip"":{""type"":""TextAsset"",""text"":""{\""curve\"":[0,1]}""},
			""ActionInfo"":{""type"":""TextAsset"",""text"":""{\""actions\"":[{\""title\"":\""wave\"",\""controller\"":\""WaveController\"",\""voice\"":\""Hello\""}]}""},
			""WaveController"":{""type"":""RuntimeAnimatorController""},
			""Hello"":{""type"":""AudioClip"",""length"":2}}}");
		// The later id, sound, material, skybox, animation and action lookups read this bundle
		// once it is set as the project bundle.
		GUIController.ProjectAssetBundle = new WWW("file://" + file).assetBundle;
	}

	/// <summary>
	/// Counts records whose JSON holds the exact path. Comparing counts before and after a call
	/// shows how many fetches that call caused.
	/// </summary>
	int Fetches(string path) { return server.Records("asset-fetches").Count(r => r.Contains("\"path\":\"" + path + "\"")); }

	[Fact]
	public void LibrariesLoadAndBundlesComeFromTheServerOncePerURL()
	{
		StartGallery();
		RunCoroutine(AssetManager.LoadAssets());
		// The first FindObject must fetch the pendulum bundle exactly once.
		int before = Fetches("Experiments/Pendulum.unity3d");
		RunCoroutine(AssetManager.GetExperimentAssets().FindObject("exp_pendulum"));
		Assert.Equal(before + 1, Fetches("Experiments/Pendulum.unity3d"));
		Assert.StartsWith("Loaded http://models.example/3dassets/Experiments/Pendulum.unity3d in ", CStatusManager.Status);
		Assert.False(CStatusManager.Visible);
		Run("quit");

		// The scene is restarted directly, and the pendulum must be found again without a second
		// fetch, so the count stays at before + 1.
		Player.Start("Gallarel3DScene");
		Run("wait 1");
		RunCoroutine(AssetManager.GetExperimentAssets().FindObject("exp_pendulum"));
		Assert.Equal(EnumObjectType.EXPERIMENT, AssetManager.GetExperimentAssets().ObjectInfo._type);
		Assert.Equal(before + 1, Fetches("Experiments/Pendulum.unity3d"));
		Run("quit");
	}

	[Fact]
	public void AnIdIsATextStyleElseAnObjectElseNothing()
	{
		StartGallery();
		OpenProjectBundle();
		// Title3D is a text asset and reads as TEXT, Table as a common object, and Volcano, with
		// its FX_object child, as EXPLOSIVE. An unknown id leaves ObjectInfo null.
		RunCoroutine(AssetManager.GetObjectInfo("Title3D"));
		Assert.Equal(EnumObjectType.TEXT, AssetManager.ObjectInfo._type);
		RunCoroutine(AssetManager.GetObjectInfo("Table"));
		Assert.Equal(EnumObjectType.COMMONOBJECT, AssetManager.ObjectInfo._type);
		RunCoroutine(AssetManager.GetObjectInfo("Volcano"));
		Assert.Equal(EnumObjectType.EXPLOSIVE, AssetManager.ObjectInfo._type);
		RunCoroutine(AssetManager.GetObjectInfo("Nothing"));
		Assert.Null(AssetManager.ObjectInfo);
		Run("quit");
	}

	[Fact]
	public void EachLoaderAnswersItsOwnLookUps()
	{
		StartGallery();
		OpenProjectBundle();
		SoundAssets sounds = AssetManager.GetSoundAssets();
		// A sound cannot be looked up until DownloadAudio has run for it.
		Assert.Null(sounds.GetClip("Bell"));
		RunCoroutine(sounds.DownloadAudio("Bell"));
		Assert.Equal("Bell", sounds.GetClip("Bell").name);

		MaterialAssets materials = AssetManager.GetMaterialAssets();
		Assert.Equal(0.6f, materials.GetMaterial("Wood").color.r, 3);
		int before = Fetches("Materials/Copper.unity3d");
		// Downloading Copper twice must fetch its bundle only once.
		RunCoroutine(materials.DownloadMaterial("Copper"));
		RunCoroutine(materials.DownloadMaterial("Copper"));
		Assert.Equal(before + 1, Fetches("Materials/Copper.unity3d"));

		SkyboxAssets skies = AssetManager.GetSkyboxAssets();
		RunCoroutine(skies.FindObject("Night"));
		Assert.Equal(0.2f, ((Material)skies.ObjectInfo._object).color.b, 3);

		AnimationAssets animations = AssetManager.GetAnimationAssets();
		// A style with no clip name is downloaded first, and the named clip's text must still come
		// back afterwards. The first argument to GetClipData is arbitrary here.
		RunCoroutine(animations.DownloadClipData(new CAnimationStyle()));
		RunCoroutine(animations.DownloadClipData(new CAnimationStyle { ClipName = "JumpClip" }));
		Assert.Equal("{\"curve\":[0,1]}", animations.GetClipData("any", "JumpClip"));
		Assert.Empty(animations.GetAnimationList(EnumAssetType.ENTRY));

		ObjectAssets objects = AssetManager.GetObjectAssets();
		// Through ActionInfo the wave action resolves to the Hello voice and WaveController. An
		// action not listed gives null.
		Assert.Equal("Hello", objects.GetVoiceForAction("Robot", "wave").name);
		Assert.Equal("WaveController", objects.GetAnimatorController("Robot", "wave").name);
		Assert.Null(objects.GetVoiceForAction("Robot", "dance"));
		Run("quit");
	}

	[Fact]
	public void AnExperimentIsFoundByIdAndParsedWithItsVectors()
	{
		StartGallery();
		ExperimentAssets experiments = AssetManager.GetExperimentAssets();
		RunCoroutine(experiments.FindObject("exp_titration"));
		// The experiment found by id is parsed into _JExperiment, with camera positions, thumbnail
		// positions and fly path points read as vectors.
		_JExperiment found = (_JExperiment)experiments.ObjectInfo._object;
		Assert.Equal("Acid-base titration", found.experimentTitle);
		Assert.Equal(new Vector3(0, 4, -20), found.camposition);
		Assert.Equal(new Vector3(0, 2, -8), found.thumbs[0].camerapos);
		Assert.Equal("TitrationRig", found.thumbs[0].prefab);
		Assert.Equal(new Vector3(0, 4, -20), new Vector3(found.cam1flydata.movepath[0].x, found.cam1flydata.movepath[0].y, found.cam1flydata.movepath[0].z));
		Assert.Contains("Step: Set up", found.ToString());
		Assert.Equal(new[] { "Physics", "Chemistry" }, experiments.GetCategories());

		// GetExperiment searches by thumbnail name and writes the owning experiment's id back
		// through the ref parameter.
		string id = null;
		Assert.Equal("Acid-base titration", experiments.GetExperiment(ref id, "titration_thumb").experimentTitle);
		Assert.Equal("exp_titration", id);
		Assert.Equal("TitrationRig", experiments.GetPrefab("exp_titration", "TitrationRig").name);

		RunCoroutine(experiments.FindObject("exp_missing"));
		Assert.Null(experiments.ObjectInfo);
		Run("quit");
	}

	/// <summary>A content key of the test's own, in the two fields that otherwise hold none.</summary>
	static void UseContentKey(bool withKey)
	{
		// With true, a fresh AES key and IV fill Constants.miftha and Constants.tawla. With false,
		// both become empty arrays, which the finally blocks use so that no key is left behind.
		using (Aes aes = Aes.Create())
		{
			Constants.miftha = withKey ? aes.Key : new byte[0];
			Constants.tawla = withKey ? aes.IV : new byte[0];
		}
	}

	[Fact]
	public void TheSubjectCatalogueIsDecryptedWithTheContentKey()
	{
		StartGallery();
		UseContentKey(true);
		try
		{
			string basePath = GUIController.Instance.SUBJECTS_BASEPATH;
			Directory.CreateDirectory(basePath);
			string json = "{\"Subjects\":[{\"name\":\"Biology\",\"path\":\"Bio\\\\Cells\"},{\"name\":\"Physics\",\"path\":\"Phy\"}]}";
			// The catalogue is written encrypted with Kootneethi.Gaffal under the test key. Its
			// backslash path must come back prefixed with the base path and using a forward slash.
			File.WriteAllBytes(basePath + "Subjects.json", Kootneethi.Gaffal(Encoding.UTF8.GetBytes(json)));

			SubjectsDownloader subjects = new SubjectsDownloader();
			subjects.LoadSubjects();
			Assert.Equal(new[] { "Biology", "Physics" }, subjects.subjectsNames);
			Assert.Equal(basePath + "Bio/Cells", subjects.subjects.Subjects[0].path);

			// Sixteen arbitrary bytes are no valid catalogue, so LoadSubjects must throw and log
			// its failure.
			File.WriteAllBytes(basePath + "Subjects.json", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });
			Assert.ThrowsAny<Exception>(() => new SubjectsDownloader().LoadSubjects());
			Assert.Contains(Player.Log, l => l.StartsWith("error: !!! LoadSubjects() failed"));
		}
		finally
		{
			UseContentKey(false);
		}
		// Once the key is emptied, loading the file must fail as well.
		Assert.ThrowsAny<Exception>(() => new SubjectsDownloader().LoadSubjects());
		Run("quit");
	}

	[Fact]
	public void NoSettingGivesTheContentKey()
	{
		// The key file is named in CONTENT_KEY_FILE before a new copy of the app's assembly is
		// loaded, so that copy sets up its statics with the variable present.
		string keyFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".key");
		File.WriteAllLines(keyFile, new[] { Convert.ToBase64String(new byte[32]), Convert.ToBase64String(new byte[16]) });
		Environment.SetEnvironmentVariable("CONTENT_KEY_FILE", keyFile);
		// The app's classes as a new start makes them, with the setting in its environment.
		var start = new System.Runtime.Loader.AssemblyLoadContext("start", true);
		try
		{
			// Reflection reads the new copy's Constants. Both fields stay empty, so the
			// environment setting alone supplies no key.
			Type constants = start.LoadFromAssemblyPath(typeof(Constants).Assembly.Location).GetType("Constants");
			Assert.Empty((byte[])constants.GetField("miftha").GetValue(null));
			Assert.Empty((byte[])constants.GetField("tawla").GetValue(null));
		}
		finally
		{
			// Clearing the variable and unloading the collectible context keeps neither from
			// reaching other tests.
			Environment.SetEnvironmentVariable("CONTENT_KEY_FILE", null);
			start.Unload();
			File.Delete(keyFile);
		}
	}

	[Fact]
	public void TheLicenceCheckRefusesAMissingOrUnreadableFile()
	{
		StartGallery();
		int licence = -1;
		// With no config file the callback must report 0.
		RunCoroutine(CTools.GetLicenseType(v => licence = v));
		Assert.Equal(0, licence);

		// A plain, unencrypted config is also refused with 0, both without a key and with one set.
		File.WriteAllBytes(CTools.GetConfigFilePath(), Encoding.ASCII.GetBytes("{\"lictype\":1,\"username\":\"me\"}"));
		licence = -1;
		RunCoroutine(CTools.GetLicenseType(v => licence = v));
		Assert.Equal(0, licence);

		UseContentKey(true);
		try
		{
			licence = -1;
			RunCoroutine(CTools.GetLicenseType(v => licence = v));
			Assert.Equal(0, licence);
		}
		finally
		{
			UseContentKey(false);
		}
		Run("quit");
	}
}
