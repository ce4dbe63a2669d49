/*
 * Mirrors the camera's view left to right by scaling the projection's x axis by -1 and inverting
 * backface culling while it renders.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MirrorFlip : MonoBehaviour
{
	void OnPreCull() {
			camera.ResetWorldToCameraMatrix();
			camera.ResetProjectionMatrix();
		camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
	}
	
	
	void OnPreRender()
	{
		GL.SetRevertBackfacing(true);
	}
     
	void OnPostRender()
	{
		GL.SetRevertBackfacing(false);
	}
}
