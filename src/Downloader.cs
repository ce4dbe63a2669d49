using UnityEngine;

public class Downloader {


	Texture[] textures;
	private AssetBundle bundle;

	public Texture[] DownLoadTex (string path)
	{
		// No yield follows, so isDone is usually false here and the bundle is not read.
		WWW www = new WWW (path);
		Debug.Log ("size file: "+www.size);
		if (www.error == null) {
			if (www.isDone) {
				AssetBundle bundle = www.assetBundle;
				
				Object[] temp = bundle.LoadAll ();
				textures = new Texture[temp.Length];
				for (int i = 0; i < temp.Length; i++) {
					// The cast throws if the bundle holds any asset that is not a Texture.
					textures [i] = (Texture)temp [i];
				}
				
			}
			// Returns null if never filled, or the previous call's textures if isDone was false.
			return textures;
		} else {
			Debug.Log("error: " + www.error);
			return new Texture[0];
		}
	}

}
