/*
 * Outlines an object's box with four Vectrosity lines parented to this object and scrolls their
 * texture so the pattern moves. DrawBoundingBox builds the lines and auto-draws them. Update
 * scrolls them while drawn, and ClearLines stops and destroys them.
 */
using UnityEngine;
using Vectrosity;

public class CBoundingBox : MonoBehaviour {
	public Material lineMaterial;
	public float textureScale = 4.0f; // 4 times the thickness
	public bool drawn = false;

	VectorLine line1;
	VectorLine line2;
	VectorLine line3;
	VectorLine line4;
	[HideInInspector]
	public float multiplyFactor = 2.0f;
	public float modFactor = 1.0f;


	// Use this for initialization
	void Start () {
	
	}

	void OnEnable() {
		VectorLine.SetCamera3D(CTools.GetActiveCamera());
	}
	
	// Update is called once per frame
	void Update () {
		if (drawn && line1 != null && line2 != null && line3 != null && line4 != null) {
			// The offset uses C# remainder, which keeps the dividend's sign: at Time.time 1.3 with
			// factors 2 and 1, -2.6 % 1 gives -0.6. Offsets therefore stay in (-1, 0].
			line1.SetTextureScale(textureScale, -Time.time * multiplyFactor % modFactor);
			line2.SetTextureScale(textureScale, -Time.time * multiplyFactor % modFactor);
			line3.SetTextureScale(textureScale, -Time.time * multiplyFactor % modFactor);
			line4.SetTextureScale(textureScale, -Time.time * multiplyFactor % modFactor);
		}
	}

	public void DrawBoundingBox(Vector3[] points1, Vector3[] points2, Vector3[] points3, Vector3[] points4) {
		if (lineMaterial == null) {
			// The green fallback material is built only when none was assigned.
			lineMaterial = MakeLineMaterial ();
		}

		// Each line is 4 units wide and named after this GameObject with a suffix 1–4.
		line1 = new VectorLine (name + "1", points1, lineMaterial, 4f, LineType.Continuous);
		line2 = new VectorLine (name + "2", points2, lineMaterial, 4f, LineType.Continuous);
		line3 = new VectorLine (name + "3", points3, lineMaterial, 4f, LineType.Continuous);
		line4 = new VectorLine (name + "4", points4, lineMaterial, 4f, LineType.Continuous);

		//move the lines to parent transform
		line1.vectorObject.transform.parent = transform;
		line2.vectorObject.transform.parent = transform;
		line3.vectorObject.transform.parent = transform;
		line4.vectorObject.transform.parent = transform;


		VectorLine.SetCamera3D (CTools.GetActiveCamera ());
		line1.Draw3DAuto ();
		line2.Draw3DAuto ();
		line3.Draw3DAuto ();
		line4.Draw3DAuto ();
		drawn = true;
	}

	public void ClearLines() {
		if (drawn) {
			if(line1 != null) {
				// Auto-drawing is stopped on each line before any line is destroyed.
				line1.StopDrawing3DAuto();
			}
			if(line2 != null) {
				line2.StopDrawing3DAuto();
			}
			if(line3 != null) {
				line3.StopDrawing3DAuto();
			}
			if(line4 != null) {
				line4.StopDrawing3DAuto();
			}


			if(line1 != null) {
				VectorLine.Destroy (ref line1, line1.vectorObject);
			}
			if(line2 != null) {
				VectorLine.Destroy (ref line2, line2.vectorObject);
			}
			if(line3 != null) {
				VectorLine.Destroy (ref line3, line3.vectorObject);
			}
			if(line4 != null) {
				VectorLine.Destroy (ref line4, line4.vectorObject);
			}

			// After this the component reads as undrawn, so Update stops scrolling and a later
			// ClearLines does nothing.
			line1 = line2 = line3 = line4 = null;
			drawn = false;
		}
	}

	#region Private Functions
	Material MakeLineMaterial() {
		Shader shdr = Shader.Find("Solid Color");
		Material m = new Material(shdr);
		m.color = Color.green;
		return m;
	}
	#endregion
}
