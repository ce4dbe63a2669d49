using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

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
	// The right panel's 3D view toggle, chosen again when stereo is turned off.
	public Toggle view3D;

	// The drawing tool: pen or eraser, the pen's colour and size, and the strokes drawn.
	private bool eraserSelected = false;
	private Color penColor = new Color(1f, 1f, 1f);
	private float penSize = 4f;
	private Dictionary<GameObject, List<Vector3>> strokes = new Dictionary<GameObject, List<Vector3>>();
	private LineRenderer stroke;
	private List<Vector3> strokePoints;
	private const float DRAWING_DEPTH = 5f;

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
		CStore.Init();
		DrawVectorLine.Instance.OnModelUnloaded();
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
		// The viewer takes the new model as its target when it is enabled again, in rotate mode.
		mainController.enabled = false;
		mainController.activeAction = mainController.last_action = CMainController.ActionMode.ROTATE;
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
	/// Gives every see-through part its own materials back, through a component of its own on the tool
	/// handler, where no change of mode destroys it before its fades are done; it goes after them.
	/// </summary>
	public void MakeAllOpaque()
	{
		COpacity opacity = guihandler.gameObject.AddComponent<COpacity>();
		Destroy(opacity, 0.5f);
		opacity.MakeAllOpaque();
	}

	/// <summary>
	/// A model that is neither free nor paid for shows the product screen instead of using a tool.
	/// </summary>
	public bool ShowProductIfLocked()
	{
		if (InteractivityLocked) {
			CanvasManager.Instance.ShowProductInfoCanvas();
		}
		return InteractivityLocked;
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
		if (ShowProductIfLocked()) {
			return;
		}
		mainController.activeAction = CMainController.ActionMode.TITLES;
		HelpPanelController.Instance.ShowTouchDragHelp(HelpPanelController.TAG_TITLE);
	}

	void OnClicked_SuggestUs()
	{
		FeedbackController.Instance.SetActionType(FeedbackController.SUGGESTMODEL, "Suggest a model");
		CanvasManager.Instance.ShowFeedbackCanvas();
	}

	#region Views

	/// <summary>
	/// Back to the orbit view from AR or stereo.
	/// </summary>
	void OnClicked_RB_3D()
	{
		if (selectedMode == EnumSelectionMode.SBSMode) {
			stop_stereo_sbs();
		}
		LeaveAR();
		selectedMode = EnumSelectionMode.ThreeDMode;
	}

	/// <summary>
	/// In AR, takes the model off the marker with every part shown and tappable again, and stops the
	/// AR camera and its controls for the main camera.
	/// </summary>
	void LeaveAR()
	{
		if (selectedMode != EnumSelectionMode.ARMode) {
			return;
		}
		CARGUI.Instance.StopGUI();
		ARCamera.gameObject.SetActive(false);
		mainController.target.SetParent(null, false);
		foreach (Renderer r in mainController.target.GetComponentsInChildren<Renderer>(true)) {
			r.enabled = true;
		}
		foreach (Collider c in mainController.target.GetComponentsInChildren<Collider>(true)) {
			c.enabled = true;
		}
		mainCamera.enabled = true;
		tbOrbit.enabled = true;
	}

	/// <summary>
	/// The model goes onto the image target and the AR camera and its controls come on; the user is
	/// asked whether the marker is at hand.
	/// </summary>
	void OnClicked_RB_AR()
	{
		selectedMode = EnumSelectionMode.ARMode;
		mainCamera.enabled = false;
		tbOrbit.enabled = false;
		ARCamera.gameObject.SetActive(true);
		QCARManager.Instance.Init();
		ImageTargetBehaviour marker = (ImageTargetBehaviour)FindObjectOfType(typeof(ImageTargetBehaviour));
		mainController.target.SetParent(marker.transform, false);
		CARGUI.Instance.StartGUI(mainController.target);
		CMarkerCheck.Instance.IsActive = true;
	}

	/// <summary>
	/// With the marker the model waits for it to be tracked; without one it stays shown and a drag
	/// orbits the AR camera.
	/// </summary>
	void MarkerCheckHandler(bool haveMarker)
	{
		ARCamera.GetComponent<TBDragOrbit>().enabled = !haveMarker;
		if (haveMarker) {
			foreach (Renderer r in mainController.target.GetComponentsInChildren<Renderer>(true)) {
				r.enabled = false;
			}
		}
	}

	void start_stereo_sbs()
	{
		LeaveAR();
		selectedMode = EnumSelectionMode.SBSMode;
		CanvasManager.Instance.ShowSBSGUICanvas();
		CanvasManager.Instance.ShowSBSHelpCanvas();
	}

	void stop_stereo_sbs()
	{
		selectedMode = EnumSelectionMode.ThreeDMode;
		CanvasManager.Instance.HideSBSGUICanvas();
		CanvasManager.Instance.HideSBSHelpCanvas();
		view3D.isOn = true;
	}

	#endregion

	#region Drawing

	/// <summary>
	/// The pen turns drawing on with its tools, or off again.
	/// </summary>
	void OnClicked_RB_Draw()
	{
		IsInDrawingMode = !IsInDrawingMode;
		// A drag draws instead of turning the model.
		tbOrbit.Freeze(IsInDrawingMode);
		if (IsInDrawingMode) {
			CanvasManager.Instance.ShowDrawCanvas();
			FingerGestures.OnFingerDragBegin += OnDrawBegin;
			FingerGestures.OnFingerDragMove += OnDrawMove;
			FingerGestures.OnFingerDragEnd += OnDrawEnd;
		} else {
			CanvasManager.Instance.HideDrawCanvas();
			FingerGestures.OnFingerDragBegin -= OnDrawBegin;
			FingerGestures.OnFingerDragMove -= OnDrawMove;
			FingerGestures.OnFingerDragEnd -= OnDrawEnd;
		}
	}

	void OnDestroy()
	{
		FingerGestures.OnFingerDragBegin -= OnDrawBegin;
		FingerGestures.OnFingerDragMove -= OnDrawMove;
		FingerGestures.OnFingerDragEnd -= OnDrawEnd;
	}

	void OnToolSelected_Draw() { eraserSelected = false; }
	void OnToolSelected_Eraser() { eraserSelected = true; }
	void OnSizeChanged(float size) { penSize = size; }
	void OnColorChanged(Color32 color) { penColor = new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f); }

	// Choosing a colour takes the pen.
	void OnClicked_Btn_Color() { eraserSelected = false; }

	void OnClicked_Btn_ClearDraw()
	{
		foreach (GameObject s in strokes.Keys) {
			Destroy(s);
		}
		strokes.Clear();
	}

	/// <summary>
	/// Captures the view without the pen's tools, which come back with the rest of the GUI.
	/// </summary>
	void OnClicked_Btn_ScreenCapture()
	{
		CanvasManager.Instance.EnableDrawCanvas(false);
		CARGUI.Instance.OnClick_ScreenCapture();
		StartCoroutine(ShowDrawCanvasAfterCapture());
	}

	IEnumerator ShowDrawCanvasAfterCapture()
	{
		yield return new WaitForSeconds(0.2f);
		CanvasManager.Instance.EnableDrawCanvas(IsInDrawingMode);
	}

	/// <summary>
	/// The point of the drawing plane, in front of the camera, under the finger.
	/// </summary>
	Vector3 DrawingPoint(Vector2 fingerPos)
	{
		return CTools.GetActiveCamera().ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, DRAWING_DEPTH));
	}

	void OnDrawBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		if (eraserSelected) {
			return;
		}
		GameObject s = new GameObject("Stroke");
		stroke = s.AddComponent<LineRenderer>();
		stroke.material = new Material(Shader.Find("Unlit/Color"));
		stroke.material.color = penColor;
		stroke.SetWidth(penSize * 0.01f, penSize * 0.01f);
		strokePoints = new List<Vector3>();
		strokes.Add(s, strokePoints);
		AddStrokePoint(DrawingPoint(startPos));
	}

	void OnDrawMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		Vector3 p = DrawingPoint(fingerPos);
		if (!eraserSelected) {
			if (stroke != null) {
				AddStrokePoint(p);
			}
			return;
		}
		// The eraser takes away every stroke it passes within its size of.
		foreach (KeyValuePair<GameObject, List<Vector3>> s in new List<KeyValuePair<GameObject, List<Vector3>>>(strokes)) {
			foreach (Vector3 q in s.Value) {
				if ((q - p).magnitude <= penSize * 0.05f) {
					strokes.Remove(s.Key);
					Destroy(s.Key);
					break;
				}
			}
		}
	}

	void OnDrawEnd(int fingerIndex, Vector2 fingerPos)
	{
		stroke = null;
	}

	void AddStrokePoint(Vector3 p)
	{
		strokePoints.Add(p);
		stroke.SetVertexCount(strokePoints.Count);
		for (int i = 0; i < strokePoints.Count; i++) {
			stroke.SetPosition(i, strokePoints[i]);
		}
	}

	#endregion
}
