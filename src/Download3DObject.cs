/*
 * Coroutine that downloads an asset bundle from url and passes it to the callback, or null after
 * logging a download error.
 */
using System.Collections;
using UnityEngine;

public class Download3DObject {
	public static IEnumerator DownLoadThreeDObject (string url, int verion, System.Action<AssetBundle> bundleObject)
	{
		WWW www = new WWW (url);
		yield return www;	
		
		AssetBundle ab = null;
		
		if (www.error == null) {
			
			ab = www.assetBundle;
		}else if (www.error != null) {
			
			Debug.Log ("Error While 3DObject: "+ www.error);
		}
		
		bundleObject(ab);
	}
}
