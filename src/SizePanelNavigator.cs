/*
 * Toggles the size panel up or down with its Animator. isUp is set only by the callbacks after the
 * animation, 0.55 s going up and 0.5 s going down, which also disable the animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class SizePanelNavigator : MonoBehaviour {

	Animator panelAnimator;

	bool isUp;

	void Start () 
	{		
		panelAnimator = this.gameObject.GetComponent<Animator> ();
		panelAnimator.enabled = false;
		isUp = false; 
	}

	public void OnClick_Size()
	{
		// A click during an animation acts on the state from before that animation.
		if (isUp == false)
		{
			SlideUp();
		}
		else
		{
			SlideDown();
		}
	}

	public void SlideUp()
	{
		panelAnimator.enabled = true;
		panelAnimator.Play ("SizePanelSlideUp");
		Invoke("OnPanelShown", 0.55f);
	}

	public void SlideDown()
	{
		panelAnimator.enabled = true;
		panelAnimator.Play ("SizePanelSlideDown");
		Invoke("OnPanelHidden", 0.5f);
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
