/*
 * Slides a right-side panel in and out with its Animator and fades the navigator button the
 * opposite way. OnClick only slides the panel in when it is out, while OnHide always slides it
 * out. A callback 0.55 s after each slide records the new state in isIn and disables both
 * animators. isIn starts true.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightPanelNavigator : MonoBehaviour {

	public static RightPanelNavigator Instance;

	public GameObject panel;

	Animator panelAnimator;
	Animator navAnimator;
		
	bool isIn = true;

	RightPanelNavigator()
	{
		Instance = this;
	}

	void Start () 
	{		
		panelAnimator = panel.GetComponent<Animator> ();
		navAnimator = this.gameObject.GetComponent<Animator> ();
	}

	public void OnClick() {

		Debug.Log ("RightPanelNavigator.OnClick ()");
		if (isIn == false)
		{
			// isIn changes only in the delayed callback, so clicks during the 0.55 s slide still
			// see the old state.
			SlidePanelIn();
		}
	}

	public void OnHide()
	{
		SlidePanelOut ();
	}
	




	void NavButtonFadeOut()
	{
		navAnimator.enabled = true;
		navAnimator.Play ("RightNavigatorFadeOut");
	}

	void NavButtonFadeIn()
	{
		navAnimator.enabled = true;
		navAnimator.Play ("RightNavigatorFadeIn");
	}



	void SlidePanelIn()
	{
		panelAnimator.enabled = true;
		panelAnimator.Play ("RightPanelSlideIn");
		NavButtonFadeOut ();
		Invoke ("OnPanelVisible", 0.55f);
	}

	void SlidePanelOut()
	{
		panelAnimator.enabled = true;
		panelAnimator.Play ("RightPanelSlideOut");
		NavButtonFadeIn ();
		Invoke ("OnPanelHidden", 0.55f);
	}


	void OnPanelHidden()
	{
		isIn = false;
		panelAnimator.enabled = false;
		navAnimator.enabled = false;
	}

	void OnPanelVisible()
	{
		isIn = true;
		panelAnimator.enabled = false;
		navAnimator.enabled = false;
	}
}
