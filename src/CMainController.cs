/*
 * Coordinates the interaction modes for a model root: each mode is a handler component (CPeeling,
 * CTransparency, COpacity, CHiding, CAnalyzing) added to or destroyed on this GameObject, together
 * with orbit freezing, a title canvas and a bounding-box controller. Message handlers such as
 * OnPeel or OnGlassy only set activeAction. LateUpdate notices the change against last_action and
 * switches handlers, so a mode takes effect in the next LateUpdate. Explode plays an animation on
 * target. Implode tweens or snaps each direct child of target back to the local position captured
 * by ReadOrigPos, with zero local rotation.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CMainController : MonoBehaviour
{
	/// <summary>
	/// NONE has no case in LateUpdate, so choosing it changes nothing. As the start value of
	/// last_action it makes the first LateUpdate apply activeAction. CLEARTITLES is a one-shot
	/// command rather than a handler.
	/// </summary>
	public enum ActionMode
	{
		PEEL,
		ROTATE,
		TRANSPARENT,
		OPAQUE,
		HIDE,
		ANALYZE,
		TITLES,
		CLEARTITLES,
		HIGHLIGHT,
		NONE
	}

	public enum MouseState
	{
		NONE,
		DOWN,
		UP,
		DRAG
	}

    public Transform target;
    /// <summary>
    /// Requested mode, set directly or through the On* messages. LateUpdate compares it with
    /// last_action each frame, so writing the same value twice has no further effect.
    /// </summary>
    public ActionMode activeAction = ActionMode.ROTATE;
    public ActionMode last_action = ActionMode.NONE;
    public MouseState mouseState = MouseState.NONE;
    /// <summary>
    /// Shown or hidden by EnableTitles. When unassigned, OnEnable looks up a root object named
    /// Canvas.
    /// </summary>
    public GameObject canvas;

    /// <summary>
    /// Original local position of each direct child of target, keyed by GameObject name; children
    /// sharing a name share one entry, the last one's.
    /// </summary>
    private Dictionary<string, Vector3> origPos;

    public bool exploded = false;
    private int btn_width = 70;
    private int btn_height = 30;
    private TTGUIHandler guihandler = null;

    // VR UI DESIGN
    // Allow the right panel to toggle ovr
    public bool toggle_ovr;
    public bool last_ovr_state = true;

    private Camera rootcam = null;
    private GameObject ovrcam = null;

    /// <summary>
    /// Looks up the GUI handler by its hierarchy path first and falls back to the one held by
    /// GUIController. rootcam is this object's Camera, or null if it has none.
    /// </summary>
    void Start()
    {
        CStore.Init();
        if (guihandler == null) {
            GameObject obj = GameObject.Find(Constants.GUIHANDLER_HEIRARCHICAL_PATH);
            if(obj != null) {
                guihandler = obj.GetComponent<TTGUIHandler>();
            }

            if (guihandler == null) {
                guihandler = GUIController.Instance.guihandler;
            }
        }
        rootcam = this.gameObject.GetComponent<Camera>();
    }

    /// <summary>
    /// Order matters: target must be found before ReadOrigPos walks its children. DisableAll then
    /// removes any handler components, and rotation is turned back on except in AR player mode.
    /// last_action is not reset, so LateUpdate re-applies a mode only once activeAction changes.
    /// </summary>
    void OnEnable()
    {
        if (canvas == null)
        {
            canvas = GameObject.Find("/Canvas");
        }
        if (target == null)
        {
            FindTargetObject();
        }
        ReadOrigPos();
        DisableAll();
        exploded  = false;
       if (GUIController.Instance.opMode != OperationMode.ARPLAYER) {
			EnableRotation (true);
        }

    }

	void OnDisable ()
	{
        // Clearing both makes the next OnEnable find the target and capture its child positions
        // again.
        origPos = null;
        target = null;
	}

    /// <summary>
    /// Takes the first item of the first step of the current project as target. The project needs
    /// at least one step with one item, or the indexing throws; if GetInstantiatedObject returns
    /// null, the gameObject access throws. The logged exception does not stop execution.
    /// </summary>
    public void FindTargetObject()
	{
        Debug.LogException (new Exception ("CMainController.Target is not assigned to a valid GameObject. Finding target object ! (This error can be ignored)"));
        CObject el = IOManager.GetInstantiatedObject(ProjectManager.CurrentProject.StepList[0].Items[0].ItemId);
        target = el.gameObject.transform;
    }


	public void ShowGUIButtons ()
	{
	}

	public void HideGUIButtons ()
	{
	}

	private void SetButtonsState (bool flag)
	{
    }


    #region "Public functions"
    /// <summary>
    /// Only direct children are recorded, not grandchildren. Must run before any explode animation
    /// moves the parts, so implode has a pose to return to.
    /// </summary>
    void ReadOrigPos () {
        origPos = new Dictionary<string, Vector3>();
        for (var i = 0; i < target.childCount; i++)
        {
            Transform child = target.GetChild(i);
            origPos[child.gameObject.name] = child.localPosition;
        }
    }

    void LateUpdate()
	{
		// The switch runs once per change of mode, not every frame.
		if (activeAction != last_action) 
		{
			last_action = activeAction;
			switch (activeAction) 
			{
				// Each handler case turns off all the other handlers first and enables its own
				// last. The enabling call has to come last: disabling rotation freezes the orbit
				// outside AR, and handlers such as transparency or opacity unfreeze it again.
				case ActionMode.PEEL:
				{
					EnableRotation (false);
					EnableTransparency (false);
					EnableOpacity (false);
					EnableHiding (false);
					EnableTitles (false);
					EnableAnalyzing (false);
					EnableHighlighting (false);
					EnablePeeling (true);
					break;
				}
				case ActionMode.ROTATE:
				{
					EnablePeeling (false);
					EnableTransparency (false);
					EnableOpacity (false);
					EnableHiding (false);
					EnableTitles (false);
					EnableAnalyzing (false);
					EnableHighlighting (false);
					EnableRotation (true);
					break;
				}
				case ActionMode.TRANSPARENT:
				{
					EnableRotation (false);
					EnablePeeling (false);
					EnableOpacity (false);
					EnableHiding (false);
					EnableTitles (false);
					EnableAnalyzing (false);
					EnableHighlighting (false);
					EnableTransparency (true);
					break;
				}
				case ActionMode.OPAQUE:
				{
					EnableRotation (false);
					EnablePeeling (false);
					EnableTransparency (false);
					EnableHiding (false);
					EnableTitles (false);
					EnableAnalyzing (false);
					EnableHighlighting (false);
					EnableOpacity (true);
					break;
				}
				case ActionMode.HIDE:
				{
					EnableRotation (false);
					EnablePeeling (false);
					EnableTransparency (false);
					EnableOpacity (false);
					EnableTitles (false);
					EnableAnalyzing (false);
					EnableHighlighting (false);
					EnableHiding (true);
					break;
				}
				case ActionMode.ANALYZE:
				{
					EnableRotation (false);
					EnablePeeling (false);
					EnableTransparency (false);
					EnableOpacity (false);
					EnableTitles (false);
					EnableHiding (false);
					EnableHighlighting (false);
					EnableAnalyzing (true);
					break;
				}
				case ActionMode.TITLES:
				{
					EnableRotation (false);
					EnablePeeling (false);
					EnableTransparency (false);
					EnableOpacity (false);
					EnableHiding (false);
					EnableAnalyzing (false);
					EnableHighlighting (false);
					EnableTitles (true);
					break;
				}
				// Asks components on this GameObject to clear titles under target and leaves the
				// current handler components as they are. Because last_action becomes CLEARTITLES,
				// it fires again only after activeAction has changed to something else first.
				case ActionMode.CLEARTITLES:
				{
					gameObject.SendMessage("ClearTitles", target);
					break;
				}
				case ActionMode.HIGHLIGHT:
				{
					EnableRotation (false);
					EnablePeeling (false);
					EnableTransparency (false);
					EnableOpacity (false);
					EnableHiding (false);
					EnableAnalyzing (false);
					EnableTitles (false);
					EnableHighlighting (true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Removes all handler components, hides the canvas and deactivates every title object under
	/// target.
	/// </summary>
	public void DisableAll ()
	{
		EnableRotation (false);
		EnablePeeling (false);
		EnableTransparency (false);
		EnableOpacity (false);
		EnableHiding (false);
		EnableAnalyzing (false);
		EnableTitles (false);
		DisableTitles ();
	}
    
	#endregion


	#region "Private functions"

	/// <summary>
	/// Outside AR selection mode, disabling rotation freezes the orbit and enabling it unfreezes
	/// it. In AR mode the orbit is left alone. Turning rotation on also stops highlighting.
	/// </summary>
	void EnableRotation (bool flag)
	{
        if (GUIController.Instance.selectedMode != GUIController.EnumSelectionMode.ARMode)
        {

            GUIController.Instance.tbOrbit.Freeze(flag == false);
        }
        if (flag)
        {
            HighlightManager.CanHighlight = false;
        }
    }

    /// <summary>
    /// AddComponent is not guarded, but LateUpdate passes true only once per mode change. Destroy
    /// removes the component at the end of the frame, and its OnDisable unhooks its gesture events.
    /// </summary>
    void EnablePeeling (bool flag)
	{
		if (flag) 
		{		
			gameObject.AddComponent<CPeeling>();
		} else 
		{
			CPeeling p = gameObject.GetComponent<CPeeling> ();
			if (p != null) 
			{
				Destroy (p);
			}
		}
	}

	/// <summary>
	/// Unfreezes the orbit before adding the handler, undoing the freeze from EnableRotation(false)
	/// earlier in the same switch case.
	/// </summary>
	void EnableTransparency (bool flag)
	{
		if (flag) 
		{		
            GUIController.Instance.tbOrbit.Freeze (false);
			gameObject.AddComponent<CTransparency>();
		} else 
		{
			CTransparency t = gameObject.GetComponent<CTransparency> ();
			if (t != null) 
			{
				Destroy (t);		
			}
		}
	}

	void EnableOpacity (bool flag)
	{
		if (flag) 
		{				
			GUIController.Instance.tbOrbit.Freeze(false);
			gameObject.AddComponent<COpacity>();
		} else 
		{
			COpacity o = gameObject.GetComponent<COpacity> ();
			if (o != null) 
			{
				Destroy (o);		
			}
		}
	}

	void EnableHiding (bool flag)
	{
		if (flag) 
		{				
			if (GUIController.Instance.selectedMode != GUIController.EnumSelectionMode.ARMode)
            {
                GUIController.Instance.tbOrbit.Freeze(false);
            }

			gameObject.AddComponent<CHiding>();
		} else 
		{
			CHiding h = gameObject.GetComponent<CHiding> ();
			if (h != null) 
			{
				Destroy (h);		
			}
		}
	}

	/// <summary>
	/// Enabling hides the titles under target. Disabling while the analyzer is still zoomed in
	/// sends it back to the main view and brings the titles back after a second. The component is
	/// destroyed either way.
	/// </summary>
	void EnableAnalyzing (bool flag)
	{
        if (flag) 
		{			
            gameObject.AddComponent<CAnalyzing>();
            DisableTitles ();
		} else 
		{
			CAnalyzing a = gameObject.GetComponent<CAnalyzing>();
			if (a != null) 
			{
				if (a.isInAnalyzingMode) 
				{
					a.goBackToMainView ();
					StartCoroutine(ReEnableTitles());
				}
				Destroy (a);
			}
		}
	}

	void UndoAnalyzing ()
	{
		if (GUIController.Instance.ShowProductIfLocked ()) return;
		CAnalyzing a = gameObject.GetComponent<CAnalyzing>();
		if (a && a.isInAnalyzingMode) 
		{
			a.goBackToMainView ();
		}
	}

    /// <summary>
    /// Only toggles the canvas. The title objects inside the model are switched by
    /// StateTitlesRecursively.
    /// </summary>
    public void EnableTitles (bool flag)
	{
		if (canvas != null) {
			canvas.SetActive (flag);
		}
	}

    /// <summary>
    /// Highlight mode works through GUIController's bounding-box controller rather than through a
    /// component on this GameObject.
    /// </summary>
    void EnableHighlighting (bool flag)
    {
        if (flag)
        {
            GUIController.Instance.tbOrbit.Freeze(false);
            GUIController.Instance.boundingBoxController.enabled = true;
        } else
        {
            GUIController.Instance.boundingBoxController.enabled = false;
        }
    }

    void DisableTitles ()
	{
        if (target)
        {
            StateTitlesRecursively(target, false);
        }
    }

    /// <summary>
    /// With the one-second wait, titles reappear when the one-second implode tweens started in
    /// UndoPeel end.
    /// </summary>
    IEnumerator ReEnableTitles()
    {
        if (target) 
		{
            yield return new WaitForSeconds(1);
            StateTitlesRecursively(target, true);
        }
        yield return true;
    }
    #endregion

    #region "Public X"
    /// <summary>
    /// Depth-first, children before their parent. Deactivated objects stay in the hierarchy, so a
    /// later call with true still reaches them. An object is switched if it is tagged
    /// VectorLine-Title or carries a LookAt component. The parameter hides the target field.
    /// </summary>
    public void StateTitlesRecursively(Transform target, bool flag)
    {
        if (target.childCount > 0)
        {
            for (var i = 0; i < target.childCount; ++i)
            {
                StateTitlesRecursively(target.GetChild(i), flag);
			}
		}
		if (target.tag == "VectorLine-Title") 
        {
            target.gameObject.SetActive (flag);
		} else if (target.gameObject.GetComponent<LookAt>() != null) 
        {
			target.gameObject.SetActive (flag);
		}

	}

    public void ClearTitles()
    {
        if (target == null)
        {
            FindTargetObject();
        }
        ClearTitles(target);
        DrawVectorLine.Instance.ClearAll();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount and GetChild stay stable while
    /// the recursion walks the tree. A LookAt object is destroyed together with all its children.
    /// </summary>
    public void ClearTitles(Transform t)
    {
        if (t.childCount > 0)
        {
            for (var i = 0; i < t.childCount; ++i)
            {
                ClearTitles(t.GetChild(i));
			}
		}
        if (t.gameObject.GetComponent<LookAt>() != null) 
		{
            Destroy (t.gameObject);	
		}
	}

    /// <summary>
    /// Matches by GameObject name, so any transform whose name is in origPos is moved, and unknown
    /// names are ignored. Both tweens are local, linear and last one second; rotation returns to
    /// Euler zero.
    /// </summary>
    public void ResetChildPosition(Transform child)
    {
        if (origPos.ContainsKey(child.gameObject.name))
        {
            iTween.MoveTo(child.gameObject, iTween.Hash("position", origPos[child.gameObject.name], "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
            iTween.RotateTo(child.gameObject, iTween.Hash("rotation", Vector3.zero, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
    }

    #endregion
    #region "Send Message"

    void OnImplode()
	{
        UndoPeel();
        activeAction = ActionMode.ROTATE;
     }

    /// <summary>
    /// Each current child of target must have its name in origPos, because the dictionary indexer
    /// throws on a missing key. exploded is cleared at once, before the tweens finish. Titles
    /// return after one second, and DoHideBubble is invoked by name after two.
    /// </summary>
    public void UndoPeel ()
    {

        if (target == null)
        {
            FindTargetObject();
            ReadOrigPos();
        }

        AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Explode_u));

        for (var i = 0; i < target.childCount; i++)
        {
            Transform child = target.GetChild(i);
            iTween.MoveTo(child.gameObject, iTween.Hash("position", origPos[child.gameObject.name], "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
            iTween.RotateTo(child.gameObject, iTween.Hash("rotation", Vector3.zero, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
        exploded = false; 
		StartCoroutine(ReEnableTitles());
		Invoke("DoHideBubble", 2);
	}

    /// <summary>
    /// Snaps children back with no tween or sound. A child missing from origPos is logged and
    /// skipped, so the rest still reset. exploded is cleared inside the loop, so a target with no
    /// children leaves it as it was.
    /// </summary>
    public void ImplodeImmediate()
    {
        if (target == null)
        {
            FindTargetObject();
            ReadOrigPos();
        }

        for (var i = 0; i < target.childCount; i++)
        {
            Transform child = target.GetChild(i);
            try
            {
                child.localPosition = origPos[child.gameObject.name];
                child.localRotation = Quaternion.Euler(Vector3.zero);
            } catch (Exception e)
            {
                Debug.LogException(e);
            }
            exploded = false;
        }
    }

    /// <summary>
    /// The exploded flag turns repeated explode requests into no-ops until an implode clears it.
    /// When target is re-found here, origPos is read before the Explode clip moves the children.
    /// target.animation must be present. DoImportBubble is invoked by name after 0.75 seconds.
    /// </summary>
    void OnExplode()
	{

        
		if (!exploded) 
		{
			exploded = true;
			DisableTitles ();
			AudioManager.PlayOneShot (AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Explode));
			if (target == null) 
			{
				FindTargetObject ();
                ReadOrigPos();
            }
			target.animation.Play ("Explode");
			activeAction = ActionMode.ROTATE;
			Invoke("DoImportBubble",0.75f);
		}
	}

	void OnGlassy()
	{
		activeAction = ActionMode.TRANSPARENT;
	}

	void OnHide()
	{
		activeAction = ActionMode.HIDE;
	}

	void OnOpacity()
	{
		activeAction = ActionMode.OPAQUE;
	}

	void OnPeel()
	{
		activeAction = ActionMode.PEEL;
	}

	void OnRotate()
	{
		activeAction = ActionMode.ROTATE;
	}

	/// <summary>
	/// SendMessage reaches every component on this GameObject that has a method of that name.
	/// </summary>
	void OnReset()
	{
        SendMessage("OnClicked_BB_Reset");
	}

    void OnSBSOff()
    {
        SendMessage("stop_stereo_sbs");
    }
	void OnUnhide()
	{
        SendMessage("OnClicked_BB_Unhide");
	}

	/// <summary>
	/// Maps a button id to a message on this GameObject, which the matching On* handler receives.
	/// Ids not listed are logged and otherwise ignored.
	/// </summary>
	void OnClick_SBS_GUI(string btnId)
	{
		Debug.Log ("SBS-GUI BUTTON \"" + btnId + "\" Clicked!");
		switch (btnId)
		{
			case "Explode":
			{
				SendMessage ("OnExplode");
				break;
			}

			case "Glassy":
			{
				SendMessage ("OnGlassy");
				break;
			}

			case "Hide":
			{
				SendMessage ("OnHide");
				break;
			}

			case "Implode":
			{
				SendMessage ("OnImplode");
				break;
			}

			case "Opacity":
			{
				SendMessage ("OnOpacity");
				break;
			}

			case "Peel":
			{
				SendMessage ("OnPeel");
				break;
			}

			case "Reset":
			{
				SendMessage ("OnReset");
				break;
			}

			case "Rotate":
			{
				SendMessage ("OnRotate");
				break;
			}

            case "SBS-off":
            {
                SendMessage("OnSBSOff");
                break;
            }
            
			case "Unhide":
			{
				SendMessage ("OnUnhide");
				break;
			}
		}
	}


    #endregion
}
