/*
 * Runs a loaded WWWAssembly by reflection and shows a centered message on screen when loading
 * fails.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

	bool mDispMsg;
	string m_MessageString = "Waiting for assembly";

	void OnAssemblyLoaded (WWWAssembly loadedAssembly)
	{
		Debug.LogError ("----SetupClass: " + loadedAssembly.SetupClass);
		// GetType needs the namespace-qualified name held in SetupClass and returns null rather
		// than throwing when no such type exists.
		System.Type t = loadedAssembly.Assembly.GetType (loadedAssembly.SetupClass);
		if (t == null) {
			Debug.LogError ("----Assembly.GetType() Failed !");
			return;
		}
		object instance = loadedAssembly.Assembly.CreateInstance (loadedAssembly.SetupClass);
		if (instance == null) {
			Debug.LogError ("----Assembly.CreateInstance () Failed !");
		}
		// Only a public method named Setup is found; ExtraJson is passed as its single argument.
		System.Reflection.MethodInfo func = t.GetMethod ("Setup");
		if (func == null) {
			Debug.LogError ("----type.GetMethod(\"Setup\") returned NULL !");
			return;
		}
		func.Invoke (instance, new object[]{loadedAssembly.ExtraJson});
	}
	void OnAssemblyLoadFailed (string url)
	{
		m_MessageString = "Failed to load assembly at " + url;
		mDispMsg = true;
	}

	void OnGUI ()
	{
		// Flexible space on both sides of the box, vertically and horizontally, centers it on the
		// screen.
		if (mDispMsg) {
			GUILayout.BeginArea (new Rect (0, 0, Screen.width, Screen.height));
			GUILayout.FlexibleSpace ();
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			GUILayout.Box (m_MessageString);
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
			GUILayout.FlexibleSpace ();
			GUILayout.EndArea ();
		}
	}
}
