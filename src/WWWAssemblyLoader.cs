using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Loads an experiment's assembly from the bundle at AssemblyURL, whose main asset holds the
/// assembly's bytes, and tells its object: OnAssemblyLoaded with the WWWAssembly, or
/// OnAssemblyLoadFailed with the URL.
/// </summary>
public class WWWAssemblyLoader : MonoBehaviour
{
	private string assemblyURL = string.Empty;

	public string SetupClass = string.Empty;
	public string ExtraJson = string.Empty;

	/// <summary>
	/// Setting the URL starts the load; the setup class and extra JSON are read when it is done.
	/// </summary>
	public string AssemblyURL
	{
		get { return assemblyURL; }
		set
		{
			assemblyURL = value;
			StartCoroutine(LoadAssembly(value));
		}
	}

	IEnumerator LoadAssembly(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		Assembly assembly = null;
		if (string.IsNullOrEmpty(www.error) && www.assetBundle != null) {
			TextAsset code = www.assetBundle.mainAsset as TextAsset;
			if (code != null) {
				try {
					assembly = Assembly.Load(code.bytes);
				} catch (System.Exception e) {
					Debug.LogException(e);
				}
			}
		}
		www.Dispose();

		if (assembly != null) {
			SendMessage("OnAssemblyLoaded", new WWWAssembly(url, assembly, SetupClass, ExtraJson));
		} else {
			Debug.LogError("----Failed to load assembly at " + url);
			SendMessage("OnAssemblyLoadFailed", url);
		}
	}
}
