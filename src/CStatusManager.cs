using System;
using UnityEngine;

/// <summary>
/// The loading status line: what is being loaded, and how long a load took.
/// </summary>
public static class CStatusManager
{
	public static string Status = string.Empty;
	public static bool Visible = false;

	public static void Show()
	{
		Visible = true;
	}

	public static void SetStatus(string status)
	{
		Status = status;
		Debug.Log("Status: " + status);
	}

	public static void Done(string url, DateTime start)
	{
		SetStatus(string.Format("Loaded {0} in {1:0.00} s", url, (DateTime.Now - start).TotalSeconds));
		Visible = false;
	}
}
