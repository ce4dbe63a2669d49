/*
 * Keeps a LineRenderer's endpoints following its parent by offsetting them each frame by how far
 * the parent has moved since Start.
 */
using UnityEngine;

public class StickLine : MonoBehaviour {


	private LineRenderer lr;
	public Vector3 lineStartPos, lineEndPos;
	private Vector3 parentOldPos = Vector3.zero;

	void Start() {
		lr = GetComponent<LineRenderer>();
		parentOldPos = transform.parent.transform.localPosition;
	}

	void Update() {
		Vector3 posDiff = parentOldPos - transform.parent.transform.localPosition;
		lr.SetPosition (0, lineStartPos - posDiff);
		lr.SetPosition (1, lineEndPos - posDiff);
	}
}
