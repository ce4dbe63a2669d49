using UnityEngine;
using System.Collections;
using Vectrosity;
using System.Collections.Generic;
using System;

/// <summary>
/// A tap on a mesh object draws an animated box around it. A tap, or a double tap depending on
/// undoEventType, on a boxed object removes the box.
/// </summary>
public class CBoundingBoxController : MonoBehaviour {
	#region Variables

	public static CBoundingBoxController Instance = null;
	private CBoundingBoxController() {
		Instance = this;
	}

	//stack of objects that are boxed
	private static Stack<GameObject> boxedObjects = new Stack<GameObject>();

	/// <summary>
	/// Chooses which gesture removes a box. It must not change while this component is enabled,
	/// because OnDisable unsubscribes according to its value at that time.
	/// </summary>
	public enum EnumUndoEventType {
		SINGLE_CLICK,
		DOUBLE_CLICK
	}

	/// <summary>
	/// Compared with the FingerGestures finger index, so LEFT_BUTTON matches index 0.
	/// </summary>
	public enum EnumMouseButton {
		LEFT_BUTTON,
		RIGHT_BUTTON,
		MIDDLE_BUTTON
	};

	public Material lineMaterial;
	public EnumUndoEventType undoEventType = EnumUndoEventType.SINGLE_CLICK; 

	//indicates which mouse button was clicked to trigger the event
	public EnumMouseButton activeMouseButton = EnumMouseButton.LEFT_BUTTON;
	#endregion

	// private variables
	Vector3 topFrontRight;
	Vector3 topFrontLeft;
	Vector3 topBackRight;
	Vector3 topBackLeft;
	Vector3 bottomFrontRight;
	Vector3 bottomFrontLeft;
	Vector3 bottomBackRight;
	Vector3 bottomBackLeft;

	GameObject hitobject;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable()
	{
		FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;

		//if the bounding box is to be undone by double tap
		if (undoEventType == EnumUndoEventType.DOUBLE_CLICK) {
			FingerGestures.OnFingerDoubleTap += FingerGestures_OnFingerDoubleTap;
		}
	}

	void OnDisable()
	{
		FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;

		//if the bounding box is to be undone by double tap
		if (undoEventType == EnumUndoEventType.DOUBLE_CLICK) {
			FingerGestures.OnFingerDoubleTap -= FingerGestures_OnFingerDoubleTap;
		}
	}
		
	void FingerGestures_OnFingerTap (int fingerIndex, Vector2 fingerPos)
	{
		if (GUIController.Instance.IsInDrawingMode) {
			return;
		}

		// Only the configured finger or button index reacts.
		if (fingerIndex == (int)activeMouseButton) {
			SingleTapHandler (fingerPos);
		}
	}
	
	void FingerGestures_OnFingerDoubleTap (int fingerIndex, Vector2 fingerPos)
	{
		if (GUIController.Instance.IsInDrawingMode) {
			return;
		}

		if (fingerIndex == (int)activeMouseButton) {
			DoubleTapHandler (fingerPos);
		}
	}

	#region Private Functions

	void SingleTapHandler(Vector2 fingerPos) {
		//use the start touch finger position to find the tapped object
		hitobject = CTools.GetHitObject (fingerPos);
		
		if(hitobject != null) {
			
			CBoundingBox bbox = hitobject.GetComponent<CBoundingBox>();
			// An existing CBoundingBox marks the object as already boxed. In DOUBLE_CLICK mode a
			// single tap on it does nothing.
			if(bbox != null){
				//remove the bounding box
				if((undoEventType == EnumUndoEventType.SINGLE_CLICK) && bbox.drawn) {
					//undo and clear the mesh
					UndoBoundingBox();
				}
			}
			else{
				//calculate the vertices of the bounding box from the object bounds
				CalculateBoundingBoxPoints();
				
				//draw the lines that form the bounding box
				DrawBoundingBox();
			}
		}
	}

	void DoubleTapHandler(Vector2 fingerPos) {
		//use the start touch finger position to find the tapped object
		hitobject = CTools.GetHitObject (fingerPos);


		if (hitobject != null) {
			
			CBoundingBox bbox = hitobject.GetComponent<CBoundingBox>();
			
			if(bbox != null) {
				//remove the bounding box
				
				if((undoEventType == EnumUndoEventType.DOUBLE_CLICK) && bbox.drawn) {
					//undo and clear the mesh
					UndoBoundingBox();
				}
			}
		}
	}

