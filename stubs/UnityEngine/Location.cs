// Stand-in for Unity's location service: the device's position comes from UNITY_LOCATION ("lat,long"); unset, the service fails.
using System;
using System.Globalization;

namespace UnityEngine
{
	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude { get; internal set; }
		public float longitude { get; internal set; }
	}

	public class LocationService
	{
		LocationServiceStatus state = LocationServiceStatus.Stopped;

		static string Setting { get { return Environment.GetEnvironmentVariable("UNITY_LOCATION"); } }

		/// <summary>
		/// Fixed true here; Unity reports the device setting.
		/// </summary>
		public bool isEnabledByUser { get { return true; } }
		public LocationServiceStatus status { get { return state; } }

		/// <summary>
		/// Skips Initializing, which Unity reports first.
		/// </summary>
		public void Start() { state = string.IsNullOrEmpty(Setting) ? LocationServiceStatus.Failed : LocationServiceStatus.Running; }
		public void Stop() { state = LocationServiceStatus.Stopped; }

		public LocationInfo lastData
		{
			get
			{
				if (state != LocationServiceStatus.Running) return new LocationInfo();
				string[] p = Setting.Split(',');
				return new LocationInfo { latitude = float.Parse(p[0], CultureInfo.InvariantCulture), longitude = float.Parse(p[1], CultureInfo.InvariantCulture) };
			}
		}
	}
}
