/*
 * Makes a selected object pulse between its own colours and a mid grey, then puts them back.
 * SetGlowOn saves the original colour of the object's renderer, or of every renderer in its
 * hierarchy when it has children; Update blends them toward grey each frame; SetGlowOff restores
 * them and clears the saved state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This controller manages the glow effect for objects with more than one renderer.
/// </summary>
public class ObjectGlowController : MonoBehaviour {

	private ObjectGlowController () {
		Instance = this;
	}
	public ObjectGlowController	Instance;
	private Color normalColor,highlightColor = Color.red;
	private Renderer currentRenderer;
	private Renderer[] cRendererArray;
	private GameObject currentChildObj;
	private bool isGlowOn;
	private ArrayList normalColorArray = new ArrayList();
	/// <summary>
	/// Update pulses with period 2 * duration: at Time.time 1.5, PingPong gives 0.5, so t is 0.5
	/// and each colour sits halfway to grey (130/255, about 0.51 per channel).
	/// </summary>
	private float duration = 1, multiplier = 1.5f;
	void CreateColorArray(){
		// Colours are stored in the same order as cRendererArray, which SetGlowOff and Update rely
		// on to pair renderer i with colour i.
		foreach (Renderer r in cRendererArray) {
			normalColorArray.Add(r.material.color);
		}
	}
	/// <summary>
	/// Sets the glow on indicating 'glowObject' has been selected.
	/// </summary>
	/// <param name="glowObject">Glow object.</param>
	public void SetGlowOn(GameObject glowObject){
		currentChildObj = glowObject;
		if (currentChildObj.transform.childCount == 0) {
			currentRenderer = currentChildObj.GetComponent<Renderer> ();
			normalColor = currentRenderer.material.color;

		} else {
			cRendererArray = currentChildObj.GetComponentsInChildren<Renderer>();
			CreateColorArray();
		}
		isGlowOn = true;
	}
	
	/// <summary>
	/// Sets the glow off indicating 'glowObject' has been deselected.
	/// </summary>
	
	public void SetGlowOff(){
		isGlowOn = false;
		// Unity's bool test is false for a destroyed or unset object, so nothing is restored then,
		// but the state is still cleared below.
		if (currentChildObj) {
			if (currentChildObj.transform.childCount == 0) {
				currentRenderer.material.color = normalColor;
			} else {
				for (int i=0; i<normalColorArray.Count; i++) {
					Renderer r = (Renderer)cRendererArray [i];
					Color color = (Color)normalColorArray [i];
					r.material.color = color;
				}
			}
		}
		cRendererArray = null;
		normalColorArray = new ArrayList();
		currentChildObj = null;
		currentRenderer = null;
	

	}
	void Update(){
		if (isGlowOn) {
			if (currentChildObj.transform.childCount == 0) {
				Color highlightColor = new Color (130f / 255.0f, 130f / 255.0f, 130f / 255.0f, 1);
				float t = Mathf.PingPong (Time.time, duration) / duration;
				Color NewRandomColor = Color.Lerp (normalColor, highlightColor, t);
				currentRenderer.material.color = NewRandomColor;
			} else {

				for (int i=0; i<normalColorArray.Count; i++) {
					Renderer r = (Renderer)cRendererArray [i];
					Color normalColor = (Color)normalColorArray [i];
					Color highlightColor = new Color (130f / 255.0f, 130f / 255.0f, 130f / 255.0f, 1);
					float t = Mathf.PingPong (Time.time, duration) / duration;
					r.material.color = Color.Lerp (normalColor, highlightColor, t);

				}
			}
		}

	}
}
