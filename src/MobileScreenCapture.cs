/*
 * Captures the screen once the current frame finishes rendering, stores the saved image path in
 * PlayerPrefs and offers to share it. In the editor the screenshot is written to the working
 * directory and the handler runs at once. On devices ScreenshotManager saves it and raises an
 * event that calls the same handler.
 */
using UnityEngine;
using UnionAssets.FLE;
using System.Collections;
using System.IO;

public class MobileScreenCapture : MonoBehaviour 
{
    public static MobileScreenCapture Instance = null;

    MobileScreenCapture()
    {
        MobileScreenCapture.Instance = this;
    }

	IEnumerator SaveImage()
	{
		yield return new WaitForEndOfFrame();
		if(Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.WindowsEditor)
		{
			Application.CaptureScreenshot("ImageCaptured.png");

			string path = Directory.GetCurrentDirectory() + "/ImageCaptured.png";

            SaveImageHandler(path);
		}
		else
		{
            ScreenshotManager.ScreenshotFinishedSaving += SaveImageHandler;
            StartCoroutine(ScreenshotManager.Save("ARSmartur", "Smartur3D", true));            
			MNP.ShowPreloader("Saving to your Gallery", "Please wait...");
		}
	}

	public void TakeScreenshot()
	{
		StartCoroutine(SaveImage());
	}

    void SaveImageHandler(string path)
    {
        Debug.Log("IMAGE SAVED TO: " + path);
        MNP.HidePreloader();
        PlayerPrefs.SetString(Constants.KEY_CAPTURE_PATH, path);
        // Unsubscribing here keeps repeated captures from stacking handlers. On the editor path
        // the handler was never added, and removing it does nothing.
        ScreenshotManager.ScreenshotFinishedSaving -= SaveImageHandler;

        MobileNativeDialog dialog = new MobileNativeDialog("Share", "Share this image with friends?", "Share / Upload", "No Thanks");
        dialog.addEventListener(CEvent.COMPLETE, OnDialogClosed);
    }

    private void OnDialogClosed(CEvent e) 
    {        
        e.dispatcher.removeEventListener(CEvent.COMPLETE, OnDialogClosed);

        if((int)e.data == 0) 
        {
            Application.LoadLevel("AnnotationScene");
        }
    }
}
