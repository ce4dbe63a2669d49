/*
 * Tests single components, mostly in small scenes built by a setup delegate that Player.Register
 * stores and Player.Start runs by name. A few run through the AR viewer with a bundle written to
 * the data folder. Part makes a mesh object with filter, renderer and collider, the pieces most of
 * these components act on. ArCamera makes a tagged main camera carrying the AR behaviour. The
 * checks read component state directly or match the text printed by the tree and screen commands.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The small components that models and scenes carry: effects, walking animals, tracking handlers, developer tools, downloads, highlight.</summary>
public class ComponentTests : ARRun
{
	/// <summary>
	/// These are the three mesh components each colourable region carries, spliced into the bundle
	/// JSON for every leaf.
	/// </summary>
	const string Leaf = "\"components\":[{\"type\":\"MeshFilter\"},{\"type\":\"MeshRenderer\"},{\"type\":\"MeshCollider\"}]";

	/// <summary>A model as the launcher's content holds it: a map of regions to colour, and a hovering flip-book car.</summary>
	const string MapBundle = "{\"mainAsset\":\"Map\",\"assets\":{\"Map\":{\"type\":\"GameObject\",\"name\":\"Map\","
		+ "\"components\":[{\"type\":\"Countries_Random_Colors\",\"useDarkColor\":true,\"myShader\":\"Diffuse\"},{\"type\":\"ShadowOFF\"}],\"children\":["
		+ "{\"name\":\"India\"," + Leaf + "},{\"name\":\"Europe\",\"children\":[{\"name\":\"France\"," + Leaf + "},"
		+ "{\"name\":\"Iberia\",\"children\":[{\"name\":\"Spain\"," + Leaf + "}]}]},"
		+ "{\"name\":\"Car\",\"position\":[0,2,0],\"components\":[{\"type\":\"MeshRenderer\"},{\"type\":\"Image_Sequence\",\"timeDelay\":0.5},"
		+ "{\"type\":\"Hover\",\"upperLimit\":1,\"speed\":0.1},{\"type\":\"Animation\",\"clips\":[{\"name\":\"drive\",\"length\":1}]},{\"type\":\"LoopAnimation\"}]}]}}}";

	/// <summary>
	/// Returns the new part so calls can nest and build a hierarchy in one expression.
	/// </summary>
	static GameObject Part(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<MeshCollider>();
		go.transform.parent = parent;
		return go;
	}

	static GameObject ArCamera()
	{
		// The MainCamera tag lets Camera.main find this camera, and the position puts it ten units
		// behind the origin.
		GameObject camera = new GameObject("ARCamera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<QCARBehaviour>();
		return camera;
	}

	static T Find<T>(string path) where T : Component
	{
		// A missing object makes this throw rather than return null, so a wrong path fails the
		// test at once.
		return GameObject.Find(path).GetComponent<T>();
	}

	[Fact]
	public void ModelEffectsColourTheMapAndAnimateTheCar()
	{
		string content = Path.Combine(DataFolder, "content") + "/";
		Directory.CreateDirectory(content);
		File.WriteAllText(content + "Map.unity3d", MapBundle);
		StartViewer("Map", content: content);
		Run("press NoARModeBtn", "frames 2");

		string tree = Run("tree ARObject");
		// Each region gets a fixed colour, including Spain, two levels down under Europe. One
		// renderer is checked for both shadow flags off, and the flip-book has set its first frame
		// texture.
		Assert.Contains("India pos (0, 0, 0) rot (0, 0, 0) scale (1, 1, 1) [MeshFilter, MeshRenderer (colour (0.953, 0.608, 0.075))", tree);
		Assert.Contains("France pos (0, 0, 0) rot (0, 0, 0) scale (1, 1, 1) [MeshFilter, MeshRenderer (colour (0.835, 0.329, 0.004))", tree);
		Assert.Contains("MeshRenderer (colour (0.757, 0.224, 0.169), casts no shadow, receives no shadow)", tree);
		Assert.Contains("texture car_0001", tree);

		Transform car = GameObject.Find("Car").transform;
		float last = car.localPosition.y;
		// Car starts at y 2, above Hover's upper limit of 1, so for twelve frames it may only
		// descend.
		for (int i = 0; i < 12; i++)
		{
			Run("frames 1");
			Assert.True(car.localPosition.y < last, "Hover comes down from above its upper limit");
			last = car.localPosition.y;
		}
		// A further 0.3 seconds later the flip-book shows its second frame.
		Assert.Contains("texture car_0002", Run("wait 0.3", "tree ARObject/Map(Clone)/Car"));
		Run("wait 2");
		Assert.True(car.GetComponent<Animation>().isPlaying);
		// After two more seconds the looped animation is playing, and the hover stays within its
		// range, with 0.1 slack.
		Assert.InRange(car.localPosition.y, -0.1f, 1.1f);
	}

	[Fact]
	public void FlipBookPlaysOnceAfterReEnabling()
	{
		// The setup builds a single part with a flip-book at 0.5 seconds per frame.
		Player.Register("Flip", () => Part("Screen").AddComponent<Image_Sequence>().timeDelay = 0.5f);
		Player.Start("Flip");
		Image_Sequence flip = Find<Image_Sequence>("Screen");
		Assert.Equal(4, flip.images.Length);
		// Re-enabling restarts it. After 1.5 seconds it has stepped 1.5 / 0.5 = 3 frames, reaching
		// car_0003, the fourth of its four images.
		flip.enabled = false;
		flip.enabled = true;
		Run("wait 1.5");
		Assert.Equal("car_0003", flip.GetComponent<MeshRenderer>().material.mainTexture.name);
	}

	[Fact]
	public void MeshColliderOffAndMirrorFlipSetTheirOwnParts()
	{
		Player.Register("Globe", () =>
		{
			GameObject globe = new GameObject("Globe");
			Transform asia = new GameObject("ASIA").transform, africa = new GameObject("AFRICA").transform;
			asia.parent = africa.parent = globe.transform;
			// Japan sits under ASIA/East/Islands and Kenya under AFRICA/East. Only Japan ends with
			// a disabled collider, no mesh and a renderer that receives no shadow, so
			// MeshColliderOff works on the ASIA branch alone.
			Part("Japan", Part("Islands", new GameObject("East") { transform = { parent = asia } }.transform).transform);
			Part("Kenya", new GameObject("East") { transform = { parent = africa } }.transform);
			globe.AddComponent<MeshColliderOff>();
			// With MirrorFlip on the camera, a point right of centre must land on the left half of
			// the screen.
			ArCamera().AddComponent<MirrorFlip>();
		});
		Player.Start("Globe");

		string tree = Run("tree Globe");
		Assert.Contains("Japan pos (0, 0, 0) rot (0, 0, 0) scale (1, 1, 1) [MeshFilter, MeshRenderer (colour (1, 1, 1), receives no shadow), MeshCollider (disabled)]", tree);
		Assert.Contains("Kenya pos (0, 0, 0) rot (0, 0, 0) scale (1, 1, 1) [MeshFilter, MeshRenderer (colour (1, 1, 1)), MeshCollider]", tree);
		Assert.Null(Find<MeshCollider>("Japan").sharedMesh);
		Assert.True(Camera.main.WorldToScreenPoint(new Vector3(1, 0, 0)).x < Screen.width / 2, "the mirrored camera shows the right on the left");
	}

	[Fact]
	public void AnimalWalksOutOfViewTurnsAndComesBack()
	{
		Player.Register("Zoo", () =>
		{
			ArCamera();
			GameObject animal = Part("Elephant");
			animal.AddComponent<ViewStatus>();
			animal.AddComponent<TranslateAnimals>();
			Part("Zebra").AddComponent<ViewStatus>().gameObject.AddComponent<TranslateAnimals>();
		});
		Player.Start("Zoo");
		Transform animal = GameObject.Find("Elephant").transform;
		// PlayTranslate places the animal at z 50 at once. Over 60 frames it must pass the camera
		// at z -10, turn to 180 degrees and head back more than 100 units.
		animal.GetComponent<TranslateAnimals>().PlayTranslate("walk", 300);
		Assert.Equal(50, animal.localPosition.z);

		float nearest = 50;
		for (int i = 0; i < 60; i++)
		{
			Run("frames 1");
			nearest = Math.Min(nearest, animal.localPosition.z);
		}
		Assert.True(nearest < -10, "the animal walks out of view behind the camera");
		Assert.Equal(180, animal.localRotation.eulerAngles.y, 1);
		Assert.True(animal.localPosition.z > nearest + 100, "turned round, it comes back");

		Transform zebra = GameObject.Find("Zebra").transform;
		// The zebra runs alongside. After StopTranslation the elephant stays put while the zebra
		// keeps moving, so stopping acts on one instance only.
		zebra.GetComponent<TranslateAnimals>().PlayTranslate("walk", 30);
		Run("wait 0.5");
		animal.GetComponent<TranslateAnimals>().StopTranslation();
		Run("frames 1");
		float z = animal.localPosition.z, zebraZ = zebra.localPosition.z;
		Run("wait 1");
		Assert.Equal(z, animal.localPosition.z);
		Assert.NotEqual(zebraZ, zebra.localPosition.z);
	}

	[Fact]
	public void TrackingHandlersShowContentOnlyWhileTracked()
	{
		Player.Register("Targets", () =>
		{
			ArCamera();
			foreach (string name in new[] { "Plain", "Wire" })
			{
				GameObject target = new GameObject(name);
				target.AddComponent<ImageTargetBehaviour>().mTrackableName = name;
				if (name == "Plain") target.AddComponent<MyTrackableEventHandler>();
				else target.AddComponent<WireframeTrackableEventHandler>();
				Part(name + "Model", target.transform).AddComponent<WireframeBehaviour>();
			}
		});
		Player.Start("Targets");
		QCARManager.Instance.Init();

		// Before tracking, each model's renderer and wireframe are off. Found turns renderer with
		// collider, or renderer with wireframe, on, and lost turns them off again. The plain
		// handler also records isMarkerFound.
		Assert.False(Find<MeshRenderer>("PlainModel").enabled);
		Assert.False(Find<WireframeBehaviour>("WireModel").enabled);
		Run("track Plain found", "track Wire found");
		Assert.True(Find<MeshRenderer>("PlainModel").enabled && Find<MeshCollider>("PlainModel").enabled);
		Assert.True(Find<MyTrackableEventHandler>("Plain").isMarkerFound);
		Assert.True(Find<MeshRenderer>("WireModel").enabled && Find<WireframeBehaviour>("WireModel").enabled);
		Run("track Plain lost", "track Wire lost");
		Assert.False(Find<MeshCollider>("PlainModel").enabled);
		Assert.False(Find<MeshCollider>("WireModel").enabled || Find<WireframeBehaviour>("WireModel").enabled);
	}

	[Fact]
	public void DeveloperToolsLoadDataSetsPlaceModelsScaleAndCount()
	{
		Player.Register("Tools", () =>
		{
			GameObject camera = ArCamera();
			SelectDataSet select = camera.AddComponent<SelectDataSet>();
			select.loader = camera.AddComponent<DataSetLoadBehaviour>();
			GameObject parent = new GameObject("Parent"), wall = new GameObject("Wall"), wall6 = new GameObject("Wall6x6");
			parent.transform.localScale = new Vector3(2, 2, 2);
			ShowMagalyaan show = parent.AddComponent<ShowMagalyaan>();
			show.irisYaan1 = wall;
			show.irisYaan2 = wall6;
			show.parent = parent;
			parent.AddComponent<ObjectScale>();
			new GameObject("FPS").AddComponent<FPSCounter>();
		});
		Player.Start("Tools");

		// Each data set button leaves only that set loaded and active, replacing the one before.
		Run("press ColorMarker");
		Assert.Contains("data sets loaded [ColorMarker], active [ColorMarker]", Run("screen"));
		Run("press BIO10");
		Assert.Contains("data sets loaded [BIO10], active [BIO10]", Run("screen"));

		// Pressing Wall1 and then Wall6x6 leaves only the Wall6x6 clone under Parent, so each
		// press replaces the last. The clone's local scale is 0.04 even though Parent is scaled by
		// 2.
		Run("press Wall1", "press Wall6x6", "frames 1");
		Assert.Equal(new[] { "Wall6x6(Clone)" }, GameObject.Find("Parent").transform.children.Select(c => c.name));
		Assert.Equal(0.04f, GameObject.Find("Wall6x6(Clone)").transform.localScale.x, 3);

		// This click hits ObjectScale's control and raises Parent's scale from 2 to 5.1.
		Run("click 60 687");
		Assert.Equal(5.1f, GameObject.Find("Parent").transform.localScale.x, 2);
		Run("wait 1");
		// After a second the counter's GUIText shows 30 fps.
		Assert.Contains("GUIText (\"30 fps\" at (0, 0, 0))", Run("tree FPS"));
	}

	[Fact]
	public void TouchDragMovesItsLabelAndBackKeyLoadsItsScene()
	{
		Player.Register("Home", () => new GameObject("HomeRoot"));
		Player.Register("Labels", () =>
		{
			GameObject label = new GameObject("Label");
			label.transform.position = new Vector3(0.5f, 0.5f, 0);
			label.AddComponent<GUIText>().text = "Drag me";
			label.AddComponent<CGUITouchDrag>().obj = label;
			label.AddComponent<CNavigateBack>().sceneToLoad = "Home";
		});
		Player.Start("Labels");

		// The drag ends at (900, 200), but the pixel offset ends at (900, 520), so the y value is
		// not copied straight from the drag.
		Run("drag 645 365 900 200");
		Assert.Equal(new Vector2(900, 520), Find<GUIText>("Label").pixelOffset);
		// Escape makes CNavigateBack load the scene named in sceneToLoad.
		Run("key Escape");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void BundlesDownloadIntoCallbacksAndTextures()
	{
		string bundle = Path.Combine(DataFolder, "walls.unity3d"), list = Path.Combine(DataFolder, "walls.json");
		Directory.CreateDirectory(DataFolder);
		// The bundle holds two textures, and the list maps index keys to their names. The loader
		// is expected to log the second name.
		File.WriteAllText(bundle, "{\"mainAsset\":\"Brick\",\"assets\":{\"Brick\":{\"type\":\"Texture2D\",\"width\":8,\"height\":4},\"Stone\":{\"type\":\"Texture2D\",\"width\":2,\"height\":2}}}");
		File.WriteAllText(list, "{\"0\":\"Brick\",\"1\":\"Stone\"}");
		Player.Register("Loads", () =>
		{
			LoadAssetBundles loader = new GameObject("Loader").AddComponent<LoadAssetBundles>();
			loader.jPath = "file://" + list;
			loader.abPath = "file://" + bundle;
			loader.version = 1;
		});
		Player.Start("Loads");
		Assert.Contains("log: Second object: Stone", Run("wait 1", "screen"));

		Assert.Equal(new[] { "Brick", "Stone" }, new Downloader().DownLoadTex("file://" + bundle).Select(t => t.name));
		// missing starts non-null, so the null check proves the callback ran and passed null for
		// the absent file.
		AssetBundle got = null, missing = new AssetBundle();
		MonoBehaviour host = Find<LoadAssetBundles>("Loader");
		host.StartCoroutine(Download3DObject.DownLoadThreeDObject("file://" + bundle, 1, b => got = b));
		host.StartCoroutine(Download3DObject.DownLoadThreeDObject("file://" + bundle + ".missing", 1, b => missing = b));
		Run("frames 2");
		Assert.Equal(8, ((Texture)got.mainAsset).width);
		Assert.Null(missing);
	}

	[Fact]
	public void HighlightMovesBetweenPartsAndClears()
	{
		Player.Register("Parts", () =>
		{
			Part("Lung").AddComponent<CHighlight>();
			Part("Liver").AddComponent<CHighlight>();
		});
		Player.Start("Parts");
		GameObject lung = GameObject.Find("Lung"), liver = GameObject.Find("Liver");
		// Reads the colour through the renderer's material, which the highlight changes.
		Func<GameObject, Color> colour = go => go.renderer.material.color;

		// Highlighting Liver after Lung turns Lung back to white, so only one part is highlighted
		// at a time. Passing null with false clears the current part, and Liver can then be
		// highlighted again.
		HighlightManager.Highlight(lung, true);
		HighlightManager.Highlight(liver, true);
		Assert.Equal(new Color(1, 1, 1), colour(lung));
		Assert.Equal(new Color(1f, 0.8f, 0.2f), colour(liver));
		HighlightManager.Highlight(null, false);
		Assert.Equal(new Color(1, 1, 1), colour(liver));
		HighlightManager.Highlight(liver, true);
		Assert.Equal(new Color(1f, 0.8f, 0.2f), colour(liver));
	}
}
