/*
 * Exercises the lesson player's runtime pieces directly inside the gallery scene. Covered are the
 * object registry, steps and their items, character recipes, gizmo edits, animation clips built
 * from JSON, serialized behaviours and camera poses, 3D text and the busy overlay. StartLesson
 * brings up the gallery, writes a JSON-described asset bundle into the data folder, and loads it
 * through WWW as GUIController's project bundle. It then opens a new project with one step and
 * makes that step current. Place and Step act on that current step, so they depend on StartLesson
 * having run. Coroutines run on Coroutiner.Instance, and tests wait for them through Then and
 * WaitUntil.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;
using CharTrans = CCharController.CharTrans;

/// <summary>The lesson player's parts in Gallarel3DScene's /App, on a project bundle of the test's own.</summary>
[Collection("server")]
public class LessonTests : GalleryRun
{
	public LessonTests(ServerFixture server) : base(server) { }

	/// <summary>
	/// A 3D text style in JSON: Arial at size 32, a bevelled extrusion in three steps, vertex UVs
	/// scaled by 2,2,1, the bundle's Wood material and one MegaBend modifier at 45 degrees. Both
	/// the registry test and the 3D text test build from it.
	/// </summary>
	const string Style = @"{""MaterialNames"":[""Wood""],""FontName"":""Arial"",""FontSize"":32,
		""Extrusion"":{""ExtrusionMode"":""Bevel"",""ExtrusionDepth"":0.3,""BevelForce"":0.5,""Steps"":3,""BevelDepthPercentage"":0.2},
		""TextureMapping"":{""SplitSides"":true,""UVMapping"":""Vertex"",""Normalize"":true,""UVScaling"":{""x"":2,""y"":2,""z"":1}},
		""HasModifyObject"":true,""ModifierArray"":[{""ModifierName"":""MegaBend"",""CommonValues"":{""Order"":1,""Offset"":{""x"":0,""y"":1,""z"":0},
		""gizmoPos"":{""x"":0,""y"":0,""z"":0},""gizmoRot"":{""x"":0,""y"":0,""z"":0},""gizmoScale"":{""x"":1,""y"":1,""z"":1}},
		""ModifierValuesArray"":[{""FieldName"":""angle"",""Type"":""float"",""Value"":""45""}]}]}";

	/// <summary>The gallery, with a lesson bundle of the test's own open as the project's.</summary>
	void StartLesson()
	{
		StartGallery();
		// The bundle file is JSON: mainAsset names the root asset and every asset carries a type.
		// Robot has an Animator using the humanoid avatar. ActionInfo holds the action list that
		// ties the wave title to WaveController and the Hello clip.
		string file = Path.Combine(DataFolder, "Lesson.unity3d");
		File.WriteAllText(file, @"{""mainAsset"":""Robot"",""assets"":{
			""Robot"":{""type"":""GameObject"",""name"":""Robot"",""components"":[{""type"":""Animator"",""avatar"":""HumanAvatar""}]},
			""Crate"":{""type"":""GameObject"",""name"":""Crate""},
			""HumanAvatar"":{""type"":""Avatar"",""rig"":""Humanoid""},
			""ActionInfo"":{""type"":""TextAsset"",""text"":""{\""actions\"":[{\""title\"":\""wave\"",\""controller\"":\""WaveController\"",\""voice\"":\""Hello\""}]}""},
			""WaveController"":{""type"":""RuntimeAnimatorController""},
			""Hello"":{""type"":""AudioClip"",""length"":2},
			""Bell"":{""type"":""AudioClip"",""length"":1},
			""Wood"":{""type"":""Material"",""color"":[0.6,0.4,0.2,1]}}}");
		// Later Load calls read their prefabs from this bundle, so it must be set before Place
		// runs.
		GUIController.ProjectAssetBundle = new WWW("file://" + file).assetBundle;
		ProjectManager.CurrentProject = new CProject();
		ProjectManager.CurrentProject.StepList.Add(new CStep());
		// Index 0 is the only step, and the Step property reads it back through GetCurrentStep.
		GUIController.Instance.mCurrentStep = 0;
	}

	static CStep Step { get { return GUIController.Instance.GetCurrentStep(); } }

	/// <summary>
	/// Loads the prefab's root transform from the project bundle and registers it in IOManager as a
	/// COMMONOBJECT. It then adds an item to the current step whose ItemId is the new registry id
	/// and whose AssetId is the prefab name. The item is returned through out so callers can fill
	/// its DataTable or read back transform values.
	/// </summary>
	static CObject Place(string prefab, out CItem item)
	{
		CObject obj = IOManager.GetInstantiatedObject(IOManager.Instantiate(prefab, ((GameObject)GUIController.ProjectAssetBundle.Load(prefab)).transform, EnumObjectType.COMMONOBJECT));
		item = new CItem { ItemId = obj.Id, AssetId = prefab };
		Step.Add(item);
		return obj;
	}

	/// <summary>
	/// Builds a recipe whose values are all strings. The move argument is split on spaces and
	/// scaleTo on commas, so "2 0 0" and "2,2,2" each give three components. Translation starts at
	/// the origin and scaling at 1,1,1. Rotation is y 90 at both ends, and action_duration is
	/// always "1".
	/// </summary>
	static CharTrans Recipe(string action, string move, string moveTime, string scaleTo, string scaleTime)
	{
		CharTrans ct = new CharTrans { action = action, action_duration = "1" };
		string[] m = move.Split(' '), s = scaleTo.Split(',');
		ct.translation.duration = moveTime;
		ct.translation.f = new CCharController.V3Str { x = "0", y = "0", z = "0" };
		ct.translation.t = new CCharController.V3Str { x = m[0], y = m[1], z = m[2] };
		ct.rotation.f = ct.rotation.t = new CCharController.V3Str { x = "0", y = "90", z = "0" };
		ct.scaling.duration = scaleTime;
		ct.scaling.f = new CCharController.V3Str { x = "1", y = "1", z = "1" };
		ct.scaling.t = new CCharController.V3Str { x = s[0], y = s[1], z = s[2] };
		return ct;
	}

	/// <summary>
	/// DataTable keys are trigger numbers. Trigger 1 plays wave: the Animator gets Perform and
	/// WaveController, the Hello clip is placed under the main camera, and the y rotation is 90 at
	/// once. After the action Perform is false and the move and scale have reached their targets.
	/// Trigger 2, with action None and zero durations, sets no Animator bool and snaps to the
	/// origin. Trigger 3 has no entry and logs a KeyNotFoundException.
	/// </summary>
	[Fact]
	public void ACharacterPlaysItsRecipeForATrigger()
	{
		StartLesson();
		CItem item;
		CObject robot = Place("Robot", out item);
		item.DataTable[1] = Recipe("wave", "2 0 0", "1", "2,2,2", "0.5");
		item.DataTable[2] = Recipe("None", "0 0 3", "0", "1,1,1", "0");
		Animator animator = robot.gameObject.GetComponent<Animator>();

		CCharController.Instance.PlayItem(1, robot);
		Assert.True(animator.bools["Perform"]);
		Assert.Equal("WaveController", animator.runtimeAnimatorController.name);
		Assert.NotNull(GameObject.Find("/Main Camera/Hello"));
		Assert.Equal(90, robot.gameObject.transform.localRotation.eulerAngles.y, 2);
		// 1.1 seconds covers the one-second action, the one-second move and the half-second scale,
		// with a small margin.
		Run("wait 1.1");
		Assert.False(animator.bools["Perform"]);
		Assert.Equal(new Vector3(2, 0, 0), robot.gameObject.transform.localPosition);
		Assert.Equal(new Vector3(2, 2, 2), robot.gameObject.transform.localScale);

		animator.bools.Clear();
		CCharController.Instance.PlayItem(2, robot);
		Assert.Empty(animator.bools);
		Assert.Equal(new Vector3(0, 0, 0), robot.gameObject.transform.localPosition);
		CCharController.Instance.PlayItem(3, robot);
		Assert.Contains(Player.Log, l => l.StartsWith("exception: KeyNotFoundException"));
		Run("quit");
	}

	/// <summary>
	/// Registry ids count up from 0 with each Instantiate, whether the object is common, text or an
	/// experiment. The pendulum is located through a coroutine before it is placed. Releasing id 0
	/// leaves no game object, and ReInstantiate rebuilds it under the same id, while an unknown id
	/// such as 9 gives null. After FlushObjects the robot reads as destroyed only a frame later,
	/// and numbering restarts at 0.
	/// </summary>
	[Fact]
	public void TheRegistryNumbersObjectsAndStepsKeepTheirItems()
	{
		StartLesson();
		ExperimentAssets experiments = AssetManager.GetExperimentAssets();
		bool found = false;
		Coroutiner.Instance.StartCoroutine(Then(experiments.FindObject("exp_pendulum"), () => found = true));
		WaitUntil(() => found);

		CItem robotItem;
		Assert.Equal(0, Place("Robot", out robotItem).Id);
		Assert.Equal(1, IOManager.Instantiate("Title", Style, EnumObjectType.TEXT));
		Assert.Equal(2, IOManager.Instantiate("exp_pendulum", (_JExperiment)experiments.ObjectInfo._object, EnumObjectType.EXPERIMENT));
		// The text object shows "Gallarel" rather than the name passed to Instantiate, the same
		// text GenerateTTF gives for a null input.
		Assert.Equal("Gallarel", IOManager.GetInstantiatedObject(1).gameObject.GetComponent<TTFText>().Text);
		Assert.NotNull(IOManager.GetInstantiatedObject(2).gameObject.transform.FindChild("PendulumRig/Bob"));
		Assert.True(IOManager.CharacterExists());
		Assert.Single(IOManager.GetCharacters());
		Assert.Single(Step.GetCharacters());

		GameObject first = IOManager.ReleaseObject(0).gameObject;
		Assert.Null(first);
		Assert.NotNull(IOManager.ReInstantiate(0).gameObject);
		Assert.Null(IOManager.GetInstantiatedObject(9));

		// An item at order 2 raises GetMaxOrderNo to 2 and is the only item FindItemsAtOrder(2)
		// returns. After ResetOrderNos and AddOrder, the maximum is back to 0 and OrderTable is
		// expected to hold five entries.
		CItem crate = new CItem { ItemId = 5, OrderNo = 2 };
		Step.Add(crate);
		Assert.Equal(2, Step.GetMaxOrderNo());
		Assert.Same(crate, Step.FindItemsAtOrder(2).Single());
		Step.ResetOrderNos();
		Step.AddOrder();
		Assert.Equal(5, Step.OrderTable.Count);
		Assert.Equal(0, Step.GetMaxOrderNo());
		Step.RemoveItem(crate);
		Assert.False(Step.ExistsItem(5));

		GameObject robot = IOManager.GetInstantiatedObject(0).gameObject;
		IOManager.FlushObjects();
		Run("frames 1");
		// This uses == because Unity's overloaded equality reports a destroyed object as null even
		// though the reference is still set.
		Assert.True(robot == null);
		Assert.Equal(0, IOManager.Instantiate("Crate", ((GameObject)GUIController.ProjectAssetBundle.Load("Crate")).transform, EnumObjectType.COMMONOBJECT));
		Run("quit");
	}

	/// <summary>
	/// Runs on an empty start without the gallery and adds IOManager to a new object, so the
	/// registry lives in the scene. The id returned for a plain transform then finds the object
	/// under the name it was given.
	/// </summary>
	[Fact]
	public void ARegistryPlacedInTheSceneKeepsItsObjects()
	{
		Player.Start(string.Empty);
		new GameObject("Registry").AddComponent<IOManager>();
		int id = IOManager.Instantiate("Crate", new GameObject("Crate").transform, EnumObjectType.COMMONOBJECT);
		Assert.Equal("Crate", IOManager.GetInstantiatedObject(id).gameObject.name);
		Run("quit");
	}

	/// <summary>
	/// Waits for the routine on Coroutiner.Instance and then calls after, which turns the
	/// coroutine's end into a flag that WaitUntil can poll.
	/// </summary>
	static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return Coroutiner.Instance.StartCoroutine(routine);
		after();
	}

	/// <summary>
	/// OnGizmoChanged copies the object's local position, scale and rotation into the step item
	/// that has the same id. Id and AttachedObject are set by hand here as the link to that item.
	/// </summary>
	[Fact]
	public void AGizmoEditIsWrittenIntoTheItem()
	{
		StartLesson();
		CItem item;
		CObject crate = Place("Crate", out item);
		CExtra extra = crate.gameObject.AddComponent<CExtra>();
		extra.Id = crate.Id;
		extra.AttachedObject = crate;
		crate.gameObject.transform.localPosition = new Vector3(1, 2, 3);
		crate.gameObject.transform.localScale = new Vector3(2, 2, 2);
		crate.gameObject.transform.localRotation = Quaternion.Euler(0, 45, 0);

		extra.OnGizmoChanged();
		Assert.Equal(new Vector3(1, 2, 3), item.Position);
		Assert.Equal(new Vector3(2, 2, 2), item.Scale);
		Assert.Equal(45, item.Rotation.eulerAngles.y, 2);
		Run("quit");
	}

	/// <summary>
	/// The JSON names the clip, its wrap mode and curves by component type and property. AddClip
	/// keys curves with an empty path before the colon and makes the clip the object's animation
	/// clip. It also adds a MeshRenderer for the material curve. Position y keys are shifted by the
	/// object's y, so at y 1 the keys 0 and 2 become 1 and 3, while rotation and colour keys stay
	/// as written. AddClip returns null when curves are empty or missing.
	/// </summary>
	[Fact]
	public void ClipsAreMadeFromJsonAndUndoRemovesTheAddedParts()
	{
		StartLesson();
		GameObject ball = new GameObject("Ball");
		ball.transform.localPosition = new Vector3(0, 1, 20);
		string json = @"{""clipname"":""bounce"",""wrapmode"":""Loop"",""curves"":[
			{""type"":""Transform"",""property_name"":""localPosition.y"",""keys"":[{""time"":0,""value"":0},{""time"":1,""value"":2}]},
			{""type"":""Transform"",""property_name"":""localRotation.x"",""keys"":[{""time"":0,""value"":0.5}]},
			{""type"":""MeshRenderer"",""property_name"":""material._Color.a"",""keys"":[{""time"":0,""value"":1},{""time"":1,""value"":0.5}]}]}";

		AnimationClip clip = CAnimMaker.AddClip(ball, json);
		Assert.Equal("bounce", clip.name);
		Assert.Equal(WrapMode.Loop, clip.wrapMode);
		Assert.Same(clip, ball.animation.clip);
		Assert.Equal(new[] { 1f, 3f }, clip.curves[":Transform.localPosition.y"].keys.Select(k => k.value));
		Assert.Equal(new[] { 0.5f }, clip.curves[":Transform.localRotation.x"].keys.Select(k => k.value));
		Assert.Equal(new[] { 1f, 0.5f }, clip.curves[":MeshRenderer.material._Color.a"].keys.Select(k => k.value));
		Assert.NotNull(ball.GetComponent<MeshRenderer>());

		AnimationClip made = CAnimMaker.MakeClip(ball, json, new Vector3(0, -1, 0));
		// MakeClip subtracts its offset from the object's position before shifting, so y 1 minus
		// -1 gives 2, and the keys 0 and 2 become 2 and 4.
		Assert.Equal(new[] { 2f, 4f }, made.curves[":Transform.localPosition.y"].keys.Select(k => k.value));
		Assert.Null(CAnimMaker.AddClip(ball, @"{""clipname"":""none"",""curves"":[]}"));
		Assert.Null(CAnimMaker.AddClip(ball, @"{""clipname"":""none""}"));

		// CAnimation records the components added through AddComponent, and UndoAnimation removes
		// each of them and clears IsApplied.
		CAnimation animation = new CAnimation(json);
		MegaModifyObject modify = ball.AddComponent<MegaModifyObject>();
		animation.AddComponent(modify);
		animation.AddComponent(ball.AddComponent<MegaBend>());
		animation.UndoAnimation();
		Assert.Null(ball.GetComponent<MegaBend>());
		Assert.Null(ball.GetComponent<MegaModifyObject>());
		Assert.False(animation.IsApplied);
		Run("quit");
	}

	/// <summary>
	/// Runs GetObjectData into a fresh SerializationInfo that can go straight to the deserializing
	/// constructor, with no formatter or stream in between.
	/// </summary>
	static SerializationInfo Saved(ISerializable o)
	{
		SerializationInfo info = new SerializationInfo(o.GetType(), new FormatterConverter());
		o.GetObjectData(info, new StreamingContext());
		return info;
	}

	/// <summary>
	/// A behaviour flagged for position and scale round-trips its name, durations, loop flag,
	/// positions, rotation, scale, easing and sound name. A camera pose keeps its position and
	/// tween duration, and an empty SerializationInfo yields DEFAULT_TWEEN_DURATION and linear
	/// easing. The Bell clip is downloaded first so that PlaySound(true) can place a looping
	/// AudioSource under the main camera, which StopSound then stops.
	/// </summary>
	[Fact]
	public void BehavioursAndCameraPosesKeepTheirValuesAndSoundsPlay()
	{
		StartLesson();
		CBehavior behavior = new CBehavior { BehaviorName = "Spin", PositionDuration = 2, Loop = true, FromPosition = new Vector3(1, 2, 3),
			ToRotation = Quaternion.Euler(0, 90, 0), ScaleDuration = 1, ToScale = new Vector3(2, 2, 2), Easing = iTween.EaseType.easeInExpo,
			BehaviorType = CBehavior.POSITION | CBehavior.SCALE };
		behavior.SetSound("Bell");
		CBehavior read = new CBehavior(Saved(behavior), new StreamingContext());
		Assert.Equal(("Spin", 2f, true, new Vector3(1, 2, 3), 1f, new Vector3(2, 2, 2), iTween.EaseType.easeInExpo, "Bell"),
			(read.BehaviorName, read.PositionDuration, read.Loop, read.FromPosition, read.ScaleDuration, read.ToScale, read.Easing, read.Sound.ClipName));
		// Quaternion == in Unity compares within a small tolerance, which Assert.Equal would not.
		Assert.True(read.ToRotation == Quaternion.Euler(0, 90, 0));
		// BehaviorType is a set of bits, so POSITION | SCALE contains SCALE but not ROTATION.
		Assert.True(read.ContainsType(CBehavior.SCALE) && !read.ContainsType(CBehavior.ROTATION));

		CCamPos pose = new CCamPos(new Vector3(0, 4, -20), Quaternion.Euler(10, 0, 0)) { tween_duration = 3 };
		CCamPos readPose = new CCamPos(Saved(pose), new StreamingContext());
		Assert.Equal(new Vector3(0, 4, -20), readPose.position);
		Assert.Equal(3f, readPose.tween_duration);
		CCamPos defaults = new CCamPos(new SerializationInfo(typeof(CCamPos), new FormatterConverter()), new StreamingContext());
		Assert.Equal(CCamPos.DEFAULT_TWEEN_DURATION, defaults.tween_duration);
		Assert.Equal(iTween.EaseType.linear, defaults.easetype);

		bool loaded = false;
		Coroutiner.Instance.StartCoroutine(Then(AssetManager.GetSoundAssets().DownloadAudio("Bell"), () => loaded = true));
		WaitUntil(() => loaded);
		read.PlaySound(true);
		AudioSource bell = GameObject.Find("/Main Camera/Bell").GetComponent<AudioSource>();
		Assert.True(bell.isPlaying && bell.loop);
		read.StopSound();
		Assert.False(bell.isPlaying);
		Run("quit");
	}

	/// <summary>
	/// GenerateTTF copies each style field into the TTFText and writes the font size back through
	/// size. The material's red value of 0.6 comes from the bundle's Wood colour. The object takes
	/// the text as its name only after a frame. A null text yields "Gallarel", and an empty style
	/// yields null.
	/// </summary>
	[Fact]
	public void A3DTextIsBuiltFromItsStyle()
	{
		StartLesson();
		string text = "Heart";
		float size = 0;
		GameObject title = MakeTTF.Instance.GenerateTTF(Style, ref text, ref size);
		TTFText ttf = title.GetComponent<TTFText>();
		Assert.Equal(("Arial", 32f, TTFText.ExtrusionModeEnum.Bevel, 0.3f, 0.5f, 0.2f, 3), (ttf.FontId, size, ttf.ExtrusionMode, ttf.ExtrusionDepth, ttf.BevelForce, ttf.BevelDepth, ttf.NbDiv));
		Assert.Equal(3, ttf.ExtrusionSteps.Length);
		Assert.Equal((true, TTFText.UVTypeEnum.Vertex, true, new Vector3(2, 2, 1)), (ttf.SplitSides, ttf.UvType, ttf.NormalizeUV, ttf.UvScaling));
		Assert.Equal(0.6f, title.GetComponent<MeshRenderer>().sharedMaterials.Single().color.r, 3);
		MegaBend bend = title.GetComponent<MegaBend>();
		Assert.Equal((1, new Vector3(0, 1, 0), 45f), (bend.Order, bend.Offset, bend.angle));
		Assert.NotNull(title.GetComponent<MegaModifyObject>());
		Run("frames 1");
		Assert.Equal("Heart", title.name);

		text = null;
		Assert.Equal("Gallarel", MakeTTF.Instance.GenerateTTF(Style, ref text, ref size).GetComponent<TTFText>().Text);
		Assert.Null(MakeTTF.Instance.GenerateTTF(string.Empty, ref text, ref size));
		Run("quit");
	}

	/// <summary>
	/// StartCoroutine runs ShowBusy up to its first yield, and the asserts follow with no frame
	/// between, so the camera and message are expected at once. With no argument the message is
	/// "Please wait...", and HideBusy removes the camera.
	/// </summary>
	[Fact]
	public void TheBusyOverlayShowsItsMessageUntilHidden()
	{
		StartLesson();
		Coroutiner.Instance.StartCoroutine(BusyManager.ShowBusy("Loading lesson"));
		Assert.NotNull(GameObject.Find("/BusyCamera"));
		Assert.Equal("Loading lesson", BusyManager.Instance.statusMsg.Text);
		Coroutiner.Instance.StartCoroutine(BusyManager.ShowBusy());
		Assert.Equal("Please wait...", BusyManager.Instance.statusMsg.Text);
		Coroutiner.Instance.StartCoroutine(BusyManager.HideBusy());
		Assert.Null(GameObject.Find("/BusyCamera"));
		Run("quit");
	}
}
