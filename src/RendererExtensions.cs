using UnityEngine;

/// <summary>
/// Whether a renderer can be seen from a camera, as ViewStatus asks: its object's position lies in
/// front of the camera and on the screen.
/// </summary>
public static class RendererExtensions
{
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Vector3 p = camera.WorldToScreenPoint(renderer.transform.position);
		return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}
}
