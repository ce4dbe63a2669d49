/*
 * Runs a timed chain of colour changes on named children of this object, one entry of
 * colorChangeObjList at a time. Each entry is a string dictionary with "objname", "time" (seconds
 * from the start of the sequence) and "newcolor" ("r,g,b,a", each 0–255). ChangeColor reads the
 * next entry and starts ChangeColorDelay, which waits, records the child's current colour, tweens
 * it with iTween and then calls ChangeColor again. StopColorChange cancels the chain and restores
 * the recorded colours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ColorChangeController : MonoBehaviour {
	
	/// <summary>
	/// Set by the constructor to the component being built, so other scripts can reach it without a
	/// lookup.
	/// </summary>
	public static ColorChangeController Instance;
	
	public  ArrayList colorChangeObjList = new ArrayList();

	private int colorChangeObjCount;
	private int childIndex;
	/// <summary>
	/// Time of the last scheduled entry; entry times are absolute, so each wait is the gap from
	/// this value.
	/// </summary>
	private float ptime;
	
	private Color originalColor = Color.clear;

	//for storing original colors
	ArrayList originalColorArray = new ArrayList();


	//singleton class
	private ColorChangeController(){
		Instance =this;
	}

	void Start (){
		
		colorChangeObjCount = colorChangeObjList.Count;
	}

	public void StartColorChangeSequence(){

		// Count is read again here because entries can be added after Start ran.
		colorChangeObjCount = colorChangeObjList.Count;
		if (colorChangeObjCount > 0) {
			ChangeColor ();		
		}	
	}
	
	void ChangeColor(){

		// Once every entry has been scheduled, further calls do nothing until StopColorChange sets
		// childIndex back to 0.
		if(childIndex < colorChangeObjCount){
			Dictionary<string,string> dict = (Dictionary<string,string>) colorChangeObjList[childIndex];
			string oName = dict["objname"];
			float cTime = float.Parse(dict["time"], System.Globalization.CultureInfo.InvariantCulture);
			// Example: times 1, 3 and 4 give waits of 1, 2 and 1 seconds.
			float delayTime = cTime - ptime;
			ptime = cTime;
			string cNewColor = dict["newcolor"];
			string[] colorArray = cNewColor.Split(new[]{","},System.StringSplitOptions.None);

			// Channels are scaled to 0–1 for Color; "255,128,0,255" becomes (1, 0.502, 0, 1).
			float red = float.Parse(colorArray[0], System.Globalization.CultureInfo.InvariantCulture)/255;
			float green = float.Parse(colorArray[1], System.Globalization.CultureInfo.InvariantCulture)/255;
			float blue = float.Parse(colorArray[2], System.Globalization.CultureInfo.InvariantCulture)/255;
			float alpha = float.Parse(colorArray[3], System.Globalization.CultureInfo.InvariantCulture)/255;
			
			Color newColor = new Color(red,green,blue,alpha);

			// Advanced before the wait so the check after the wait already sees the next entry.
			childIndex += 1;
			StartCoroutine(ChangeColorDelay(oName,delayTime,newColor)); 
			
		}else{
			return;
		}

	}

	IEnumerator ChangeColorDelay(string oName,float delay, Color newColor){
		yield return new WaitForSeconds(delay); 



		
		GameObject colorObj = this.gameObject.transform.FindChild(oName).gameObject;
		// Read before the tween starts, so it is the colour the child had before this change.
		originalColor = colorObj.renderer.material.color;
		originalColorArray.Add(originalColor);
		
		Material mat = colorObj.renderer.material;
		
		// The change happens gradually over 0.8 seconds, not at once.
		iTween.ColorTo(colorObj, iTween.Hash("color",newColor, "time", 0.8f));
		
		
		if(childIndex <  colorChangeObjCount){
			ChangeColor();
		}
		
	}

	void ResetAllColorChange(){

		Debug.Log("Reset Color ");
		if (originalColorArray.Count < 1) {
			return;		
		}

		// Only entries that have already fired are restored, because originalColorArray grows one
		// per fired change; the last first, so a child changed twice ends with its first original.
		for (int i = System.Math.Min(colorChangeObjCount, originalColorArray.Count) - 1; i >= 0; i--) {

			Dictionary<string,string> dict = (Dictionary<string,string>) colorChangeObjList[i];
			string oName = dict["objname"];
			GameObject colorObj = this.gameObject.transform.FindChild(oName).gameObject;
			iTween.Stop(colorObj);
			colorObj.renderer.material.color =(Color) originalColorArray[i];



		}
		originalColorArray.Clear();



	}

	//function to stop the causing sequence
	public void StopColorChange(){
		childIndex = 0;
		StopAllCoroutines ();
		ResetAllColorChange ();
		// Zeroed only after ResetAllColorChange, which uses this count to limit how many entries
		// it restores.
		colorChangeObjCount = 0;
		childIndex = 0;
		ptime = 0;
	}
	
	void Update () {
	
	}
}
