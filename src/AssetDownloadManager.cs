/*
 * Loads one local asset bundle and hands its GameObjects to a caller-supplied callback.
 * DownloadMyAsset is a coroutine: it builds a file path, waits for the bundle to load, and pulls
 * out the object named name plus, if present, the one named imagetargetName. It then unloads the
 * bundle and passes a name-keyed dictionary to result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AssetDownloadManager : MonoBehaviour {
	public static AssetDownloadManager Instance;
	bool firstTime;

	private AssetDownloadManager() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}

	public IEnumerator DownloadMyAsset(string folderName, string name, string imagetargetName, Action<Dictionary<string, GameObject>> result) {
		

		// An empty name ends the coroutine before result is ever invoked.
		if(name.Length < 1) {
			yield break;
		}

		string path = string.Format("file://{0}{1}.unity3d", folderName, name);
		Debug.LogError("path: " + path);
		
		WWW www = new WWW(path);
		yield return www;
		
		GameObject myObj = null;
		Dictionary<string, GameObject> myDict = new Dictionary<string, GameObject>();
		if(www.isDone) {
			if(www.error == null) {
				AssetBundle ab = www.assetBundle;
				var obj = ab.Load(name);
				myObj = (GameObject)obj;
				// If imagetargetName equals name, the second Add throws on the duplicate key.
				myDict.Add(name, myObj);

				var imagetargetObj = ab.Load(imagetargetName);
				if(imagetargetObj) {
					GameObject motObj = (GameObject)imagetargetObj;
					myDict.Add(imagetargetName, motObj);
				}

				if(myObj) Debug.Log("Loaded Obj Name: " + myObj.name);
				
				// Passing false frees the bundle but keeps the objects already loaded from it.
				ab.Unload(false);
			}
			else {
				Debug.LogError("Failed To Load Asset Bundle: " + www.error);
			}
		}

		www.Dispose();
		www = null;

		// On a load error the callback still runs, with an empty dictionary.
		result(myDict);
	}
}
