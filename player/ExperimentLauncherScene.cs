// The launcher's experiment start (the code never names its scene; it is named after its class): the loader with its assembly
// loader and the receiver of the loaded assembly, and the camera the loader removes.
using UnityEngine;

public static class ExperimentLauncherScene
{
	public static void Build()
	{
		GameObject camera = new GameObject("Loader Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject loader = new GameObject("SceneLoader");
		loader.AddComponent<SceneLoader>();
		loader.AddComponent<WWWAssemblyLoader>();
		loader.AddComponent<NewBehaviourScript>();
	}
}
