using System.Collections;
using UnityEngine;

/// <summary>
/// The viewer's hub on "Main Camera": its cameras, its mode and the paths the tools read. It starts
/// the gallery and opens the model the gallery hands it.
/// </summary>
public class GUIController : MonoBehaviour
{
	public enum EnumSelectionMode { ThreeDMode, ARMode, SBSMode }

	// The clips of the model's bundle that the peel and highlight tools play on a part.
	private const string PEEL_CLIP = "peelAnim";
	private const string PEEL_UNDO_CLIP = "peelAnim_undo";
	private const string HIGHLIGHT_CLIP = "highlightAnim";
	private const string HIGHLIGHT_UNDO_CLIP = "highlightAnim_undo";

	public static GUIController Instance;

	// The bundle of the model open in the viewer; null until the first one opens.
	public static AssetBundle ProjectAssetBundle;

	// Set for a model that is neither free nor paid for.
	public static bool InteractivityLocked;

	public Camera mainCamera;
	public Camera ARCamera;
	public EnumSelectionMode selectedMode = EnumSelectionMode.ThreeDMode;
	public CMainController mainController;
	public TTGUIHandler guihandler;
	public TBDragOrbit tbOrbit;
	public CBoundingBoxController boundingBoxController;
	public bool IsInDrawingMode = false;
	public int mCurrentStep = 0;
	public string SelectedTextureName = string.Empty;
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
		SelectedTextureName = modelName;
		GameObject prefab = ProjectAssetBundle.Load(modelName) as GameObject;

		CItem item = new CItem();
		item.ItemId = IOManager.Instantiate(modelName, prefab.transform, EnumObjectType.COMMONOBJECT);
		item.AssetId = modelName;
		CStep step = new CStep();
		step.Add(item);
		ProjectManager.CurrentProject = new CProject();
		ProjectManager.CurrentProject.StepList.Add(step);

		LanguageManager.Instance.LoadModelResources(modelName);
		// The viewer takes the new model as its target when it is enabled again.
		mainController.enabled = false;
		mainController.enabled = true;
		CanvasManager.Instance.ShowPanelsCanvas();
	}

	public CStep GetCurrentStep()
	{
		return ProjectManager.CurrentProject.StepList[mCurrentStep];
	}

	/// <summary>
	/// The Animator of the current step's first character, or null when there is no project or the
	/// step has no character.
	/// </summary>
	public Animator GetAnimator()
	{
		if (ProjectManager.CurrentProject == null) {
			return null;
		}
		CObject[] characters = GetCurrentStep().GetCharacters();
		return characters.Length > 0 ? characters[0].gameObject.GetComponent<Animator>() : null;
	}

	public AnimationClip GetAnimationClipNamed(string clipName)
	{
		return ProjectAssetBundle.Load(clipName, typeof(AnimationClip)) as AnimationClip;
	}

	public string GetHighlightAnimationClipName() { return HIGHLIGHT_CLIP; }
	public string GetHighlightUndoAnimationClipName() { return HIGHLIGHT_UNDO_CLIP; }
	public string GetPeelAnimationClipName() { return PEEL_CLIP; }
	public string GetPeelUndoAnimationClipName() { return PEEL_UNDO_CLIP; }
	public AnimationClip GetPeelAnimationClip() { return GetAnimationClipNamed(PEEL_CLIP); }
	public AnimationClip GetPeelUndoAnimationClip() { return GetAnimationClipNamed(PEEL_UNDO_CLIP); }

	/// <summary>
	/// Gives every see-through part its own materials back, through the opaque mode's component; one
	/// made for this goes once its fades are done.
	/// </summary>
	public void MakeAllOpaque()
	{
		COpacity opacity = mainController.GetComponent<COpacity>();
		if (opacity == null) {
			opacity = mainController.gameObject.AddComponent<COpacity>();
			Destroy(opacity, 0.5f);
		}
		opacity.MakeAllOpaque();
	}

	/// <summary>
	/// Every hidden part is shown again, at the size it had.
	/// </summary>
	void OnClicked_BB_Unhide()
	{
		if (CStore.HidingData.Count > 0) {
			AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Hide_u));
		}
		while (CStore.HidingData.Count > 0) {
			CStore.HidingData.Pop().SetActive(true);
		}
	}

	/// <summary>
	/// The model's first state: assembled at once, nothing hidden or see-through, no titles or boxes,
	/// the orbit camera back where it started, and rotate mode.
	/// </summary>
	void OnClicked_BB_Reset()
	{
		AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Reset));
		mainController.ImplodeImmediate();
		OnClicked_BB_Unhide();
		MakeAllOpaque();
		mainController.ClearTitles();
		CBoundingBoxController.ClearAllBoundingBoxes();
		tbOrbit.ResetCamera();
		mainController.activeAction = CMainController.ActionMode.ROTATE;
	}

	/// <summary>
	/// Titles mode: a press and drag from a part captions it.
	/// </summary>
	void OnClicked_BB_Titles()
	{
		mainController.activeAction = CMainController.ActionMode.TITLES;
		HelpPanelController.Instance.ShowTouchDragHelp(HelpPanelController.TAG_TITLE);
	}

	void OnClicked_SuggestUs()
	{
		FeedbackController.Instance.SetActionType(FeedbackController.SUGGESTMODEL, "Suggest a model");
		CanvasManager.Instance.ShowFeedbackCanvas();
	}
}
