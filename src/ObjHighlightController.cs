/*
 * Plays a timed presentation over the children of this object. Each objList entry ("objname",
 * "time" in seconds from the start) highlights the named child through ObjectGlowController and
 * shows its title under the "3DText" child. Meanwhile a sound and this object's own Animation
 * play. Delay coroutines chain from one entry to the next, and StopAfterTime ends everything after
 * finishtime seconds. ShowAllTitles and hideAllTitles switch every title at once, guarded by
 * Settings.Instance.isAllTitlesVisible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ObjHighlightController : MonoBehaviour {
	
	private HighlightingSystem.Highlighter h;
	private int objCount;
	private int childIndex;
	private GameObject currentChildObj;
	private GameObject TitleObj;
	private GameObject currentTitleObj;
	private Dictionary<string,string> currentObjDict;
	private ObjectGlowController ogc;

	public float glowTime = 5f;
	public ArrayList objList = new ArrayList();
	public bool isFirstTime = true;
	//for Anim
	private Vector3 originalPos = Vector3.zero;
	private Vector3 newPos = Vector3.zero;
	
	//title
	private string previousTitle = string.Empty;
	public float finishtime = 10f;
	
	void Start (){
		
		// Taken only here; Delay stops the chain at this count even if objList grows later.
		objCount = objList.Count;
	}


	//To Initially reset the settings of object
	void ResetSettings(){
		// Clears running delays first so an old chain cannot highlight anything after the new
		// sequence starts.
		StopAllCoroutines ();
		isFirstTime = true;
		SetFlashGlowOff ();
		HideTitle ();
		currentChildObj = null;
		childIndex = 0;
		SoundController.Instance.StopSound ();
		StopPlayingAnimation ();
		hideAllTitles ();
		StopInBuiltAnimation ();
	}


	//Play Obj Animation
	void PlayInBuiltAnimation(){		
			if(this.GetComponent<Animation>()){
				this.animation.Play();	
				}
	}
	//Stop animation
	void StopInBuiltAnimation(){
		if(this.GetComponent<Animation>()){
			Debug.Log("Stop");
			StopPlayingAnimation();
		}
	}

	//start presentation sequence
	public void StartSequence(){

		ResetSettings ();  // to disable existing flash and anims
		isFirstTime = false;
		// A value of 0 or less means no Delay is started, so nothing is highlighted; this covers
		// an empty list and a first entry timed at 0.
		float objTime = -1; //default value -1sec for 1st highlight

		if (objList.Count > 0) {


			// childIndex is 0 here because ResetSettings just cleared it.
			Dictionary<string,string> dict = (Dictionary<string,string>) objList[childIndex];
			currentObjDict = dict;
			objTime = float.Parse(dict["time"]);

		}

		//to add script at runtime
		if(this.gameObject.GetComponent<ObjectGlowController>() == null){
			ogc = this.gameObject.AddComponent<ObjectGlowController>();
		}else{
			ogc = this.gameObject.GetComponent<ObjectGlowController>();
		}
		
		ogc.SetGlowOff();

		SoundController.Instance.PlayGallarelSound (ObjectsController.Instance.contentPath,ObjectsController.Instance.objectToLoad ,false);
		PlayInBuiltAnimation ();
		// With the default of 10 seconds, this stops the whole presentation even if entries
		// remain.
		StartCoroutine (StopAfterTime (finishtime));

		if(objTime > 0){
			StartCoroutine(Delay(objTime)); 
		}
	
	}

	IEnumerator StopAfterTime(float time){
		
		yield return new WaitForSeconds(time);
		StopPresentation ();
		Settings.Instance.isInPresentation = false;
		
	}

	IEnumerator Delay (float delayTime){
		
		yield return new WaitForSeconds(delayTime); 
		
		// Times are absolute. Example: 2, 5 and 9 give waits of 2, 3 and 4 seconds. After the last
		// entry, FinishSequence clears the glow and title 9 seconds later.
		Dictionary<string,string> dict = (Dictionary<string,string>) objList[childIndex];

		currentObjDict = dict;
		string objName = currentObjDict["objname"];
		
		//Highlight Objects
		StartHighlightingObj(objName);
		
		//Show Title
		ShowTitleForCurrentObj(objName);
		
		
		// nextIndex equals childIndex after the increment; the local keeps the lookup below
		// readable.
		int nextIndex = childIndex + 1;
		childIndex += 1;
		
		if(nextIndex <  objCount){

			float dTime = float.Parse(dict["time"]);
			Dictionary<string,string> cDict = (Dictionary<string,string>) objList[nextIndex];
			float nTime = float.Parse(cDict["time"]);

			Debug.Log("delay time :" + (nTime - dTime));
			StartCoroutine(Delay(nTime - dTime)); 
		} else {
			StartCoroutine(FinishSequence(9));
		}
		
	}
	
	void MoveUpAnimation(GameObject animObj){
		
		iTween.MoveBy (animObj, iTween.Hash("y", 5, "islocal", true, "easeType",iTween.EaseType.easeInExpo));
	}
	
	
	void StartHighlightingObj(string objName){
		
		Debug.Log("highlight Name :" + objName);
		Dictionary<string,string> dict = (Dictionary<string,string>) objList[childIndex];
		GameObject obj = this.transform.FindChild(objName).gameObject;
		originalPos = obj.transform.localPosition;
		HighlightMyObject(obj);
		
	}
	
	IEnumerator FinishSequence (float waitTime){
		
		yield return new WaitForSeconds(waitTime);
		SetFlashGlowOff();
		HideTitle();
		
		
	}
	
	void HighlightMyObject(GameObject obj){
		
		// Only turns the glow off if something was highlighted before; after ResetSettings
		// currentChildObj is null.
		SetFlashGlowOff();
		ogc.SetGlowOn(obj);
		currentChildObj = obj;
		
	}
	
	
	void ShowTitleForCurrentObj(string titleName){
		HideTitle();

		// A missing title makes FindChild return null, and .gameObject then throws; the catch logs
		// it and leaves previousTitle unchanged.
		try {
			GameObject obj = this.transform.FindChild("3DText").gameObject.transform.FindChild(titleName).gameObject;
			Debug.Log("title Obj name: "+ obj.name);
			
			
			for(int i =0;i< obj.transform.childCount;i++){
				GameObject g = obj.transform.GetChild(i).gameObject;
				// Only children whose name contains "3DText" get the LookAt component.
				if(g.name.Contains("3DText")) //for 3dText obj
				{
					g.AddComponent<LookAt>();
				}
				Debug.Log("c obj Name ;" + g.gameObject.name);
				g.SetActive(true);
			}
			
			
			previousTitle = titleName;
		} catch {
			Debug.Log("Object Not Found: "+titleName);
		}
	}
	
	void SetFlashGlowOff (){
		if (currentChildObj) {
			ogc.SetGlowOff();
		}
	}
	
	void HideTitle(){
		// Nothing is hidden until a title has been shown once.
		if(previousTitle != string.Empty) {
			GameObject titleObj = this.transform.FindChild("3DText").gameObject.transform.FindChild(previousTitle).gameObject;
			
			
			for(int i =0;i < titleObj.transform.childCount;i++){
				GameObject c = titleObj.transform.GetChild(i).gameObject;
				c.SetActive(false);
			}
			
			
			currentTitleObj = null;
		}
		
	}
	
	public void StopPresentation(){
		StopAllCoroutines ();
		SetFlashGlowOff ();
		HideTitle ();
		SoundController.Instance.StopSound();
		StopInBuiltAnimation ();
	}
	
	public void StopPlayingAnimation(){
		if(this.gameObject.GetComponent<Animation>() ){
			Debug.Log("Stop Animation");
			// Rewinds the default clip to time 0 and samples it while the component is enabled, so
			// the object returns to its first-frame pose instead of staying where the animation
			// stopped.
			AnimationClip clip = this.animation.GetClip(this.animation.clip.name);
			
			this.animation[this.animation.clip.name].time = 0;
			this.animation.enabled = true;
			this.animation.Sample();
			this.animation.enabled = false;
			this.animation.Stop();
			this.animation.enabled = true;
		}
	}

	public void PlayObjAnimation(){
		StopPresentation ();
		hideAllTitles ();

		if (this.gameObject.GetComponent<Animation> ()) {
			this.gameObject.animation.Play();		
		}
	}

	public void ShowAllTitles(){
		
		// Already visible, so a second call does nothing.
		if(Settings.Instance.isAllTitlesVisible){
			return;
		}
		
		// Stops any running sequence so its single title and glow do not mix with the full set.
		StopPresentation ();

		GameObject TitleParentObj = this.transform.FindChild ("3DText").gameObject;
		for (int j =0; j < objList.Count; j++) {
			Dictionary<string,string> dict = (Dictionary<string,string>) objList[j];
			string titleName = dict["objname"];
			GameObject titleObj = TitleParentObj.transform.FindChild(titleName).gameObject;
			for(int i =0;i< titleObj.transform.childCount;i++){
				GameObject g = titleObj.transform.GetChild(i).gameObject;
				
				if(g.name.Contains("3DText")) //for 3dText obj
				{
					g.AddComponent<LookAt>();
				}
				
				g.SetActive(true);
			}

		}
		
		Settings.Instance.isAllTitlesVisible = true;
	}
	
	public void hideAllTitles(){
		
		if(Settings.Instance.isAllTitlesVisible == false){
			return;
		}
		Debug.Log("HideAllTitles");
		
		GameObject TitleParentObj = this.transform.FindChild("3DText").gameObject;
		for (int j =0; j < objList.Count; j++) {
			Dictionary<string,string> dict = (Dictionary<string,string>) objList[j];
			string titleName = dict["objname"];
			// The catch is per entry, so one missing title does not keep the others visible.
			try{
				GameObject titleObj = TitleParentObj.transform.FindChild(titleName).gameObject;
				for(int i =0;i< titleObj.transform.childCount;i++){
					GameObject g = titleObj.transform.GetChild(i).gameObject;
					g.SetActive(false);
				}
			}catch{
				
				Debug.LogError("No Title Obj found");
			}
			
		}
		
		Settings.Instance.isAllTitlesVisible = false;
		
	}	
}
