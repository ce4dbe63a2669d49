/*
 * Shows the localized title of the object under the pointer and lets a drag draw a leader line
 * from that object to a 3D text title. Update raycasts from Cam every frame to set hitObject and
 * its title. OnGUI shows that title as a label while no drag is active. The FingerGestures drag
 * events first create a short stub line and the text object, then rebuild a preview line on each
 * move, and on drag end hand the line to the hit object through StickLine. Lines are created as
 * children of this transform and are later destroyed or reparented, so childCount counts the lines
 * still pending.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour
{
	public Material lineMat;
	private Vector3 last;
	private Vector3 curr;
	private string hitObjectTitle = string.Empty;
	private int canvasIndex;
	private GameObject hitObject;
	private GameObject currHitObject;
	private Vector2 labelPos;
	public Camera Cam;
	private RaycastHit hit;
	private float xOffset = 0.02f;
	private float yOffset = 0.02f;
	private float zOffset = 0.1f;
	private float lineSize = 0.02f;
	Color lineColorLarge = new Color (1f, 1f, 1f, 1f);
	public GUISkin labelSkin;
	bool drawLine;
	public GameObject textObj;
	private GameObject titleText;
	private Vector3 newMousePos = Vector3.zero;
	private Vector3 oldMousePos = Vector3.zero;
	private bool sounded = false;


	/// <summary>
	/// Intersects the screen ray with the world plane z = 0: for example, a ray with origin z = -10
	/// and direction z = 0.5 gives distance 20 and so z = 0. The implicit Vector3-to-Vector2
	/// conversion then drops z.
	/// </summary>
	private Vector2 getWorldPos (Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay (screenPos);
		float distance;
		distance = -ray.origin.z / ray.direction.z;
		return ray.GetPoint (distance);
	}

	private void Update()
	{
		Ray ray = Cam.ScreenPointToRay (Input.mousePosition);

		if (Physics.Raycast (ray, out hit)) {

			hitObject = hit.transform.gameObject;
			if (hitObject) {
				labelPos = Input.mousePosition;
				hitObjectTitle = LanguageManager.GetChildTitle(GUIController.Instance.SelectedTextureName, hitObject.gameObject.name);
			}
		} else if(hitObject && !drawLine) {
			hitObject = null;
			currHitObject = null;
		}
		// FG_OnFingerDragMove compares this against oldMousePos to skip rebuilding when the
		// pointer has not moved.
		newMousePos = Input.mousePosition;
	}
	
	// Creates a line between two points
	private void createLine(Vector3 start, Vector3 end, float size, Color c)
	{
		GameObject line = new GameObject("canvas" + canvasIndex);
		line.AddComponent<MeshFilter>();
		line.AddComponent<MeshRenderer>();
		// Parenting the line to this transform lets the drag handlers find pending lines through
		// GetChild and childCount.
		line.transform.parent = transform;
		line.transform.rotation = transform.rotation;
		LineRenderer lr = line.AddComponent<LineRenderer>();
		// Each line gets its own material, which FG_OnFingerDragMove destroys together with the
		// line.
		lr.material = new Material(Shader.Find("Particles/Additive"));
		lr.useWorldSpace = true;
		lr.SetWidth(size, size);
		lr.SetVertexCount(2);
		lr.SetPosition(0, start);
		lr.SetPosition(1, end);
		++canvasIndex;
	}

	void OnGUI ()
	{
		GUI.skin = labelSkin;
		if (!drawLine) {
			if (hitObject) {
				// GUI y runs downward while Input.mousePosition y runs upward, so y is flipped.
				// With a screen height of 800 and a mouse y of 100, the label top is 800 - 100 -
				// 30 = 670.
				GUI.Label(new Rect(labelPos.x - 20f, Screen.height - labelPos.y - 30, 400f, 40f), hitObjectTitle);
			}
		}
	}

	void OnEnable ()
	{
		// Every subscription here is removed in OnDisable, so a disabled component gets no gesture
		// callbacks.
		FingerGestures.OnFingerDoubleTap += FG_OnFingerDoubleTap;
		FingerGestures.OnFingerDragBegin += FG_OnFingerDragBegin;
		FingerGestures.OnFingerDragMove += FG_OnFingerDragMove;
		FingerGestures.OnFingerDragEnd += FG_OnFingerDragEnd;
	}
	
	void OnDisable ()
	{
		FingerGestures.OnFingerDoubleTap -= FG_OnFingerDoubleTap;
		FingerGestures.OnFingerDragBegin -= FG_OnFingerDragBegin;
		FingerGestures.OnFingerDragMove -= FG_OnFingerDragMove;
		FingerGestures.OnFingerDragEnd -= FG_OnFingerDragEnd;
	}

	void FG_OnFingerDoubleTap (int fingerIndex, Vector2 fingerPos)
	{
		// Only a left-button double tap over an object clears the titles under that object.
		if (fingerIndex == FingerGestures.LEFT_MOUSE_BUTTON)
		{
			if (hitObject != null)
			{
				AudioManager.PlayOneShot (AudioThemes.GetAudioClip (AudioThemes.EnumAudioType.Title_u));
				GUIController.Instance.mainController.ClearTitles (hitObject.transform);
			}
		}
	}

	void FG_OnFingerDragBegin (int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		if (hitObject == null)
			return;
		// The sounded flag plays the title sound once per drag; FG_OnFingerDragEnd resets it.
		if (!sounded) {
			sounded = true;
			AudioManager.PlayOneShot (AudioThemes.GetAudioClip (AudioThemes.EnumAudioType.Title));
		}

		currHitObject = hitObject;
		drawLine = true;
		
		// The stub ends 0.2 units along the surface normal. For example, a hit at (1,0,0) with
		// normal (1,0,0) gives last = (1.2,0,0).
		last = hit.point + (hit.normal * 0.2f);
		createLine(hit.point, last, lineSize, lineColorLarge);
		titleText = Instantiate(textObj, last, Quaternion.Euler(Vector3.zero)) as GameObject;
		titleText.transform.parent = currHitObject.transform;
		// Turns the world point last into an offset under the hit object by subtracting the local
		// positions of the hit object and of its parent.
		titleText.transform.localPosition = last - currHitObject.transform.parent.localPosition - currHitObject.transform.localPosition;
		titleText.transform.localRotation = Quaternion.identity;
		titleText.GetComponent<TextMesh>().text = hitObjectTitle;
		// The first pending child line is moved onto the hit object, and StickLine keeps it in
		// place as the object moves.
		if (transform.childCount > 0) {
			GameObject line = transform.GetChild(0).gameObject;
			line.transform.parent = currHitObject.transform;
			line.AddComponent<StickLine>();
			StickLine stickLine = line.GetComponent<StickLine>();
			stickLine.lineStartPos = hit.point;
			stickLine.lineEndPos = last;
		}
		// Sets the baseline so that moves are skipped until Update records a different pointer
		// position.
		oldMousePos = Input.mousePosition;
	}
	
	void FG_OnFingerDragMove (int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (hitObject == null || currHitObject == null || newMousePos == oldMousePos) {
			return;
		}
		oldMousePos = newMousePos;
		// Destroy is deferred to the end of the frame, so GetChild indices stay valid in this
		// loop. Every pending line and its material are removed, which leaves only the line
		// created below.
		int childCount = this.transform.childCount;
		for (int index = 0; index < childCount; ++index) {
			GameObject child = transform.GetChild (index).gameObject;
			if (child.GetComponent<LineRenderer> ()) DestroyObject(child.GetComponent<LineRenderer> ().material);
			DestroyObject(child);
		}
		// The camera yaw picks which axis of curr is held at last's value, and the depth passed to
		// ScreenToWorldPoint comes from the camera's position on a matching axis. The six yaw
		// ranges together cover 0 up to 360. For example, a yaw of 90 takes the second block,
		// which keeps last.x and uses y and z from the pointer.
		if (Camera.main.transform.localRotation.eulerAngles.y < 45f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1f));
			curr = new Vector3(curr.x, curr.y, last.z);
		}
		if (Camera.main.transform.localRotation.eulerAngles.y >= 45f && Camera.main.transform.localRotation.eulerAngles.y <= 110f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.x * -1f));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(last.x, curr.y, curr.z);
		}
		if (Camera.main.transform.localRotation.eulerAngles.y > 110f && Camera.main.transform.localRotation.eulerAngles.y < 140f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * 1f));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(last.x, curr.y, curr.z);
		}
		if (Camera.main.transform.localRotation.eulerAngles.y >= 140f && Camera.main.transform.localRotation.eulerAngles.y < 240f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * 1f));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(curr.x, curr.y, last.z);
		}
		if (Camera.main.transform.localRotation.eulerAngles.y >= 240f && Camera.main.transform.localRotation.eulerAngles.y < 300f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.x * 1f));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(last.x, curr.y, curr.z);
		}
		if (Camera.main.transform.localRotation.eulerAngles.y >= 300f && Camera.main.transform.localRotation.eulerAngles.y < 360f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.x * 1f));
			curr = this.transform.InverseTransformPoint (curr);
			curr = new Vector3 (curr.x, curr.y, last.z);
		}
		// This overlaps the 300 to 360 yaw block, and since it runs later it replaces curr for a
		// low pitch.
		if (Camera.main.transform.localRotation.eulerAngles.y >= 340f && Camera.main.transform.localRotation.eulerAngles.y < 360f && Camera.main.transform.localRotation.eulerAngles.x < 40f) {
			curr = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1f));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(curr.x, curr.y, last.z);
		}
		// The pitch blocks run last and override every yaw result, holding y at last.y. Looking up
		// wraps the pitch to 240 through 300.
		if (Camera.main.transform.localRotation.eulerAngles.x >= 40f && Camera.main.transform.localRotation.eulerAngles.x <= 90f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y * 1f));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(curr.x, last.y, curr.z);
		}
		if (Camera.main.transform.localRotation.eulerAngles.x >= 240f && Camera.main.transform.localRotation.eulerAngles.x <= 300f) {
			curr = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y * -1f));
			curr = this.transform.InverseTransformPoint(curr);
			curr = new Vector3(curr.x, last.y, curr.z);
		}
		// Draws the preview line from the stub's end to the pointer point.
		createLine(last, curr, lineSize, lineColorLarge);
		if (titleText != null && currHitObject != null) {
			titleText.transform.localPosition = curr - currHitObject.transform.parent.localPosition - currHitObject.transform.localPosition;
		}
	}
	
	void FG_OnFingerDragEnd (int fingerIndex, Vector2 fingerPos)
	{
		if (transform.childCount > 0 && currHitObject != null) {
			// The line is skipped only when the object's name starts with "Text" and it also has a
			// LookAt. A skipped line stays under this transform until the next drag move destroys
			// it.
			if (!currHitObject.name.StartsWith ("Text") || currHitObject.GetComponent<LookAt> () == null) {
				GameObject line = transform.GetChild (0).gameObject;
				line.transform.parent = currHitObject.transform;
				StickLine stickLine = line.AddComponent<StickLine> ();
				stickLine.lineStartPos = last;
				stickLine.lineEndPos = curr;
			}
		}
		// Resets the drag state so the next drag starts fresh and Update may clear the target
		// again.
		sounded = false;
		currHitObject = null;
		hitObject = null;
		drawLine = false;
	}
}
