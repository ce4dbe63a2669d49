using UnityEngine;

public class VUForiaCameraOptions : MonoBehaviour {


	private string cameraLabel = string.Empty;

	/// <summary>
	/// false selects the back camera, true the front.
	/// </summary>
	public bool changeCamera = false; // Changes random to false when game first fires up
	public static VUForiaCameraOptions Instance; 


	private VUForiaCameraOptions()
	{
		Instance = this; 
	}


	// Helper to set mirror settings
	private void SetMirrorSetting(bool status)
	{
		QCARRenderer.VideoBGCfgData config = QCARRenderer.Instance.GetVideoBackgroundConfig (); 
		// The front camera image is mirrored; the back camera uses the default reflection.
		config.reflection = (status==false) ? QCARRenderer.VideoBackgroundReflection.DEFAULT : QCARRenderer.VideoBackgroundReflection.ON;
		QCARRenderer.Instance.SetVideoBackgroundConfig (config);
	}

	private void ToggleCameraDirection()
	{
		// The camera is stopped and deinitialised before Init with the new direction, and started
		// again afterwards.
		CameraDevice.Instance.Stop(); // Stop the camera
		CameraDevice.Instance.Deinit();

		if(changeCamera==false) // Default behavior
		{
			CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
			SetMirrorSetting(false);  
		}else if(changeCamera==true)
		{
			CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
			SetMirrorSetting(true);
		}

		CameraDevice.Instance.Start(); // Start the camera again
	}

	// Called by GUI button "Camera Direction"
	public void ChangeCameraDirection()
	{
		// Flipped first, so ToggleCameraDirection applies the new direction.
		changeCamera = !changeCamera;
		ToggleCameraDirection(); 
	}

	// Called by pressing up or down and toggling ManualAndTorch button
	public void ChangeCameraSettings()
	{
		// Focus and torch are changed while the camera is stopped, then it is restarted.
		CameraDevice.Instance.Stop();

		if(Settings.Instance.isInManualMode==false)
		{
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
			CameraDevice.Instance.SetFlashTorchMode(true); 
		}else
		{
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
			CameraDevice.Instance.SetFlashTorchMode(false); 
		}

		CameraDevice.Instance.Start();
	}




}
