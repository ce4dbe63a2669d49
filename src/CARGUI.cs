/*
 * Runs the on-screen AR controls for one target transform: stepped uniform zoom, a 90° turn, and a
 * screenshot with a share prompt. StartGUI records the target's scale and rotation, and StopGUI
 * puts them back. A capture clears isActive, shows the watermark and hides the controls, then
 * saves at the end of the frame. Once the path arrives, SaveImageHandler asks whether to share.
 * CaptureWait later removes the watermark and reopens the right panel.
 */
using UnityEngine;
using System.Collections;

using UnionAssets.FLE;

public class CARGUI : MonoBehaviour {
	public static CARGUI Instance;

	public Transform target;
	[HideInInspector]
	public string screenshotPath;

	private float zoomscale;
	private float bakscale;
	private Vector3 bakrotate;
	/// <summary>
	/// 0.01 lies below the clamp range, so it can never equal a clamped zoomscale.
	/// </summary>
	private float oldscale = 0.01f;

	private bool isActive;

	private CARGUI() { Instance = this; }

	public void OnClick_ZoomIn(){
		zoomscale += 0.025f;
		do_zoom();
	}
	public void OnClick_ZoomOut(){
		zoomscale -= 0.025f;
		do_zoom();
	}

	private void do_zoom(){
		// Each click moves 0.025 inside 0.5–10. If StartGUI read a scale of 0.2, the first ZoomIn
		// gives 0.225, which clamps up to 0.5.
		zoomscale = Mathf.Clamp(zoomscale, 0.5f, 10f);
		// Targets named with Image_Plane keep their scale, but zoomscale still moves.
		if(!target.gameObject.name.Contains("Image_Plane")){
			if(oldscale != zoomscale){
				oldscale = zoomscale;
				target.localScale = new Vector3(zoomscale, zoomscale, zoomscale);
			}
		}
	}

	public void OnClick_ScreenCapture(){
		// Read before TakeScreenshot clears isActive, so CaptureWait can restore it.
		bool arView = isActive;
		TakeScreenshot();
		StartCoroutine(CaptureWait(arView));
	}

	public void StartGUI(){
		if(!target){
			Debug.LogError("target is not set for zooming!");
			return;
		}
		// Only the x component is read, so the zoom assumes a uniform scale.
		bakscale = zoomscale = target.localScale.x;
		// The first zoom of every visit applies.
		oldscale = 0.01f;
		bakrotate = target.localRotation.eulerAngles;

		isActive = true;

		CanvasManager.Instance.ShowARGUICanavs();
	}
	public void StartGUI(Transform t){
		target = t;
		StartGUI();
	}
	public void StopGUI(){
		CanvasManager.Instance.HideARGUICanvas();
		isActive = false;
		target.localScale = new Vector3(bakscale, bakscale, bakscale);
		target.localRotation = Quaternion.Euler(bakrotate);
	}
	public bool IsActiveGUI(){
		return isActive;
	}

	public void RotateTargetObject(){
		if(target){
			iTween.RotateAdd(target.gameObject, iTween.Hash(
				"y", 90f,
				"time", 1.5f));
		}
	}

	private IEnumerator SaveImage(){
		yield return new WaitForEndOfFrame();
		if(Application.platform == RuntimePlatform.OSXEditor){
			Application.CaptureScreenshot("Screenshot.png");
			string path = System.IO.Directory.GetCurrentDirectory() + "/" + "Screenshot.png";
			SaveImageHandler(path);
		} else {
			// Subscribed before the save starts so the finishing event reaches SaveImageHandler,
			// which unsubscribes itself.
			ScreenshotManager.ScreenshotFinishedSaving += SaveImageHandler;
			StartCoroutine(ScreenshotManager.Save("GallarelStudy", "Gallarel3D", true));
			MNP.ShowPreloader("Saving to your Gallery", "Please wait...");
		}
	}

	public void TakeScreenshot(){
		isActive = false;
		CWaterMarkController.Instance.EnableWaterMark(true);
		CanvasManager.Instance.DeactivateARGUICanvas();

		StartCoroutine(SaveImage());
	}

	private void SaveImageHandler(string path){
		Debug.Log("IMAGE SAVED TO: " + path);
		screenshotPath = path;
		MNP.HidePreloader();
		ScreenshotManager.ScreenshotFinishedSaving -= SaveImageHandler;
		
		MobileNativeDialog d = new MobileNativeDialog("Share", "Share this image with friends?",  "Share / Upload", "No Thanks");
		d.addEventListener( CEvent.COMPLETE, OnDialogClosed);
	}
	
	private void OnDialogClosed (CEvent e) {
		e.dispatcher.removeEventListener(CEvent.COMPLETE, OnDialogClosed);
		// Only result 0 passes the path on and opens the share canvas.
		if((int) e.data == 0) {
			PostCaptureController.Instance.screenshotPath = screenshotPath;
			CanvasManager.Instance.ShowShareCanvas();
		}
	}

	// The AR controls come back only in the AR view they were captured in.
	private IEnumerator CaptureWait(bool arView) {
		yield return new WaitForSeconds(0.2f);
		isActive = arView;
		CWaterMarkController.Instance.EnableWaterMark(false);
		if(arView){
			CanvasManager.Instance.ActivateARGUICanvas();
		} else {
			CanvasManager.Instance.CyvilioOpenPanelsCanvas();
		}
	}

}
