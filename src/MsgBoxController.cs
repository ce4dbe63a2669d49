/*
 * Drives a message box that shows either a plain message with an OK button or a progress bar with
 * an optional Cancel button. It shows and hides its canvas through CanvasManager and tracks
 * visibility in mIsVisible. Button clicks are passed on through static events, so every subscriber
 * hears the clicks of every box.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgBoxController : MonoBehaviour
{
    public static MsgBoxController Instance;

    public delegate void OkClick_Action();
    public static event OkClick_Action OnClicked_OK;

    public delegate void CancelClick_Action();
    public static event CancelClick_Action OnClicked_Cancel;

    public GameObject panel;
    public Text Message;
    public Button BtnOk;
    public Button BtnCancel;
    public Image FillBar;

    public bool mIsVisible = false;
    private MsgBoxController()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    void ShowMsgBoxPanel()
    {
        CanvasManager.Instance.ShowMsgBoxCanvas();
        mIsVisible = true;
    }

    void HideMsgBoxPanel()
    {
		CanvasManager.Instance.HideMsgBoxCanvas();
        mIsVisible = false;
    }

    public void OnClick_Btn_OK()
    {
        if (OnClicked_OK != null)
        {
            OnClicked_OK();
        }

        HideMsgBoxPanel();
    }

    /// <summary>
    /// Cancel only raises the event; the box stays up until CloseMessageBox is called.
    /// </summary>
    public void OnClick_Btn_Cancel()
    {
        if (OnClicked_Cancel != null)
        {
            OnClicked_Cancel();
        }
    }

    public bool IsVisible()
    {
        return mIsVisible;
    }

    public void DisplayMessageBox(string msg) {
        Message.text = msg;
        // The bar's parent object is switched off, which hides the progress bar in plain message
        // mode.
        FillBar.transform.parent.gameObject.SetActive(false);
        BtnOk.gameObject.SetActive(true);
        BtnCancel.gameObject.SetActive(false);
        ShowMsgBoxPanel();
    }

    public void DisplayMessageBox(string msg, float progress, bool showCancel = false) {
        Message.text = msg;
        FillBar.transform.parent.gameObject.SetActive(true);
        FillBar.fillAmount = progress;
        BtnOk.gameObject.SetActive(false);
        BtnCancel.gameObject.SetActive(showCancel);
        ShowMsgBoxPanel();
    }

    public void UpdateMessage(string message) {
        Message.text = message;
    }

    public float GetProgressValue() {
        return FillBar.fillAmount;
    }

    public void SetProgressValue(float progress) {
        FillBar.fillAmount = progress;
    }

    /// <summary>
    /// Image clamps fillAmount to 0..1, so repeated adds stop at a full bar.
    /// </summary>
    public void AddProgressValue(float progress) {
        FillBar.fillAmount += progress;
    }

    public void CloseMessageBox() {
        HideMsgBoxPanel();
    }

} // MsgBoxController
