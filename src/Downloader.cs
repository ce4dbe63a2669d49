/*
 * Loads an asset bundle synchronously and returns every asset in it as a Texture, or an empty
 * array on error.
 */
using UnityEngine;

public class Downloader {


	Texture[] textures;
	private AssetBundle bundle;

	public Texture[] DownLoadTex (string path)
	{
		// Not a coroutine, so it waits here until the download is done.
		WWW www = new WWW (path);
		while (!www.isDone && www.error == null) { }
		Debug.Log ("size file: "+www.size);
		if (www.error == null) {
			if (www.isDone) {
				AssetBundle bundle = www.assetBundle;
				
				// Every asset is cast to Texture, so a bundle holding anything else throws
				// InvalidCastException.
				Object[] temp = bundle.LoadAll ();
				textures = new Texture[temp.Length];
				for (int i = 0; i < temp.Length; i++) {
					textures [i] = (Texture)temp [i];
				}
				
			}
			return textures;
		} else {
			Debug.Log("error: " + www.error);
			return new Texture[0];
		}
	}

}
