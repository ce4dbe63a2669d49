using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// 
/// Changes made to this file could be overwritten when upgrading the Vuforia version. 
/// When implementing custom event handler behavior, consider inheriting from this class instead.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour,
ITrackableEventHandler
{
	/// <summary>
	/// Reflects the latest found or lost state; other scripts can read it.
	/// </summary>
	public bool isMarkerFound = false;
	#region PRIVATE_MEMBER_VARIABLES
	
	private TrackableBehaviour mTrackableBehaviour;
	
	#endregion // PRIVATE_MEMBER_VARIABLES
	
	
	
	#region UNTIY_MONOBEHAVIOUR_METHODS
	
	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// Without a TrackableBehaviour on this object no tracking events arrive and the children
		// keep their current state.
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}
	
	#endregion // UNTIY_MONOBEHAVIOUR_METHODS
	
	
	
	#region PUBLIC_METHODS
	
	/// <summary>
	/// Implementation of the ITrackableEventHandler function called when the
	/// tracking state changes.
	/// </summary>
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		// In manual mode in AR_Animals, tracking changes are ignored, so visibility and Settings
		// stay as they were.
		if ((Application.loadedLevelName == "AR_Animals") && (Settings.Instance.isInManualMode))
			return;
		// Extended tracking counts as found, so content stays shown.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
		    newStatus == TrackableBehaviour.Status.TRACKED ||
		    newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}
	
	#endregion // PUBLIC_METHODS
	
	
	
	#region PRIVATE_METHODS


	private void OnTrackingFound()
	{
		// Passing true includes components on inactive children.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		
		// Enable rendering:
		foreach (Renderer component in rendererComponents)
		{
			component.enabled = true;
		}
		
		// Enable colliders:
		foreach (Collider component in colliderComponents)
		{
			// Disabled colliders are not hit by raycasts, so hover and drag only act on shown
			// content.
			component.enabled = true;
		}
		
		Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " found");
		isMarkerFound = true;
		// Only these two levels record the current target in Settings.
		if ((Application.loadedLevelName == "AR_Animals") || (Application.loadedLevelName == "Gallarel3DScene")) {
			Settings.Instance.ImageTargetName = mTrackableBehaviour.TrackableName;
			Settings.Instance.noWebCam = false;
			Settings.Instance.trackable = this;
		}
	}

	private void OnTrackingLost()
	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		
		// Disable rendering:
		foreach (Renderer component in rendererComponents)
		{
			component.enabled = false;
		}
		
		// Disable colliders:
		foreach (Collider component in colliderComponents)
		{
			component.enabled = false;
		}
		
		Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		isMarkerFound = false;
		// noWebCam is set back to true only in AR_Animals, although found clears it in both
		// levels.
		if (Application.loadedLevelName == "AR_Animals") {
			Settings.Instance.noWebCam = true;
		}
	}
	
	#endregion // PRIVATE_METHODS
}
