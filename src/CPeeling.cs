/*
 * Lets the user drag individual parts of the model apart and put them back. A finger-down on a
 * part selects it into dragObject and freezes orbiting so the view stays still. Drag begin records
 * the part's screen depth and its offset from the finger, drag moves set the world position at
 * that depth, and drag end plays the peel clip and unfreezes the orbit. A double tap asks
 * CMainController to tween the part back and plays the undo clip once that one-second tween is
 * over.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using UnityEngine.EventSystems;

public class CPeeling : MonoBehaviour {
    
	private GameObject dragObject;
	private Vector3 screenPoint;	
	private Vector3 offset;

	private int dragFingerIndex = -1;
    /// <summary>
    /// Cached at drag begin and reused by every drag move, so the whole drag uses one camera for
    /// its position math.
    /// </summary>
    private Camera maincam;

    void OnEnable()
    {
        FingerGestures.OnFingerDragBegin += FG_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FG_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FG_OnFingerDragEnd;
        FingerGestures.OnFingerDoubleTap += FG_OnFingerDoubleTap;
        FingerGestures.OnFingerDown += FG_OnFigerDown;
        HighlightManager.CanHighlight = true;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDragBegin -= FG_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FG_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FG_OnFingerDragEnd;
        FingerGestures.OnFingerDoubleTap -= FG_OnFingerDoubleTap;
        FingerGestures.OnFingerDown -= FG_OnFigerDown;
        HighlightManager.CanHighlight = false;
    }

    void FG_OnFingerDoubleTap(int fingerIndex, Vector2 fingerPos)
    {
        if (fingerIndex == FingerGestures.LEFT_MOUSE_BUTTON)
        {
            GameObject target = CTools.GetHitObject(fingerPos);
            if (target != null)
            {
                AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Peel_u));
                GUIController.Instance.mainController.ResetChildPosition(target.transform);
                // Check if the Change Animation is Enabled in Activity Setting
                if (CTools.ActivityTweensEnabled())
                {
                    StartCoroutine(UndoAnimation(target));
                }
            }
        }
    }

    /// <summary>
    /// The one-second wait matches the duration of the reset tween in ResetChildPosition.
    /// </summary>
    IEnumerator UndoAnimation(GameObject target) 
	{
		yield return new WaitForSeconds(1f);
		StartCoroutine (PlayUndoAnimation (target));
	}

	/// <summary>
	/// Called only when target has no Animation yet. Adds the peel clip under its configured name,
	/// with autoplay turned off.
	/// </summary>
	IEnumerator PrepareAnimation(GameObject target)
    {
        target.AddComponent<Animation>();
        if (target.animation == null) {
			yield break;
		}
		target.animation.playAutomatically = false;
		AnimationClip clip = GUIController.Instance.GetPeelAnimationClip ();
		target.animation.AddClip(clip, GUIController.Instance.GetPeelAnimationClipName());
		yield return null;
	}

	IEnumerator PrepareUndoAnimation(GameObject target)
    {
        if (target.animation == null) target.AddComponent<Animation>();
        if (target.animation == null) {
			yield break;
		}
		target.animation.playAutomatically = false;
		AnimationClip clip = GUIController.Instance.GetPeelUndoAnimationClip ();
		target.animation.AddClip(clip, GUIController.Instance.GetPeelUndoAnimationClipName());
		yield return null;
	}

	/// <summary>
	/// yield return StartCoroutine waits until preparation has finished. The clip is queued if
	/// another clip is playing.
	/// </summary>
	IEnumerator PlayAnimation(GameObject target)
	{
		if (target == null) {
			yield break;
		}
		if (target.animation == null) {
			yield return StartCoroutine (PrepareAnimation(target));
		}

		string animname = GUIController.Instance.GetPeelAnimationClipName ();
		if (!target.animation.isPlaying)
        {
			target.animation.Play(animname);
		} else
        {
			target.animation.PlayQueued (animname);
		}
		yield return null;
	}

	/// <summary>
	/// Prepares when either the Animation component or the undo clip is missing, then plays or
	/// queues the clip.
	/// </summary>
	IEnumerator PlayUndoAnimation(GameObject target)
    {
        if (target == null) {
			yield break;
		}
		if (target.animation == null || target.animation.GetClip (GUIController.Instance.GetPeelUndoAnimationClipName ()) == null) {
			yield return StartCoroutine (PrepareUndoAnimation(target));
		}

		string animname = GUIController.Instance.GetPeelUndoAnimationClipName ();
		if (!target.animation.isPlaying)
        {
			target.animation.Play(animname);
		} else
        {
			target.animation.PlayQueued (animname);
		}
		yield return null;
	}

	/// <summary>
	/// Relies on the finger-down handler having set dragObject. screenPoint.z keeps the part's
	/// depth from the camera, and offset is the gap between the part and the finger's world point
	/// at that depth, so the part does not jump. For example, with the part at x 2 and the finger
	/// mapping to x 1.5, offset is 0.5; a later finger point at x 3 places the part at 3.5.
	/// </summary>
	void FG_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos){

        if (GUIController.Instance.IsInDrawingMode)
        {
            return;
        }

        if (fingerIndex != FingerGestures.LEFT_MOUSE_BUTTON) {
			return;
		}
		if (dragObject != null) 
		{
            maincam = CTools.GetActiveCamera();
			screenPoint = maincam.WorldToScreenPoint (dragObject.transform.position);
			offset = dragObject.transform.position - maincam.ScreenToWorldPoint(new Vector3(startPos.x, startPos.y, screenPoint.z));
			AudioManager.PlayOneShot (AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Peel));
		}
	}

	void FG_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (GUIController.Instance.IsInDrawingMode)
        {
            return;
        }

        if (fingerIndex != 0) {
			return;
		}
		// Clearing dragObject ends the drag. Outside AR the orbit is unfrozen; in AR, when
		// CMarkerCheck reports no marker, the drag orbit on the AR camera is released instead.
		if (dragObject == null) 
		{
			return;
		}
        // Check if the Change Animation is Enabled in Activity Setting
        if (CTools.ActivityTweensEnabled())
        {
            StartCoroutine(PlayAnimation(dragObject));
        }
        dragObject = null;
        if (GUIController.Instance.selectedMode != GUIController.EnumSelectionMode.ARMode)
        {
            GUIController.Instance.tbOrbit.Freeze(false);
        }

        if (GUIController.Instance.selectedMode == GUIController.EnumSelectionMode.ARMode
            && !CMarkerCheck.Instance.haveMarker)
        {
            CTools.FreezeDragOrbit(GUIController.Instance.ARCamera.gameObject, false);
        }
    }

	void FG_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (GUIController.Instance.IsInDrawingMode)
        {
            return;
        }

        if (fingerIndex != 0) {
			return;
		}
		if (dragObject != null) 
		{
            // Reported on every move event while a part is being dragged.
            HelpPanelController.Instance.OnCompleteTouchDrag("tag_peeling");

            Vector3 curScreenPoint = new Vector3(fingerPos.x, fingerPos.y, screenPoint.z);
			Vector3 curPosition = maincam.ScreenToWorldPoint(curScreenPoint) + offset;
			dragObject.transform.position = curPosition;
		}
	}


	/// <summary>
	/// isAboutClickOnGUI is true when the pointer is not over a UI element, and then both side
	/// panels are hidden. This happens before the drawing-mode and finger checks. When touches are
	/// present, the first touch's id is tested.
	/// </summary>
	void FG_OnFigerDown(int fingerIndex, Vector2 fingerPos)
	{
		bool isAboutClickOnGUI = false;
		if (Input.touchCount > 0) {
			isAboutClickOnGUI = !EventSystem.current.IsPointerOverGameObject (Input.touches [0].fingerId);
		} else {
			isAboutClickOnGUI = !EventSystem.current.IsPointerOverGameObject();
		}
		if (isAboutClickOnGUI) 
		{
			LeftPanelNavigator.Instance.OnHide ();
			RightPanelNavigator.Instance.OnHide ();

		}

        if (GUIController.Instance.IsInDrawingMode)
        {
            return;
        }

        if (fingerIndex != 0) {
			return;
		}
        GameObject tmp_target = null;
        if (GUIController.Instance.mainController.toggle_ovr) {
            tmp_target = CTools.GetLaserHitObject();
        } else {
            tmp_target = CTools.GetHitObject(fingerPos);
        }
        // Freezing only when something was hit lets a press on empty space still orbit the view. A
        // null dragObject makes the drag handlers do nothing.
        if (GUIController.Instance.selectedMode != GUIController.EnumSelectionMode.ARMode)
        {
            GUIController.Instance.tbOrbit.Freeze(tmp_target != null);
        }
        if (GUIController.Instance.selectedMode == GUIController.EnumSelectionMode.ARMode && !CMarkerCheck.Instance.haveMarker)
        {
            CTools.FreezeDragOrbit(GUIController.Instance.ARCamera.gameObject, tmp_target != null);
        }
        dragObject = tmp_target;

	}

    /// <summary>
    /// Uses dragObject's local z as the depth, so dragObject must be set.
    /// </summary>
    Vector3 GetWorldPos(Vector2 screenPos)
    {
        Debug.Log(screenPos);
        Camera main = CTools.GetActiveCamera();
        return main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, dragObject.transform.localPosition.z));
    }
}
