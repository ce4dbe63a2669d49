/*
 * Reveals children of this object on a schedule. Each hideObjsList entry ("objname", "time",
 * "scale") sets that child's scale once its time is reached. Entries are chained one coroutine at
 * a time. ResetHideSettings stops the chain and shrinks every child revealed so far back to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowHideObjController : MonoBehaviour {
	
	public ShowHideObjController Instance;

	public ArrayList hideObjsList = new ArrayList();

	ArrayList totalGameObjs = new ArrayList();

	private int hideObjsCount;
	private int childIndex = 0;
	private float pTime = 0;

	ShowHideObjController(){

		Instance = this;
	
	}
	
	void Update () {
	
	}

	public void StartShowHideSequence(){

		ResetHideSettings ();  //reset earlier effects before starting new sequence

		hideObjsCount = hideObjsList.Count;
		if (hideObjsCount > 0) {
			ShowObjs();	
		}
	}
	void ShowObjs(){

		if (childIndex < hideObjsCount) {
			Dictionary<string,string> dict = (Dictionary<string,string>) hideObjsList[childIndex];
			string oName = dict["objname"];
			float cTime = float.Parse(dict["time"]);
			float scaletime = float.Parse(dict["scale"]);
			// Times are absolute; entries at 1 and 4 wait 1 then 3 seconds.
			float delayTime = cTime - pTime;
			pTime = cTime;
			childIndex += 1;
			StartCoroutine(ShowObjsAfterDelay(oName,delayTime,scaletime));
		} else {

			return;
		}

	}

	IEnumerator ShowObjsAfterDelay(string objName, float delay, float scaleValue1 ){

		yield return new WaitForSeconds(delay); 
		
		GameObject hiddenObj = this.transform.FindChild (objName).gameObject;
		// Recorded so a reset can shrink it again.
		totalGameObjs.Add (hiddenObj);
		hiddenObj.transform.localScale = new Vector3 (scaleValue1, scaleValue1, scaleValue1);

		if (childIndex < hideObjsCount) {
			ShowObjs ();
		}
	}

	public void ResetHideSettings(){
		StopAllCoroutines (); 
		childIndex = 0;
		pTime = 0;
		
		for (int i = 0; i < totalGameObjs.Count; i++) {
			
			GameObject hidenObj = (GameObject) totalGameObjs[i];
			// Zero scale hides the object while leaving it active.
			hidenObj.transform.localScale = new Vector3(0,0,0);
		}

	}
}
