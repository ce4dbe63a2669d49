// Stand-in for the Flying Text 3D plug-in: a 3D text is a GameObject whose TextMesh holds the text, drawn with the material given; no glyphs are built.
using UnityEngine;

public class FlyingText
{
	public static GameObject GetObject(string text, Material material, Material edgeMaterial, float size, float extrudeDepth, int resolution, Vector3 position, Quaternion rotation)
	{
		GameObject go = new GameObject("3D Text");
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.transform.localScale = new Vector3(size, size, size);
		go.AddComponent<TextMesh>().text = text;
		if (material != null) go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}

	public static void UpdateObject(GameObject go, string text)
	{
		go.GetComponent<TextMesh>().text = text;
	}
}
