/*
 * Shows the panel each time it is enabled and hides it 4 s later. The navigator button toggles it.
 * Half a second after each animation, a callback records isIn, swaps the button sprite and shows
 * or hides the anaglyph depth canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class SBSPanelNavigator : MonoBehaviour {

	public static SBSPanelNavigator Instance;

	public GameObject panel;
	public Sprite downSprite;

	public Animator animator;
	public Image image;

	bool isIn;


	SBSPanelNavigator()
	{
		Instance = this;
	}

	void Start () 
	{
		isIn = false;
	}

	void OnEnable()
	{
		isIn =  false;
		ShowPanel ();
		// This scheduled hide is not cancelled, so it still runs even if the user toggles the
		// panel within the 4 s.
		Invoke ("DelayHidePanel", 4f);
	}

	void DelayHidePanel()
	{
		HidePanel ();
	}
		

	public void OnClick_Navigator()
	{
		if (isIn) {
			HidePanel();
		} else {
			ShowPanel ();
		}
	}

	public void ShowPanel()
	{
			animator.enabled = true;
			animator.Play("SBSPanelShow");
			Invoke ("OnPanelVisible", 0.5f);
	}
	
	public void HidePanel()
	{
			animator.enabled = true;
			animator.Play("SBSPanelHide");
			Invoke ("OnPanelHidden", 0.5f);
	}

	void OnPanelVisible()
	{
		isIn = true;
		animator.enabled = false;
		UpdateSprite ();
		CanvasManager.Instance.ShowAnaglyphDepthCanvas ();
	}

	void OnPanelHidden()
	{
		isIn = false;
		animator.enabled = false;
		UpdateSprite ();
		CanvasManager.Instance.HideAnaglyphDepthCanvas ();
	}

	void UpdateSprite()
	{
		// downSprite marks the shown state, and null restores the Image's own sprite.
		image.overrideSprite = isIn ? downSprite : null;
	}

}
