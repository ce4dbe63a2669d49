/*
 * Keeps its object alive across scene loads and exposes the most recently constructed instance
 * through the static Instance.
 */
using System;
using UnityEngine;

public class GCMController : MonoBehaviour
{
	public static GCMController Instance;

	private static bool alreadyRegistered;

	private GCMController ()
	{
		GCMController.Instance = this;
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
