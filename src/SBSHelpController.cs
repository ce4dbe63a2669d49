/*
 * Shows a help image each time the object is enabled, unless the "don't show again" pref is 1, in
 * which case it closes at once. Clicking the image steps through two more sprites and then closes.
 * Closing hides the help canvas and sends callbackMethod to callbackTarget.
 */
using UnityEngine;
using UnityEngine.UI;

public class SBSHelpController : MonoBehaviour {

	public static SBSHelpController Instance;

	public Button btnImage;
	public Sprite sprite2;
	public Sprite sprite3;

	public Toggle tglDontShow;

	public MonoBehaviour callbackTarget;
	public string callbackMethod;

	public int index;

	SBSHelpController()
	{
		Instance = this;
	}

	void Start () 
	{	
	
	}

	void OnEnable()
	{
		ShowHelpScreen ();
	}

	//Show Help (depending on the switch)
	public void ShowHelpScreen()
	{
		index = 0;

		btnImage.gameObject.SetActive (false);

		// The default of -1 means an unset pref counts as "show".
		if (PlayerPrefs.GetInt (Constants.KEY_SBS_HELP_DONT_SHOWAGAIN, -1) == 1) {
			HideHelpScreen ();
		} else {
			btnImage.gameObject.SetActive (true);

			tglDontShow.isOn = false;
			// A null override shows the Image's own sprite, which is the first page.
			btnImage.gameObject.GetComponent<Image> ().overrideSprite = null;
		}
	}

	//close it either by click or by the toggle
	public void HideHelpScreen()
	{

	CanvasManager.Instance.HideSBSHelpCanvas ();

		if (callbackTarget != null && !string.IsNullOrEmpty (callbackMethod)) {
			callbackTarget.SendMessage (callbackMethod);
		}
	}




	public void OnToggle_DontShowAgain(bool flag)
	{
		// Stores 1 or 0. Turning the toggle off only clears the pref and leaves the screen open.
		PlayerPrefs.SetInt(Constants.KEY_SBS_HELP_DONT_SHOWAGAIN, flag ? 1: 0);
		if(flag){
			HideHelpScreen();
		}

	}



	public void OnClick_Image()
	{
		// Trace: the first click sets index 1 and shows sprite2, the second sets 2 and shows
		// sprite3, and the third sets 3 and closes.
		index++;

		if (index == 1) {
			btnImage.gameObject.GetComponent<Image> ().overrideSprite = sprite2;
		} else if (index == 2) {
			btnImage.gameObject.GetComponent<Image> ().overrideSprite = sprite3;
		} else if (index > 2) {
			HideHelpScreen ();
		}
	}

}
