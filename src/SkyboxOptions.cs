using UnityEngine;

/// <summary>
/// The backdrops the analysis view offers: the chosen one is given to its camera's skybox.
/// </summary>
public class SkyboxOptions : MonoBehaviour
{
	public Camera cam;
	public Material[] skyboxes = new Material[0];
	public int selected = 0;

	void Update()
	{
		if (cam == null || skyboxes.Length == 0) {
			return;
		}
		Skybox skybox = cam.GetComponent<Skybox>();
		if (skybox != null) {
			skybox.material = skyboxes[Mathf.RoundToInt(Mathf.Clamp(selected, 0, skyboxes.Length - 1))];
		}
	}
}
