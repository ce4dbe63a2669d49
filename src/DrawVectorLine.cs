/*
 * Lets the user tag a part of a 3D model with a leader line and a floating caption. A finger down
 * raycasts from the active camera and remembers the part, its distance and its caption text, then
 * seeds a three-point line at the hit. The first drag movement creates the Vectrosity line and the
 * caption, and each later move projects the pointer into a plane chosen by the camera angle to
 * place the line's end and the caption. Finger up parents a dragged line to the part, LateUpdate
 * redraws every stored line each frame, and ClearTitles or ClearAll destroy them. The gesture
 * handlers are hooked in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using System;


public class DrawVectorLine : MonoBehaviour {

	/// <summary>
	/// Set by the constructor to the most recently constructed instance.
	/// </summary>
	public static DrawVectorLine Instance;
	public Material lineMat;
	public GUISkin labelSkin;

	public Material titleMaterial;
	Vector3 last;
	Vector3 curr;
	GameObject hitObject;
	GameObject currHitObject;
	Vector2 labelPos;
	RaycastHit hit;
	bool drawLine;
	GameObject titleText;

	/// <summary>
	/// newMousePos is refreshed every LateUpdate, while oldMousePos holds the pointer position at
	/// the last handled drag. A drag event with no pointer movement since then is ignored.
	/// </summary>
	Vector3 newMousePos = Vector3.zero;
	Vector3 oldMousePos = Vector3.zero;
	string hitObjectTitle = string.Empty;

	/// <summary>
	/// Holds three points: the hit point, an anchor 0.2 units off the surface, and the end that
	/// follows the drag. Only index 2 is rewritten during a drag.
	/// </summary>
	Vector3[] linePoints;
	VectorLine myVectorLine;
	/// <summary>
	/// Holds every line created so far; LateUpdate draws them, and ClearTitles and ClearAll remove
	/// and destroy them.
	/// </summary>
	List<VectorLine> vLines = new List<VectorLine>();
	
	int lineIndex = 0;

	/// <summary>
	/// Set when a line is created and otherwise recomputed from vLines, so LateUpdate draws nothing
	/// until a line exists.
	/// </summary>
	bool lineCreated = false;

	bool isDrag = false;
	/// <summary>
	/// Raycast distance of the last hit, used when building the caption.
	/// </summary>
	float dist = 5.25f;

	Camera cam;


	DrawVectorLine()
	{
		Instance = this;
	}
	
	void Start()
	{ }
	
	void LateUpdate()
	{
		newMousePos = Input.mousePosition;
		
		try
		{
			if(vLines.Count > 0)
			{
				if(lineCreated)
				{
					foreach(VectorLine vLine in vLines)
					{
						vLine.Draw3D(this.transform);
						// In C# the % operator keeps the sign of its left side, so -Time.time * 2
						// % 1 cycles through (-1, 0] and scrolls the texture: at 0.3 s it is -0.6,
						// and at 0.5 s it is 0.
						vLine.SetTextureScale(2, -Time.time * 2 % 1);
					}
				}
			}
			else
			{
				// With no lines this recomputes the flag, so it reads false.
				lineCreated = vLines.Count > 0;
			}
		}
		catch(Exception ex)
		{
			Debug.LogException(ex);
			// After a failure the flag is resynced with the list rather than left as it was.
			lineCreated = vLines.Count > 0;
		}
	}
	void OnEnable()
	{
		// Handlers are hooked only outside AR mode and while the model is not exploded. OnDisable
		// unhooks them whatever the mode is by then.
		if (GUIController.Instance.selectedMode != GUIController.EnumSelectionMode.ARMode && !GUIController.Instance.mainController.exploded)
		{
			FingerGestures.OnFingerUp += FG_OnFingerUP;
			FingerGestures.OnFingerDown += FG_OnFingerDown;
			FingerGestures.OnFingerDragMove += FG_OnFingerDragMove;
			FingerGestures.OnFingerDoubleTap += FG_OnFingerDoubleTap;
			cam = CTools.GetActiveCamera();
		}	
	}
	void OnDisable()
	{
		// Unhooked whatever the mode is now: it may have changed since OnEnable, and removing a
		// handler that was never added does nothing.
		{
			FingerGestures.OnFingerUp -= FG_OnFingerUP;
			FingerGestures.OnFingerDown -= FG_OnFingerDown;
			FingerGestures.OnFingerDragMove -= FG_OnFingerDragMove;
			FingerGestures.OnFingerDoubleTap -= FG_OnFingerDoubleTap;
			cam = null;
		}
	}

	Vector2 double_clicked_fingerPos;
	
	void FG_OnFingerDoubleTap(int fingerIndex, Vector2 fingerPos)
	{
		if (GUIController.Instance.IsInDrawingMode) return;

		if(fingerIndex == FingerGestures.LEFT_MOUSE_BUTTON)
		{
			double_clicked_fingerPos = fingerPos;
			// The handler runs 0.4 seconds later and reads the tap position stored above, so a
			// second double tap before then overwrites that position for both calls.
			Invoke("DoubleTapHandler", 0.4f);
		}
	}
	

	void DoubleTapHandler()
	{
		hitObject = CTools.GetHitObject(double_clicked_fingerPos);
		
		if(hitObject != null)
		{  
			AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Title_u));
			// This clears the captions and the lines parented to the tapped part.
			GUIController.Instance.mainController.ClearTitles(hitObject.transform);
			ClearTitles(hitObject.transform);
		}
	}

	bool down = false;
	void FG_OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		bool testBool = false;
		// A press over a UI element leaves the side panels open. Touches test the first touch, and
		// the mouse is tested otherwise.
		if(Input.touchCount>0)
			testBool = !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId);
		else
			testBool = !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();

		if(testBool)
		{
			LeftPanelNavigator.Instance.OnHide();
			RightPanelNavigator.Instance.OnHide();
		}

		// In drawing mode the panel hiding above still happens, but no tagging starts.
		if (GUIController.Instance.IsInDrawingMode) return;

		// While a line is in progress, the previous hit is kept and no new raycast is made.
		if(!drawLine)
		{
			if(cam == null)
				cam = CTools.GetActiveCamera();

			if (cam != null)
			{
				Ray r = cam.ScreenPointToRay(fingerPos);
			
				// A hit farther than 2000 units counts as a miss.
				if (Physics.Raycast(r, out hit, 2000))
				{
					hitObject = hit.transform.gameObject;
					
					if(hitObject)
					{
						dist = hit.distance;
						labelPos = Input.mousePosition;
						GameObject chld = hitObject.gameObject;
						hitObjectTitle = LanguageManager.GetChildTitle(GUIController.Instance.SelectedTextureName, chld.name);

					}
				}
				else if(hitObject && !drawLine)
				{
					// A miss clears the remembered part, which also hides the OnGUI label.
					hitObject = null;
					currHitObject = null;
				}
			}	
		}

		if(hitObject == null)
			return;

		currHitObject = hitObject;

		if (currHitObject)
		{
			isDrag = false;
			drawLine = true;
			
			lineIndex = 0;
			linePoints = null;

			linePoints = new Vector3[3];
			// The anchor sits 0.2 units out along the surface normal. The end starts there too, so
			// before any drag the line is one real segment followed by one of zero length.
			last = hit.point + hit.normal * 0.2f;

			linePoints[lineIndex] = hit.point;		
			linePoints[++lineIndex] = last;
			linePoints[++lineIndex] = last;
			

		}
		// Marks that the first drag movement must still call StartTitle.
		down = true;
	}

	void StartTitle()
	{
		if (currHitObject)
		{
			HelpPanelController.Instance.OnCompleteTouchDrag("tag_title");

			CreateVectorLine();
			
			try
			{
				// The fourth argument scales with the hit distance: a hit 10 units away passes
				// 0.5.
				titleText = FlyingText.GetObject(hitObjectTitle, titleMaterial, null, dist / 20f, 0.015f, 100, Vector3.zero, Quaternion.identity);
				titleText.AddComponent<LookAt>();
				titleText.transform.localScale = Vector3.one;
				// Parenting the caption to the part makes it move with the part.
				titleText.transform.parent = currHitObject.transform;
				// Turns the anchor into a position under the part by subtracting the local
				// positions of the part and its parent. The part must have a parent; otherwise the
				// exception is logged by the catch below.
				titleText.transform.localPosition = last - currHitObject.transform.parent.localPosition - currHitObject.transform.localPosition;
			}
			catch(Exception ex)
			{
				Debug.LogException(ex);
			}

			oldMousePos = Input.mousePosition;
		}
	}

	void FG_OnFingerUP(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (GUIController.Instance.IsInDrawingMode) return;

		down = false;
		if (!currHitObject)
			return; 

		if(!isDrag)
		{
			// Without a drag the end point is reset to the anchor; lineIndex is 2 after every
			// press.
			linePoints[lineIndex] = last;
		}

		try
		{
			if(myVectorLine != null && currHitObject != null && isDrag)
			{
				// Only a dragged line is parented to the part, and ClearTitles matches lines by
				// that parent.
				myVectorLine.vectorObject.transform.parent = currHitObject.transform;
			}
		}
		catch(Exception ex)
		{
			Debug.LogException(ex);
		}

		// Clearing these ends the gesture; because drawLine is now false, the next press raycasts
		// again.
		currHitObject = null;
		hitObject = null;
		drawLine = false;

	}


	void FG_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (GUIController.Instance.IsInDrawingMode) return;

		// Skips moves before a press has found a part, and events where the pointer has not moved
		// since the last handled drag.
		if(currHitObject == null || newMousePos == oldMousePos)
			return;

		// The first real movement after a press creates the line and the caption.
		if (down)
		{
			down = false;
			StartTitle();
		}
		isDrag = true;


		oldMousePos = newMousePos;

		int childCount = this.transform.childCount;
		

		// The camera's yaw picks the projection. Each branch passes a camera position component as
		// the depth to ScreenToWorldPoint and mostly locks one coordinate to the anchor's, keeping
		// the end in a plane through it. For example, a yaw of 90 falls in the 45 to 110 branch:
		// the depth is minus the camera's x, and curr.x is set to last.x.
		if(cam.transform.localRotation.eulerAngles.y < 45)
		{
			// This branch keeps the world-space point, while the branches below convert it into
			// this object's local space.
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.z * -1));
			curr = new Vector3(curr.x, curr.y, last.z);
		}


		if(cam.transform.localRotation.eulerAngles.y >= 45 && cam.transform.localRotation.eulerAngles.y <= 110)
		{
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.x * -1));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(last.x, curr.y, curr.z);
			
		}
		if(cam.transform.localRotation.eulerAngles.y > 110 && cam.transform.localRotation.eulerAngles.y < 140)
		{
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.z * +1));
			curr = this.transform.InverseTransformPoint(curr);
			
			
			curr = new Vector3(last.x, curr.y, curr.z);
		}
		
		if(cam.transform.localRotation.eulerAngles.y >= 140 && cam.transform.localRotation.eulerAngles.y < 240)
		{
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.z * +1));
			curr = this.transform.InverseTransformPoint(curr);

			curr = new Vector3(curr.x, curr.y, last.z);
		}
		
		if(cam.transform.localRotation.eulerAngles.y >= 240 && cam.transform.localRotation.eulerAngles.y < 300)
		{
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.x * +1));
			curr = this.transform.InverseTransformPoint(curr);

			
			curr = new Vector3(last.x, curr.y, curr.z);

		}

		
		// From 300 to 340 degrees no coordinate is locked.
		if(cam.transform.localRotation.eulerAngles.y >= 300 && cam.transform.localRotation.eulerAngles.y < 340)
		{
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.x * +1));
			curr = this.transform.InverseTransformPoint(curr);
		}
		
		
		if(cam.transform.localRotation.eulerAngles.y >= 340 && cam.transform.localRotation.eulerAngles.y < 360)
		{
			// Near yaw 0, only pitches under 40 set the point here; higher pitches are handled by
			// the x-angle branches below.
			if(cam.transform.localRotation.eulerAngles.x < 40)
			{
				curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.z * -1));
				curr = this.transform.InverseTransformPoint(curr);
				curr = new Vector3(curr.x, curr.y, last.z);
			}
		}
		
		// The pitch branches run after the yaw ones and overwrite curr. They lock y to the
		// anchor's height when the camera looks down 40 to 90 degrees or up at 240 to 300.
		if(cam.transform.localRotation.eulerAngles.x >= 40 && cam.transform.localRotation.eulerAngles.x <= 90)
		{
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.y * +1));
			curr = this.transform.InverseTransformPoint(curr);
			
			
			curr = new Vector3(curr.x, last.y, curr.z);
		}
		
		if(cam.transform.localRotation.eulerAngles.x >= 240 && cam.transform.localRotation.eulerAngles.x <= 300)
		{
			curr = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  cam.transform.position.y * -1));
			curr = this.transform.InverseTransformPoint(curr);
			
			curr = new Vector3(curr.x, last.y, curr.z);
		}


		// Only the end point moves; the hit point and the anchor stay fixed.
		linePoints[2] = curr;
		if(titleText != null && currHitObject != null)
		{
			// Uses the same local-position subtraction as StartTitle.
			titleText.transform.localPosition = curr - currHitObject.transform.parent.localPosition - currHitObject.transform.localPosition;
		}
		

	}

	void CreateVectorLine()
	{
		myVectorLine = new VectorLine("NewVectorLine", linePoints, lineMat, 14, LineType.Continuous, Joins.Weld);
		myVectorLine.capLength = 7;

		myVectorLine.vectorObject.tag = "VectorLine-Title";
		vLines.Add(myVectorLine);

		lineCreated = true;
	}


	void OnGUI()
	{
		if (GUIController.Instance.IsInDrawingMode) return;

		GUI.skin = labelSkin;
		// Shows the part's caption at the press point while no line is being drawn. GUI y runs
		// downward, hence Screen.height - y, and the -20 and -30 offsets place the label left of
		// and above the pointer.
		if (!drawLine && hitObject)
		{
			GUI.Label(new Rect(labelPos.x - 20, Screen.height - labelPos.y - 30, 400, 40), hitObjectTitle);
		}
		// Restores the default skin for other GUI code.
		GUI.skin = null;
	}


	public void ClearTitles(Transform tParent)
	{
		// Matches are collected first because removing from vLines inside the foreach would throw.
		List<VectorLine> childLines = new List<VectorLine>();
		foreach (VectorLine vl in vLines)
		{
			// Only lines directly parented to tParent match; lines parented to its children are
			// kept.
			if (vl.vectorObject.transform.parent == tParent)
			{
				childLines.Add(vl);
			}
		}

		for (int i = 0; i < childLines.Count; i++)
		{
			VectorLine obj = childLines[i];
			vLines.Remove(obj);
			VectorLine.Destroy(ref obj, obj.vectorObject);
		}


		lineCreated = vLines.Count > 0;
	}

	public void OnModelUnloaded()
	{
		ClearAll();
	}

	public void ClearAll()
	{
		for (int i = 0; i < vLines.Count; i++)
		{
			VectorLine obj = vLines[i];
			// Every line's object is destroyed before the list is emptied, which leaves
			// lineCreated false.
			VectorLine.Destroy(ref obj, obj.vectorObject);
		}

		vLines.Clear();
		lineCreated = vLines.Count > 0;
	}
}
