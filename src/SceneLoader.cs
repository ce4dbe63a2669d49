/*
 * Loads content packaged outside the app and hands control to it. On start it asks the Android
 * class named by Constants.DDE_CLASS for a content folder and reads "content.json" there into a
 * Content object. It then loads the scene asset bundle and adds its scene to the current one.
 * WWWAssemblyLoader is given the assembly bundle URL, setup class and extra JSON text, and the
 * main camera is destroyed. While the bundle loads, OnGUI shows progress or the error; Escape
 * quits.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using LitJson;


public class SceneLoader : MonoBehaviour {
	 
	private WWW download;
	private WWW sceneWWW;
	private string url = string.Empty;
	private Rect r = new Rect(0,0,0,0);
	private string docPath;
	private string extraJson;
	
	Content content;
	
	void Start(){
		
		Debug.LogError("----SceneLoader.Start()");
		
		// Keeps the screen on while content runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		
		docPath = GetContentPath();
		Debug.LogError("----ContentPath: "+docPath);
		
		url = "file://" + docPath + "content.json";
		
		Debug.LogError("persistentDataPath: " + Application.persistentDataPath);
		
		// Runs synchronously before the scene URL is built; if content.json is missing, content
		// stays null and nothing is loaded.
		LoadContentFile();
		
		if (content == null) return;
		
		url = "file://" + docPath + content.scene_assetbundle;
		
		StartCoroutine( StartSceneDownload( url ) );
	}
	
	IEnumerator StartSceneDownload(string sceneurl){
		
		Debug.LogError("----DOWNLOADING SCENE.URL = " + sceneurl);
		
		// With version 1 fixed, a bundle already cached for this URL is reused instead of reading
		// the file again.
		sceneWWW = WWW.LoadFromCacheOrDownload(sceneurl, 1);
		yield return sceneWWW;

		if (sceneWWW.isDone && sceneWWW.error == null){
			
			Debug.LogError("----Loading Scene : " + content.scene_name );
			
			// Loading the bundle first is what makes the scene it contains available to
			// LoadLevelAdditive by name.
			AssetBundle bundle = sceneWWW.assetBundle;
			
			Application.LoadLevelAdditive(content.scene_name);

			WWWAssemblyLoader assemblyLoader = GetComponent<WWWAssemblyLoader>();
			assemblyLoader.AssemblyURL = "file://" + docPath + content.assembly_assetbundle;
			assemblyLoader.SetupClass = content.setup_class;
			assemblyLoader.ExtraJson = extraJson;

			GameObject camgo = Camera.main.gameObject;
			if(camgo != null){
				DestroyImmediate(camgo);
			}
			
			// Lets one frame pass after the scene is added.
			yield return null;
			
		} else{
			Debug.LogError("----ERROR (SCENE): " + sceneWWW.error);
		}
	}

	private void LoadContentFile(){

		string cpath = docPath + "content.json";
	
		if(File.Exists(cpath)){
			
			string c = File.ReadAllText(cpath);
			Debug.LogError("----CONTENT.JSON: " + c);
			
			// LitJson maps keys onto Content's public fields by name, so keys in the file must
			// match them.
			content = JsonMapper.ToObject<Content>(c);
			
			Debug.LogError("----" + content.assembly_assetbundle);
			Debug.LogError("----" + content.scene_assetbundle);
			Debug.LogError("----" + content.scene_name);
			Debug.LogError("----" + content.setup_class);
			if(!string.IsNullOrEmpty(content.extra_json)){
				// The extra JSON path is relative to the content folder, and its text is passed on
				// unparsed.
				extraJson = File.ReadAllText(docPath + content.extra_json);
			} else {
				extraJson = string.Empty;
			}
			Debug.Log("EXTRAJSON: " + extraJson);
			
			
		} else {
			Debug.LogError("----CONTENT.JSON DOESN'T EXISTS: " + cpath);
		}
	}
	
	void Update () {

		//Backkey press Exiting from AR content
		if(Input.GetKeyUp(KeyCode.Escape)){
			Application.Quit();
		}
		
	}
	
	void OnGUI(){
		// Centres a 300×100 box; on a 1280×720 screen it sits at (490, 310).
		r.Set((Screen.width - 300) / 2, (Screen.height - 100) / 2, 300, 100);
		GUI.Box(r, string.Empty);
		
		GUILayout.BeginArea (r);
		GUILayout.BeginVertical ();
		GUILayout.FlexibleSpace ();
		
		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		// The box is always drawn; text appears while the download is running or when it failed,
		// so after loading it stays empty.
		if (sceneWWW != null && (!(sceneWWW.isDone) || sceneWWW.error != null)) {
			if (sceneWWW.error == null) {
				// progress runs 0–1; 0.05 shows "05", 0.5 shows "50" and 1 shows "100".
				GUILayout.Label (string.Format ("Preparing experiment  {0}%", (sceneWWW.progress * 100f).ToString ("00"))); 
			} else {
				GUILayout.Label (sceneWWW.error); 
			}
		} 

		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
		
		GUILayout.FlexibleSpace ();
		
		
		GUILayout.EndVertical ();
		GUILayout.EndArea ();
	}
	
	/// <summary>
	/// Returns an empty string if the Java calls throw, for example outside Android; the paths
	/// built from it are then just file names.
	/// </summary>
	string GetContentPath(){
		
		string path = string.Empty;
		AndroidJavaObject act = null;
		
		try{
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			
				act = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				using (AndroidJavaClass ddeclz = new AndroidJavaClass(Constants.DDE_CLASS)){
					path = ddeclz.CallStatic<string> ("getContentPath", act);
					Debug.LogError("DDE:"+path);
				}
			}
			
		}catch(Exception ex){
			Debug.LogException(ex);	
		}
		
		return path;
	}
	
}

/// <summary>
/// Holds the fields read from content.json; each field holds a file name relative to the content
/// folder, or a scene or class name.
/// </summary>
public class Content{
	public string assembly_assetbundle;
	public string scene_name;
	public string scene_assetbundle;
	public string setup_class;
	public string extra_json;
}
