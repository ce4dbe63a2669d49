// Stand-in for the Vectrosity 3.x line plug-in: a line holds its points and makes the GameObject it would be drawn on; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }

	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		internal static Camera camera3D;

		public readonly Vector3[] points3;
		public GameObject vectorObject;
		public float capLength;
		internal float lineWidth;

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
		{
			points3 = points;
			lineWidth = width;
			vectorObject = new GameObject(name);
		}

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins) : this(name, points, material, width, lineType)
		{
		}

		public static void SetCamera3D(Camera camera) { camera3D = camera; }

		/// <summary>The line's object follows the transform it is drawn in.</summary>
		public void Draw3D(Transform transform)
		{
			vectorObject.transform.position = transform.position;
			vectorObject.transform.rotation = transform.rotation;
		}

		public void Draw3DAuto() { }
		public void StopDrawing3DAuto() { }
		public void SetTextureScale(float scale, float offset) { }

		public static void Destroy(ref VectorLine line, GameObject go)
		{
			Object.Destroy(go);
			if (line != null) Object.Destroy(line.vectorObject);
			line = null;
		}
	}
}
