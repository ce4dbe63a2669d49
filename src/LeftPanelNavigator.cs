/*
 * Slides the left navigation panel in or out while fading the navigation button the opposite way.
 * It uses two Animators that are enabled only for the length of a clip. A delayed callback 0.55 s
 * later sets isIn and disables both Animators again.
 */
using UnityEngine;

/// <summary>
/// Left navigation panel.
/// </summary>
public class LeftPanelNavigator : MonoBehaviour {
	public static LeftPanelNavigator Instance;
	public GameObject leftPanel;

	private Animator panelAnimator;
	private Animator navAnimator;
    private bool isIn;

    // Constructor
	private LeftPanelNavigator ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		panelAnimator = leftPanel.GetComponent<Animator>();
        navAnimator = gameObject.GetComponent<Animator>();

		// Both Animators start disabled so neither plays its default state on load.
		panelAnimator.enabled = false;
        navAnimator.enabled = false;
	}
    
	public void OnClick(){
        slidePanelIn();
    }

    public void OnHide() {
        slidePanelOut();
    }

	void NavButtonFadeOut()
	{
		navAnimator.enabled = true;
		navAnimator.Play("LeftNavigatorFadeOut");
	}

	void NavButtonFadeIn()
	{
		navAnimator.enabled = true;
		navAnimator.Play("LeftNavigatorFadeIn");
	}

	void slidePanelIn()
	{
		panelAnimator.enabled = true;
		panelAnimator.Play("LeftPanelSlideIn");
		NavButtonFadeOut ();

		Invoke("OnPanelVisible", 0.55f);

	}
	
	void slidePanelOut()
	{
		panelAnimator.enabled = true;
		panelAnimator.Play("LeftPanelSlideOut");
		NavButtonFadeIn ();

		Invoke("OnPanelHidden", 0.55f);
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
