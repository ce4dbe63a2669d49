/*
 * Switches the app's UI screens by fading canvases in and out or toggling them at once, and is
 * reached through a static Instance set in its constructor. Timed fades run as coroutines that
 * step a CanvasGroup's alpha each frame. A per-canvas counter in fades lets a newer fade of the
 * same canvas end an older one, so quick show and hide calls do not fight. Instant show and hide
 * set alpha and a Canvas sorting order so dialogs draw above other canvases. Some show methods
 * also switch related pieces, such as the side panels, the capture button or a flag on
 * CElabController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CanvasManager : MonoBehaviour
{
public static CanvasManager Instance;
    public GameObject PanelsCanvas;
    public GameObject SettingsCanvas;
    public GameObject MarkerCanvas;
    public GameObject DrawCanvas;
    public GameObject ARGUICanvas;
    public GameObject LoadingCanvas;
    public GameObject ShareCanvas;
    public GameObject SBSGUICanvas;
    public GameObject LeftPanel;
    public GameObject RightPanel;
    public GameObject btnCapture;
    public Button BackButton;
    public Text BackButtonText;
    public GameObject SBSTypeCanvas;
    public GameObject SBSHelpCanvas;
    public GameObject ARHelpCanvas;
    public GameObject AnaglyphDepthCanvas;
    public GameObject MsgBoxCanvas;
    public GameObject FeedbackCanvas;
    public GameObject ProductInfoCanvas;
    public GameObject IntroCanvas;
    public GameObject HomeCanvas;

    private CanvasManager()
    {
    	Instance = this;
    }

    /// <summary>
    /// Alpha of PanelsCanvas saved by CyvilioClosePanelsCanvas and put back by
    /// CyvilioOpenPanelsCanvas. It is 0 until a close has run, so opening first leaves the panels
    /// invisible.
    /// </summary>
    private float alpha_bak;
    // Use this for initialization
    void Start ()
    {
    }

    // This method shows / hides the back button.
    // Just pass true/false.
    public void ShowBackButton(bool flag)
    {
        BackButton.gameObject.SetActive(flag);
    }

    // This method sets the button text
    public void SetBackButtonText(string title)
    {
        BackButtonText.text = title;
    }

	public void OnClickSettings(){
		StartCoroutine (fadeOut (PanelsCanvas, 2.0f));
		StartCoroutine (fadeIn (SettingsCanvas, 2.0f));
    }

	public void OnCloseSettings()
    {
		StartCoroutine (fadeOut (SettingsCanvas, 2.0f));
		StartCoroutine (fadeIn (PanelsCanvas, 2.0f));
    }

	public void ShowPanelsCanvas(){
        Debug.Log("CanvasManager.ShowPanelsCanva ()");
	    
		EnableLeftPanel (true);
		EnableRightPanel (true);
		StartCoroutine (fadeIn (PanelsCanvas, 2.0f));
	}

	public void CyvilioClosePanelsCanvas() {
		CanvasGroup cv = PanelsCanvas.GetComponent<CanvasGroup>();
		alpha_bak = cv.alpha;
		cv.alpha = 0.0f;
	}

	public void CyvilioOpenPanelsCanvas() {
		CanvasGroup cv = PanelsCanvas.GetComponent<CanvasGroup>();
		cv.alpha = alpha_bak;
	}
	
	public void HidePanelsCanvas(){
		StartCoroutine (fadeOut (PanelsCanvas, 2.0f));
	}

    // The latest fade of each canvas; an older fade of the same canvas stops when a new one starts.
    private System.Collections.Generic.Dictionary<GameObject, int> fades = new System.Collections.Generic.Dictionary<GameObject, int>();

    /// <summary>
    /// Starts a new fade generation for obj and returns its id. A missing key leaves id at 0, so
    /// the first fade of a canvas gets 1, the next 2, and so on. A running coroutine compares its
    /// id with the stored one each frame and stops once they differ.
    /// </summary>
    private int NewFade(GameObject obj)
    {
        int id;
        fades.TryGetValue(obj, out id);
        fades[obj] = ++id;
        return id;
    }

    /// <summary>
    /// Activates obj and raises its CanvasGroup alpha from 0 to 1 at speed units per second, so obj
    /// must carry a CanvasGroup. With speed 2 and a 0.016 s frame, alpha grows by 0.032 per frame
    /// and reaches 1 after about 32 frames.
    /// </summary>
    private IEnumerator fadeIn(GameObject obj, float speed)
    {
        int fade = NewFade(obj);
        obj.SetActive(true);
        CanvasGroup cv = obj.GetComponent<CanvasGroup>();
        cv.alpha = 0;
        while (cv.alpha < 1 && fades[obj] == fade)
        {
            float increment = speed * Time.deltaTime;
            // Clamps the last step so alpha ends exactly at 1 instead of overshooting, which also
            // ends the loop.
            if (cv.alpha + increment > 1.0f)
            {
                cv.alpha = 1.0f;
            }
            else
            {
                cv.alpha += speed * Time.deltaTime;
            }
            yield return null;
        }
    }


    private IEnumerator fadeOut(GameObject obj, float speed)
    {
        int fade = NewFade(obj);
        CanvasGroup cv = obj.GetComponent<CanvasGroup>();
        while (cv.alpha > 0 && fades[obj] == fade)
        {
            float increment = speed * Time.deltaTime;
            if (cv.alpha - increment < 0.0f)
            {
                cv.alpha = 0.0f;
            }
            else
            {
                cv.alpha -= speed * Time.deltaTime;
            }
            yield return null;
        }
        // A newer fade of the same canvas has taken over, so this one must not zero alpha or
        // deactivate the object that the newer fade may now be showing.
        if (fades[obj] != fade)
        {
            yield break;
        }

        // Deactivation waits until alpha reaches 0, so the canvas stays visible for the whole
        // fade.
        cv.alpha = 0;
        obj.SetActive(false);

    }

	public void EnableCaptureButton(bool enable)
	{
		btnCapture.SetActive (enable);
	}

	public void EnableLeftPanel(bool enable)
	{
		LeftPanel.SetActive (enable);
	}

	public void EnableRightPanel(bool enable)
	{
		RightPanel.SetActive (enable);
	}

	public void ShowMarkerCanvas(){
		HidePanelsCanvas ();
		StartCoroutine (fadeIn (MarkerCanvas, 2.0f));
	}

	public void HideMarkerCanvas(){
		ShowPanelsCanvas ();
		StartCoroutine (fadeOut (MarkerCanvas, 2.0f));
	}

	public void ShowDrawCanvas(){
        Debug.Log("CanvasManager.ShowDrawCanvas ()");

		StartCoroutine (fadeIn (DrawCanvas, 2.0f));
	}
	public void EnableDrawCanvas(bool enable)
	{
		DrawCanvas.SetActive (enable);
	}

	public void HideDrawCanvas(){
		StartCoroutine (fadeOut (DrawCanvas, 2.0f));
	}

    public void ShowARGUICanavs()
    {
        EnableCaptureButton(false);
        StartCoroutine(fadeIn(ARGUICanvas, 2.0f));
    }

    public void HideARGUICanvas()
    {
		EnableCaptureButton(true);
        StartCoroutine(fadeOut(ARGUICanvas, 2.0f));
    }

	/// <summary>
	/// Switches the AR GUI off at once, with no fade, and hides the panels by alpha only.
	/// ActivateARGUICanvas undoes both and relies on this call having saved the panels' alpha
	/// first.
	/// </summary>
	public void DeactivateARGUICanvas()
	{
        ARGUICanvas.SetActive(false);
		CyvilioClosePanelsCanvas ();
    }

	public void ActivateARGUICanvas()
	{
        ARGUICanvas.SetActive(true);
		CyvilioOpenPanelsCanvas ();
	}


	/// <summary>
	/// ========== SHARE =============
	/// </summary>
	public void ShowShareCanvas()
	{
		ShareCanvas.SetActive (true);
	}

	public void HideShareCanvas()
	{
		ShareCanvas.SetActive (false);
	}
	/* ==== END SHARE ========*/

	public void ShowSBSGUICanvas(){
		StartCoroutine (fadeIn (SBSGUICanvas, 2.0f));
	}

	public void HideSBSGUICanvas(){
		StartCoroutine (fadeOut (SBSGUICanvas, 2.0f));
	}

    public void ShowSBSTypeCanvas()
    {
        StartCoroutine(fadeIn(SBSTypeCanvas, 2.0f));
    }

    public void HideSBSTypeCanvas()
    {
        StartCoroutine(fadeOut(SBSTypeCanvas, 2.0f));
    }

    public void ShowSBSHelpCanvas()
    {
        StartCoroutine(fadeIn(SBSHelpCanvas, 2.0f));
    }

    public void HideSBSHelpCanvas()
    {
        StartCoroutine(fadeOut(SBSHelpCanvas, 2.0f));
    }

    public void ShowARHelpCanvas()
    {
        StartCoroutine(fadeIn(ARHelpCanvas, 2.0f));
    }

    public void HideARHelpCanvas()
    {
        StartCoroutine(fadeOut(ARHelpCanvas, 2.0f));
    }

	public void ShowAnaglyphDepthCanvas(){
		AnaglyphDepthCanvas.SetActive (true);
	}

	public void HideAnaglyphDepthCanvas(){
		AnaglyphDepthCanvas.SetActive (false);
	}

	/// <summary>
	/// Shows a canvas with no fade: it activates the canvas, sets full alpha when a CanvasGroup
	/// exists, and sets the sorting order so the canvas draws over those with lower orders. The
	/// message box uses 100 and the other dialogs 99, so a message box appears above an open
	/// dialog.
	/// </summary>
	private void fadeInInstantly(GameObject target, int order)
	{
		target.SetActive (true);
		CanvasGroup cv = target.GetComponent<CanvasGroup>();
		if (cv) {
			cv.alpha = 1.0f;
		}
		Canvas c = target.GetComponent<Canvas>();
		if (c != null) {
			c.sortingOrder = order;
		}
	}

	private void fadeOutInstantly(GameObject target)
	{
		CanvasGroup cv = target.GetComponent<CanvasGroup>();
		if (cv) {
			cv.alpha = 0.0f;
		}
		Canvas c = target.GetComponent<Canvas>();
		if (c != null) {
			c.sortingOrder = 0;
		}
		target.SetActive (false);
	}

	public void ShowMsgBoxCanvas(){
		fadeInInstantly (MsgBoxCanvas, 100);
	}

	public void HideMsgBoxCanvas(){
		fadeOutInstantly (MsgBoxCanvas);
	}

	public void ShowFeedbackCanvas(){
		fadeInInstantly (FeedbackCanvas, 99);
	}

	public void HideFeedbackCanvas(){
		fadeOutInstantly (FeedbackCanvas);
	}

	/// <summary>
	/// Also records on CElabController that product info is on screen; HideProductInfoCanvas clears
	/// the flag.
	/// </summary>
	public void ShowProductInfoCanvas(){
		fadeInInstantly (ProductInfoCanvas, 99);
		CElabController.Instance.ProductInfoShown = true;
	}

	public void HideProductInfoCanvas(){
		fadeOutInstantly (ProductInfoCanvas);
		CElabController.Instance.ProductInfoShown = false;
	}

	public void ShowIntroCanvas(){
		fadeInInstantly (IntroCanvas, 99);
	}

	public void HideIntroCanvas(){
		fadeOutInstantly (IntroCanvas);
	}

	/// <summary>
	/// The home screen fades at speed 1, so it takes about a second where the speed-2 canvases take
	/// about half a second.
	/// </summary>
	public void ShowHomeCanvas(){
		StartCoroutine (fadeIn (HomeCanvas, 1.0f));
	}

	public void HideHomeCanvas(){
		StartCoroutine (fadeOut (HomeCanvas, 1.0f));
	}

} // class CanvasManager
