using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LoadAssetBundles : MonoBehaviour {

    public string jPath;
    public string abPath;
    public int version;
    JsonData jData;
	// Use this for initialization
    IEnumerator Start()
    {
        // The JSON is read as an object keyed "0", "1", and so on. The two logs below throw if
        // either key is absent.
        WWW jLoader = new WWW(jPath);
        yield return jLoader;
        if (jLoader.error == null)
        {
            // Now load the json text into jsondata.
            jData = JsonMapper.ToObject(jLoader.text);
            Debug.Log("First object: " + jData["0"].ToString());
            Debug.Log("Second object: " + jData["1"].ToString());

            StartCoroutine("LoadCharacters");
        }
        else
        {
            Debug.Log("J Error : " + jLoader.error);
        }
    }


    IEnumerator LoadCharacters()
    {
        // A cached bundle with the same URL and version is reused. Raising version forces a new
        // download.
        using (WWW abLoader = WWW.LoadFromCacheOrDownload(this.abPath, this.version))
        {
            yield return abLoader;

            if (abLoader.error == null)
            {
                AssetBundle objectBundle = abLoader.assetBundle;

                // Load the bundle's assets once for each entry in the json data.
                for (int index = 0; index < jData.Count; index++)
                {
                    string objname = jData[index.ToString()].ToString();
                    objectBundle.LoadAll();
                }

            }
        }
    }
        
	
	// Update is called once per frame
	void Update () {
	
	}
}