	/// <summary>
	/// Requires a MeshFilter on hitobject. Local bounds corners are moved to world space, so the
	/// box follows rotation and scale. Top is +y, front is +z, right is +x: with extents (1,2,3),
	/// topFrontLeft is center + (-1,2,3).
	/// </summary>
	void CalculateBoundingBoxPoints() {
		//retrieve the mesh of the hit object
		MeshFilter meshsrc = hitobject.GetComponent<MeshFilter> ();
		Bounds objbnds = meshsrc.mesh.bounds;

		topFrontRight = hitobject.transform.TransformPoint (objbnds.center + objbnds.extents);

		topFrontLeft = hitobject.transform.TransformPoint (objbnds.center + Vector3.Scale (objbnds.extents, new Vector3 (-1.0f, 1.0f, 1.0f)));
		topBackRight = hitobject.transform.TransformPoint (objbnds.center + Vector3.Scale (objbnds.extents, new Vector3 (1.0f, 1.0f, -1.0f)));
		topBackLeft = hitobject.transform.TransformPoint (objbnds.center + Vector3.Scale (objbnds.extents, new Vector3 (-1.0f, 1.0f, -1.0f)));
		
		bottomFrontRight = hitobject.transform.TransformPoint (objbnds.center + Vector3.Scale (objbnds.extents, new Vector3 (1.0f, -1.0f, 1.0f)));
		bottomFrontLeft = hitobject.transform.TransformPoint (objbnds.center + Vector3.Scale (objbnds.extents, new Vector3 (-1.0f, -1.0f, 1.0f)));
		bottomBackRight = hitobject.transform.TransformPoint (objbnds.center + Vector3.Scale (objbnds.extents, new Vector3 (1.0f, -1.0f, -1.0f)));
		bottomBackLeft = hitobject.transform.TransformPoint (objbnds.center + Vector3.Scale (objbnds.extents, new Vector3 (-1.0f, -1.0f, -1.0f)));
	}


	/// <summary>
	/// Adds an Animation component and the named clip from GUIController when they are missing. If
	/// something is already playing, the clip is queued so the running animation is not cut off.
	/// </summary>
	void PlayAnimation(GameObject target, string animname) {
		//check the Animation component is set, else deactivate the buttons and return
		if (target.GetComponent<Animation>() == null) {
			target.AddComponent<Animation>();
		}
		target.animation.playAutomatically = false;
		
		AnimationClip clip = target.animation.GetClip (animname);
		if (clip == null) {
			clip = GUIController.Instance.GetAnimationClipNamed(animname);
			target.animation.AddClip (clip, animname);
		}

		//if the object itself was animated
		if (target.animation.isPlaying) {
			target.animation.PlayQueued(animname);
		}
		else {
			target.animation.Play(animname);
		}

	}
	void DrawBoundingBox () {
		//display the help panel
		HelpPanelController.Instance.OnCompleteTouch("tag_highlight");


		//play the highlight animation
		if (CTools.ActivityTweensEnabled ()) {
				PlayAnimation (hitobject, GUIController.Instance.GetHighlightAnimationClipName());			
		}


		//draw the bounding box - separated to 4 different lines in order to achieve a smoothly textured box
		Vector3[] points1 = new Vector3[] 
			{ bottomFrontRight, bottomFrontLeft, topFrontLeft, topFrontRight, bottomFrontRight, bottomBackRight, bottomBackLeft, topBackLeft, topBackRight, bottomBackRight};

		// points1 covers the front face, the bottom-right connecting edge and the back face in one
		// strip. These three lines are the remaining connecting edges, giving all twelve.
		Vector3[] points2 = new Vector3[]{topBackRight, topFrontRight};
		Vector3[] points3 = new Vector3[]{topBackLeft, topFrontLeft};
		Vector3[] points4 = new Vector3[]{bottomBackLeft, bottomFrontLeft};

		// This component marks the object as boxed; the tap handlers check for it.
		CBoundingBox bbox = hitobject.AddComponent<CBoundingBox> ();
		bbox.lineMaterial = lineMaterial;

		bbox.DrawBoundingBox (points1, points2, points3, points4);

		//push it to the stack
		boxedObjects.Push (hitobject);
	}
	
	void UndoBoundingBox() {
		UndoBoundingBox (hitobject);
	}

	void UndoBoundingBox(GameObject go) {
		// Exceptions are logged and not rethrown, so one failure does not stop
		// ClearAllBoundingBoxes.
		try{
			//play the highlight undo animation
			if (CTools.ActivityTweensEnabled ()) {
					PlayAnimation (go, GUIController.Instance.GetHighlightUndoAnimationClipName());			
			}


			CBoundingBox bbox = go.GetComponent<CBoundingBox>();
			if(bbox != null) {
				bbox.ClearLines();
				Destroy(bbox);
			}
		}
		catch(System.Exception e ) {
			CTools.LogException (e);
		}
	}

	public static void ClearAllBoundingBoxes() {
		// The count is taken up front, so the loop pops exactly the entries present at the start.
		// Instance must already be set.
		int boxedcount = boxedObjects.Count;

		try {
			while(boxedcount > 0) {
				boxedcount --;

				//try to pop from the stack
				GameObject go = boxedObjects.Pop();
				
				//call undo on the object, unless a tap already took its box away
				if (go != null && go.GetComponent<CBoundingBox>() != null) Instance.UndoBoundingBox(go);
			}
			
			boxedObjects.Clear();
		}
		catch(Exception e) {
			CTools.LogException (e);
		}
	}

	#endregion
}
