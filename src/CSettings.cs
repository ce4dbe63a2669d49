/*
 * Holds the depth, render quality and common settings objects behind a lazily created singleton.
 * The first Instance access finds an existing CSettings or builds one on a persistent "__Settings"
 * object, then creates the three settings objects and loads them from PlayerPrefs. Load and save
 * run over the three in the same order. The IsXSettingsOK properties report false when an object
 * is missing. Static helpers copy user profile strings between PlayerPrefs and CUserData.
 */
using System;
using UnityEngine;

public class CSettings : MonoBehaviour
{
	private static CSettings _instance;

	public CDepthSettings depthSettings;

	public CRenderQualitySettings renderQualitySettings;

	public CCommonSettings commonSettings;

	public static CSettings Instance
	{
		get
		{
			if (_instance == null)
			{
				// An instance found in the scene is used as it is. Initialize is not called on it,
				// so its settings fields keep whatever the scene gave them.
				_instance = FindObjectOfType(typeof(CSettings)) as CSettings;
				if (!_instance)
				{
					GameObject gameObject = new GameObject();
					gameObject.name = "__Settings";
					_instance = gameObject.AddComponent<CSettings>();
					UnityEngine.Object.DontDestroyOnLoad(gameObject);
					_instance.Initialize();
				}
			}
			return _instance;
		}
	}

	public bool IsDepthSettingsOK
	{
		get
		{
			bool flag = false;
			if (depthSettings != null)
			{
				flag = depthSettings.IsSettingsValid();
			}
			return flag;
		}
	}

	public bool IsRenderQualitySettingsOK
	{
		get
		{
			bool flag = false;
			if (renderQualitySettings != null)
			{
				flag = renderQualitySettings.IsSettingsValid();
			}
			return flag;
		}
	}

	public bool IsCommonSettingsOK
	{
		get
		{
			bool flag = false;
			if (commonSettings != null)
			{
				flag = commonSettings.IsSettingsValid();
			}
			return flag;
		}
	}

	private CSettings ()
	{
	}

	/// <summary>
	/// Forces the singleton to exist and returns true once it does.
	/// </summary>
	public static bool Init()
	{
		CSettings instance = Instance;
		return instance != null;
	}

	private void Initialize()
	{
		depthSettings = new CDepthSettings();
		renderQualitySettings = new CRenderQualitySettings();
		commonSettings = new CCommonSettings();
		LoadSettings();
	}

	/// <summary>
	/// Clears the static reference so that a later Instance access builds a fresh object.
	/// </summary>
	public void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(_instance);
		_instance = null;
	}

	private void ValidateCaptureSettings()
	{
	}

	public void LoadSettings()
	{
		depthSettings.LoadSettings();
		renderQualitySettings.LoadSettings();
		commonSettings.LoadSettings();
		ValidateCaptureSettings();
	}

	public void SaveSettings()
	{
		Debug.LogWarning("CSettings.SaveSettings()");
		depthSettings.SaveSettings();
		renderQualitySettings.SaveSettings();
		commonSettings.SaveSettings();
		ValidateCaptureSettings();
	}

	public static CUserData GetUserData()
	{
		// Missing keys come back as empty strings.
		string userId = PlayerPrefs.GetString(Constants.KEY_USERID, string.Empty);
		string ownerName = PlayerPrefs.GetString(Constants.DEVICE_OWNER_NAME, string.Empty);
		string email = PlayerPrefs.GetString(Constants.KEY_EMAIL, string.Empty);
		string schoolName = PlayerPrefs.GetString(Constants.SCHOOL_NAME, string.Empty);
		string location = PlayerPrefs.GetString(Constants.DEVICE_LOCATION, string.Empty);
		return new CUserData(userId, ownerName, email, schoolName, location);
	}

	public static void SetUserData(CUserData userdata)
	{
		SetUserData(userdata.userid, userdata.name, userdata.email, userdata.schoolName, userdata.location);
	}

	/// <summary>
	/// Values are only set here; unlike SaveSettings, this method does not call PlayerPrefs.Save.
	/// </summary>
	public static void SetUserData(string userid, string name, string email, string schoolname, string location)
	{
		PlayerPrefs.SetString(Constants.KEY_USERID, userid);
		PlayerPrefs.SetString(Constants.DEVICE_OWNER_NAME, name);
		PlayerPrefs.SetString(Constants.KEY_EMAIL, email);
		PlayerPrefs.SetString(Constants.SCHOOL_NAME, schoolname);
		PlayerPrefs.SetString(Constants.DEVICE_LOCATION, location);
	}
}
