/*
 * Runs the feedback dialog. SetActionType prepares it for one of three message kinds, and Submit
 * posts the text to a server. Closing hides the canvas through CanvasManager and raises
 * OnClosedDialog. On a failed post the dialog stays open with its text, while a successful post
 * closes it the same way Cancel does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FeedbackController : MonoBehaviour
{
    public static FeedbackController Instance;

    public const int FEEDBACK = 1;
    public const int SUGGESTMODEL = 2;
    public const int REPORTPROBLEM = 3;
    public delegate void OnCloseEvent();

    public Image Icon;
    public Text TitleText;
    public InputField msgInput;
    public Sprite iconFeedback;
    public Sprite iconSuggestModel;
    public Sprite iconReportProblem;

    public event OnCloseEvent OnClosedDialog;

    private int actionType;
    

    private FeedbackController()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void SetActionType(int action_type, string title_text)
    {
        actionType = action_type;
        TitleText.text = title_text;
        msgInput.text = string.Empty;
        // A type other than the three constants leaves the previous icon in place.
        switch (actionType)
        {
            case FEEDBACK: Icon.sprite = iconFeedback; break;
            case SUGGESTMODEL: Icon.sprite = iconSuggestModel; break;
            case REPORTPROBLEM: Icon.sprite = iconReportProblem; break;

        }
    }

    public void OnClick_Cancel()
    {
        msgInput.text = string.Empty;
        CanvasManager.Instance.HideFeedbackCanvas();
        if (OnClosedDialog != null)
        {
            OnClosedDialog();
        }
    }

    public void OnClick_Submit()
    {
        if (msgInput.text.Length < 1)
        {
            MsgBoxController.Instance.DisplayMessageBox("Nothing to submit!");
            return;
        }

		StartCoroutine (SubmitText ());
    }

	IEnumerator SubmitText()
	{
        MNP.ShowPreloader(string.Empty, "Submitting...");
        yield return new WaitForSeconds(0.2f);

        string url = "http://server.example/digi/feedback.php";
        WWWForm post = new WWWForm();
        post.AddField("digi_id", CElabController.Instance.mDigiId);
        post.AddField("message", msgInput.text);
        // actionType is 0 until SetActionType runs, so a message from a dialog whose type was
        // never set is sent as FEEDBACK.
        post.AddField("msg_type", actionType == 0 ? FEEDBACK : actionType);
        post.AddField("sendmsg", "true");

        WWW www = new WWW(url, post);
        yield return www;

        MNP.HidePreloader();
        if (!string.IsNullOrEmpty(www.error))
        {
            new MobileNativeMessage("Error", www.error);
            yield break;
        }
        yield return new WaitForSeconds(0.2f);

		// Success reuses the cancel path, which clears the text, hides the canvas and notifies
		// listeners.
		OnClick_Cancel ();
	}
}
