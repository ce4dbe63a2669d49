/*
 * Loads a saved screenshot from disk and either passes it to the native share sheet or uploads it
 * as a JPEG form post. Both paths first check connectivity and stop after creating a native
 * message if offline. The upload path waits on GetStudentId before building the form, then sends
 * the student id, the device id and the current latitude and longitude with the image. The static
 * Instance is assigned in the constructor.
 */
using UnityEngine;
using System.Collections;
using System;
public class PostCaptureController : MonoBehaviour {

	public static PostCaptureController Instance;
	public string screenshotPath;

	PostCaptureController()
	{
		Instance = this;
	}

	Texture2D LoadScreenshot()
	{
		// LoadImage replaces the 2x2 placeholder with the decoded image at its own size.
		// ReadAllBytes throws if screenshotPath cannot be read.
		Texture2D ScreenshotTexture = new Texture2D (2, 2);
		byte[] yourBytes = System.IO.File.ReadAllBytes(screenshotPath);
		ScreenshotTexture.LoadImage( yourBytes );         
		return ScreenshotTexture;
	}


	public IEnumerator OnShareImage()
	{
		if(!CTools.IsInternetConnected())
		{
			MobileNativeMessage nativeMessage = new MobileNativeMessage("Internet Connection", "Not connected to internet. Please connect to internet and try again.");
			yield break;

		}
		Texture2D selectedTexture = LoadScreenshot ();
		UM_ShareUtility.ShareMedia ("Gallarel App", "Hey! this was shared via Gallarel 3D App", selectedTexture);
		yield return null;
	}

	// The share screen's Share and Upload buttons.
	public void OnClick_Share() { StartCoroutine(OnShareImage()); }
	public void OnClick_Upload() { StartCoroutine(OnUploadImage()); }


	public IEnumerator OnUploadImage()
	{
		Debug.Log("PostCaptureController.OnUploadImage()");
		if(!CTools.IsInternetConnected())
		{
			MobileNativeMessage nativeMessage = new MobileNativeMessage("Internet Connection", "Not connected to internet. Please connect to internet and try again.");
			yield break;
			
		}
		MNP.ShowPreloader("Gallarel", "Please wait while uploading image...");
		Texture2D selectedTexture = LoadScreenshot ();
		
		byte[] imagebytes = selectedTexture.EncodeToJPG();
		
		int studid=0;
		// The nested coroutine runs the callback before this yield resumes, so studid is set when
		// the form is built. It stays 0 if the Android call failed.
		yield return StartCoroutine(GetStudentId((int Value)=> {
			studid = Value;
		}));

		WWWForm form = new WWWForm();
		form.AddBinaryData("appimage", imagebytes);
		form.AddField ("stud_id", studid);
		form.AddField("device_id", CTools.GetDeviceID());
		form.AddField ("latitude",  CLocation.Instance.GetLatitude().ToString());
		form.AddField ("longitude", CLocation.Instance.GetLongitude().ToString());
		
		
		WWW url = new WWW(Constants.URL_UPLOAD_IMAGE, form);
		// Suspends the coroutine until the request finishes or fails.
		yield return url;
		
		// The preloader is hidden whether the request succeeded or not. A message is created only
		// when error text is non-empty.
		MNP.HidePreloader();
		if (!string.IsNullOrEmpty(url.error)) new MobileNativeMessage("Error", url.error);
		Debug.Log("---------------onUploadImage()-WWW RESPONSE: " + url.text);
	}


	IEnumerator GetStudentId(Action<int> Result)
	{
		int studid=0;
		AndroidJavaObject playerActivityContext = null;

		try
		{
			using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				// The current Unity activity is passed as the context argument to the Java
				// getStudentId method.
				playerActivityContext = actClass.GetStatic<AndroidJavaObject>("currentActivity");
				using (var dde = new AndroidJavaClass(Constants.DDE_CLASS))
				{
					studid = dde.CallStatic<int>("getStudentId", playerActivityContext);
				}
			}
		}
		catch(Exception e)
		{
			Debug.LogError("Android JNI Exception in call to getStudentId ()");
			Debug.LogException(e);
		}
		
		// Result is invoked once on both paths, so the caller always receives a value, which is 0
		// on exception.
		Result (studid);
		yield return null;
	}





	public void OnCancel()
	{
		// Closes the share screen without sharing or uploading.
		CanvasManager.Instance.HideShareCanvas ();
	}






}
