/*
 * Displays a captured image and lets the user upload or share it. Start keeps the screen awake and
 * reads the saved capture path from PlayerPrefs. If that file exists, Start decodes it and hands
 * it to onImagePicked; otherwise the mock texture is used. Upload encodes selectedTexture as JPEG,
 * fetches a student id through Android, and posts the image with device and location fields. Share
 * passes the texture to a share utility, and onImageSaved stores a new capture path.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CEditImage : MonoBehaviour {
	public Texture2D mockTexture;
	public GUITexture guitexture;

	private Texture2D selectedTexture;
	private string savedImagePath;

	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		
		bool mockTextureUsed = false;
		string s = PlayerPrefs.GetString (Constants.KEY_CAPTURE_PATH, string.Empty);
		savedImagePath = s;
		if (!string.IsNullOrEmpty(s)) {
			if(File.Exists(s)) {
				Debug.Log ("CEditImage().Start(): Loading existing image...");
				byte[] bytes = File.ReadAllBytes(s);
				// The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded
				// image.
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				// SendMessage reaches onImagePicked on this GameObject, which also puts the
				// texture on guitexture.
				SendMessage ("onImagePicked", tex);
				mockTextureUsed = false;
			}
			else {
				mockTextureUsed = true;
			}
		}
		else {
			mockTextureUsed = true;
		}
		if (mockTextureUsed) {
			selectedTexture = mockTexture;
		}
	}

	void onImagePicked(Texture2D tex) {
			Debug.Log ("-----------------onImagePicked()");
		if (tex != null) {
			selectedTexture = tex;
			guitexture.texture = selectedTexture;
		} else {
			// A null texture falls back to the mock without changing what guitexture shows.
			selectedTexture = mockTexture;
		}
	}

	// The Upload and Share buttons.
	public void OnClick_Btn_Upload() { StartCoroutine(onUploadImage()); }
	public void OnClick_Btn_Share() { StartCoroutine(onShareImage()); }

	public void OnClick_Btn_Back() {
		//open the previous scene
		Application.LoadLevel ("AR_Animals");
	}
	
	public IEnumerator onUploadImage() {
		Debug.Log ("------------------onUploadImage()");

		//Internet check
		if (!CTools.IsInternetConnected ()) {
			new MobileNativeMessage("Internet Connection", "Not connected to internet. Please connect to internet and try again.");
			yield break;
		}

		MNP.ShowPreloader ("Gallarel", "Please wait while uploading image...");


		byte[] imagebytes = selectedTexture.EncodeToJPG ();

		//get student id
		int studid = 0;
		// The callback is how the coroutine returns the id; studid stays 0 if the Java call fails.
		System.Action<int> on_student_id = delegate(int Value) {
			studid = Value;
		};

		// The upload form is built only after the student id lookup finishes.
		yield return StartCoroutine (GetStudentId (on_student_id));

		WWWForm form = new WWWForm ();
		form.AddBinaryData ("appimage", imagebytes);
		form.AddField ("stud_id", studid);
		form.AddField ("device_id", CTools.GetDeviceID());
		form.AddField ("latitude", CLocation.Instance.GetLatitude().ToString());
		form.AddField ("longitude", CLocation.Instance.GetLongitude().ToString());


		// Supplying a form makes this a POST request.
		WWW url = new WWW (Constants.URL_UPLOAD_IMAGE, form);
		yield return url;

		//hide the preloader
		MNP.HidePreloader ();
		// The error is shown to the user, and the response text is logged in either case.
		if (!string.IsNullOrEmpty (url.error)) new MobileNativeMessage ("Error", url.error);

		Debug.Log ("---------------onUploadImage()-WWW RESPONSE: " + url.text);
	}

	/// <summary>
	/// Any exception from the Java lookup is logged and 0 is reported. Result runs before the
	/// single yield, so the caller's value is set when control returns.
	/// </summary>
	IEnumerator GetStudentId(Action<int> Result) {
		int studid = 0;

		AndroidJavaObject playerActivityContext = null;
		try {
			using(AndroidJavaClass actClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				playerActivityContext = actClass.GetStatic<AndroidJavaObject>("currentActivity");

				using(AndroidJavaClass dde = new AndroidJavaClass(Constants.DDE_CLASS)) {
					studid = dde.CallStatic<int> ("getStudentId", playerActivityContext);
				}
			}
		} catch(Exception e) {
			Debug.LogError ("Android JNI Exception in call to getStudentId ()");
			Debug.LogException (e);

		}

		Result (studid);
		yield return null;
	}

	public IEnumerator onShareImage() {
		if (!CTools.IsInternetConnected ()) {
			new MobileNativeMessage("Internet Connection", "Not connected to internet. Please connect to internet and try again.");
			yield break;
		}

		UM_ShareUtility.ShareMedia ("Gallarel App", "Hey! this was shared via Gallarel 3D App", selectedTexture);
		yield return null;
	}

	#region internal functions

	void onImageSaved(string path) {
		// The handler unsubscribes itself, so each subscription handles just one save.
		ScreenshotManager.ScreenshotFinishedSaving -= onImageSaved;
		Debug.Log("ANNOTATION SAVED to: " + path);
		
		savedImagePath = path;
		PlayerPrefs.SetString(Constants.KEY_CAPTURE_PATH, path);
	}

	#endregion


}
