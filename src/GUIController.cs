using System.Collections;
using UnityEngine;

/// <summary>
/// The viewer's hub on "Main Camera": its cameras, its mode and the paths the tools read. It starts
/// the gallery and opens the model the gallery hands it.
/// </summary>
public class GUIController : MonoBehaviour
{
	public static GUIController Instance;

	// The bundle of the model open in the viewer; null until the first one opens.
	public static AssetBundle ProjectAssetBundle;

	// Set for a model that is neither free nor paid for.
	public static bool InteractivityLocked;

	public Camera mainCamera;
	public Camera ARCamera;
	public OperationMode opMode = OperationMode.VIEWER;
	public bool IsRunningInOpenGL = false;
	public string loggingUsername = string.Empty;
	public string SUBJECTS_BASEPATH = string.Empty;
	public string ContentDir = string.Empty;
	public string ModelNameToLoad = string.Empty;
	public bool IsAnimatedModel = false;

	private GUIController()
	{
		Instance = this;
	}

	void Awake()
	{
		SUBJECTS_BASEPATH = Application.persistentDataPath + "/Subjects/";
	}

	/// <summary>
	/// The first run asks for the user's details first; later runs go straight to the gallery.
	/// </summary>
	void Start()
	{
		if (!PlayerPrefs.HasKey(Constants.KEY_FIRST_RUN)) {
			CanvasManager.Instance.ShowIntroCanvas();
		} else {
			CElabController.Instance.StartUI();
		}
	}

	void OnClicked_GalleryItem(string modelName)
	{
		StartCoroutine(OpenModel(modelName));
	}

	/// <summary>
	/// Loads the model's bundle from ContentDir, makes the model the current project's first item,
	/// loads its titles and shows the viewer's panels.
	/// </summary>
	IEnumerator OpenModel(string modelName)
	{
		WWW www = new WWW("file://" + ContentDir + modelName + ".unity3d");
		yield return www;
		if (www.error != null) {
			Debug.LogError("Failed to load the model " + modelName + ": " + www.error);
			yield break;
		}

		IOManager.FlushObjects();
		if (ProjectAssetBundle != null) {
			ProjectAssetBundle.Unload(false);
		}
		ProjectAssetBundle = www.assetBundle;
		GameObject prefab = ProjectAssetBundle.Load(modelName) as GameObject;

		CItem item = new CItem();
		item.ItemId = IOManager.Instantiate(modelName, prefab.transform, EnumObjectType.COMMONOBJECT);
		item.AssetId = modelName;
		CStep step = new CStep();
		step.Add(item);
		ProjectManager.CurrentProject = new CProject();
		ProjectManager.CurrentProject.StepList.Add(step);

		LanguageManager.Instance.LoadModelResources(modelName);
		CanvasManager.Instance.ShowPanelsCanvas();
	}
}
