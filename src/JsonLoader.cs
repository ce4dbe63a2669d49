/*
 * Reads a ".txt" file from a local folder through WWW and hands its text to the callback. On a
 * load error the callback gets an empty string. Run it with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class JsonLoader : MonoBehaviour {

	public static JsonLoader Instance;
	private JsonLoader(){
		Instance = this;
	}	
	// Use this for initialization
	void Start () {	
	}
	
	public IEnumerator LoadJson(string folder , string jName, System.Action<string> result){
		
		string jPath =  string.Format("file://{0}{1}.txt",folder,jName);
		Debug.LogError("jPath: "+jPath);
		WWW www = new WWW(jPath);
		yield return www;
		
		string jString = string.Empty;
		
		if(www.isDone){
			
			if(www.error == null){
				
				jString = www.text;
			}else {
				Debug.LogError("Failed to Json for... :" + jName);
			}	
		}
		
		www.Dispose();
		www = null;
		
		result(jString);
		
	}
	
}
