/*
 * Collects name, school, country and a code on the intro screen and posts them together with the
 * digi id and device id. Once the request ends, whether or not it succeeded, the first-run key is
 * set, the intro canvas is hidden and CElabController is told to start the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class IntroController : MonoBehaviour
{
	public static IntroController Instance;

	public InputField editName;
    public InputField editSchool;
    public InputField editCountry;
    public InputField editRFCode;
	public ToggleGroup toggleGroup;
	public Toggle pageind1;
	public Toggle pageind2;
	public Toggle pageind3;
	public Toggle pageind4;

	private IntroController ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}

	public void OnClick_Btn_Submit()
	{
        StartCoroutine(UpdateRID());
	}

    IEnumerator UpdateRID()
    {
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(1.0f);

        string url = "http://server.example/digi/update_rid.php";
        WWWForm post = new WWWForm();
		post.AddField ("saverid", "yes");
		post.AddField ("digi_rid", editRFCode.text);
		post.AddField("digi_id", CElabController.Instance.mDigiId);
        post.AddField("devid", SystemInfo.deviceUniqueIdentifier);
        post.AddField("firstname", editName.text);
        post.AddField("school_name", editSchool.text);
        post.AddField("country", editCountry.text);

        WWW www = new WWW(url, post);
        yield return www;

		// The response is not read, so a failed request still marks the first run as done.
		PlayerPrefs.SetInt (Constants.KEY_FIRST_RUN, 1);

		CanvasManager.Instance.HideIntroCanvas ();
        Handheld.StopActivityIndicator();
        CElabController.Instance.SendMessage ("StartUI");
    }

	void OnPageScrolled(int currentPage)
	{
	}
}
