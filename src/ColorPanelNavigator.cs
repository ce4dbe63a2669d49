/*
 * Toggles a color panel up or down by playing an Animator clip, then records the new state and
 * disables the Animator after a fixed delay. Until that callback runs, isUp keeps its old value,
 * so a click during a slide plays the same clip again.
 */
using UnityEngine;

public class ColorPanelNavigator : MonoBehaviour {
	private Animator panelAnimator;
	private bool isUp;
	// Use this for initialization
	void Start () {
		
		panelAnimator = gameObject.GetComponent<Animator>();
		panelAnimator.enabled = false;
		isUp = false;
	}
	
	public void OnClick_ColorPick(){
		if (!isUp) {
			SlideUp();
		}
		else {
			SlideDown();
		}
	}
	public void SlideUp(){
		panelAnimator.enabled = true;
		panelAnimator.Play("ColorPanelSlideUp");
		
		Invoke("OnPanelShown", 0.55f);
	}
	
	public void SlideDown(){
		panelAnimator.enabled = true;
		panelAnimator.Play("ColorPanelSlideDown");
		
		Invoke("OnPanelHidden", 0.50f);
	}
	
	void OnPanelShown()
	{
		isUp = true;
		panelAnimator.enabled = false;
	}
	
	void OnPanelHidden()
	{
		isUp = false;
		panelAnimator.enabled = false;
	}
}
