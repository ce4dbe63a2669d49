/*
 * When Escape (the Android back key) is released, loads the scene named in sceneToLoad. Logs an
 * error at start if no name is set.
 */
using UnityEngine;

public class CNavigateBack : MonoBehaviour
{
	public string sceneToLoad;

	private void Start()
	{
		if (string.IsNullOrEmpty(this.sceneToLoad))
		{
			Debug.LogError("sceneToLoad must not be empty!");
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !string.IsNullOrEmpty(this.sceneToLoad))
		{
			Application.LoadLevel(this.sceneToLoad);
		}
	}
}
