/*
 * Reads the device position once at start through Unity's location service. On success it keeps
 * the fix and saves latitude and longitude to PlayerPrefs, so a later run can fall back on them.
 * GetLatitude and GetLongitude return the live fix, else the saved value, else 0. The component
 * survives scene loads and is reachable through the static Instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class CLocation : MonoBehaviour
{
	public static CLocation Instance;

	public static bool isEnabled;

	public LocationInfo lastLocation;

	public LocationServiceStatus status;

	private bool locationread;

	private CLocation ()
	{
		Instance = this;
	}

	private IEnumerator Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		yield return base.StartCoroutine(this.ReadLocation(delegate(bool Value)
		{
			this.locationread = Value;
		}));
		if (this.locationread)
		{
			PlayerPrefs.SetFloat(Constants.KEY_LAST_LATITUDE, this.lastLocation.latitude);
			PlayerPrefs.SetFloat(Constants.KEY_LAST_LONGITUDE, this.lastLocation.longitude);
		}
	}

	/// <summary>
	/// Example: with no fix this run but 12.5 saved from an earlier run, this returns 12.5; with
	/// neither, it returns 0.
	/// </summary>
	public float GetLatitude()
	{
		float result = 0f;
		if (this.locationread)
		{
			result = this.lastLocation.latitude;
		}
		else if (PlayerPrefs.HasKey(Constants.KEY_LAST_LATITUDE))
		{
			result = PlayerPrefs.GetFloat(Constants.KEY_LAST_LATITUDE, 0f);
		}
		return result;
	}

	public float GetLongitude()
	{
		float result = 0f;
		if (this.locationread)
		{
			result = this.lastLocation.longitude;
		}
		else if (PlayerPrefs.HasKey(Constants.KEY_LAST_LONGITUDE))
		{
			result = PlayerPrefs.GetFloat(Constants.KEY_LAST_LONGITUDE, 0f);
		}
		return result;
	}

	private IEnumerator ReadLocation(Action<bool> result)
	{
		if (!Input.location.isEnabledByUser)
		{
			result(false);
			yield break;
		}
		Input.location.Start();
		// Polls once a second for up to 20 seconds while the service is initializing. Once the
		// counter reaches zero, the read is stopped and reported as false.
		int maxWait = 20;
		while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
		{
			yield return new WaitForSeconds(1f);
			maxWait--;
		}
		if (maxWait < 1)
		{
			Input.location.Stop();
			result(false);
			yield break;
		}
		if (Input.location.status == LocationServiceStatus.Failed)
		{
			Input.location.Stop();
			result(false);
			this.status = LocationServiceStatus.Failed;
			yield break;
		}
		this.lastLocation = Input.location.lastData;
		result(true);
		Input.location.Stop();
	}
}
