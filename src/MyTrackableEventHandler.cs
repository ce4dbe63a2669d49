/*
 * Shows or hides this object's children according to marker tracking. It registers with the
 * TrackableBehaviour on the same object, and each state change enables or disables every Renderer
 * and Collider beneath it, including inactive ones. isMarkerFound mirrors the current state for
 * other code to poll.
 */
using UnityEngine;

public class MyTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	public bool isMarkerFound;

	private TrackableBehaviour mTrackableBehaviour;

	private void Start()
	{
		this.mTrackableBehaviour = base.GetComponent<TrackableBehaviour>();
		// Without a TrackableBehaviour, no events arrive and the children stay as the scene set
		// them.
		if (this.mTrackableBehaviour)
		{
			this.mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		// Detected, tracked and extended-tracked count as found. Any other status hides the
		// content.
		if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			this.OnTrackingFound();
			return;
		}
		this.OnTrackingLost();
	}

	private void OnTrackingFound()
	{
		// Passing true includes inactive children, so their components are switched too.
		Renderer[] rendererComponents = base.GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = base.GetComponentsInChildren<Collider>(true);
		for (int i = 0; i < rendererComponents.Length; i++)
		{
			rendererComponents[i].enabled = true;
		}
		for (int i = 0; i < colliderComponents.Length; i++)
		{
			colliderComponents[i].enabled = true;
		}
		Debug.Log("Trackable " + this.mTrackableBehaviour.TrackableName + " found");
		this.isMarkerFound = true;
	}

	private void OnTrackingLost()
	{
		Renderer[] rendererComponents = base.GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = base.GetComponentsInChildren<Collider>(true);
		for (int i = 0; i < rendererComponents.Length; i++)
		{
			rendererComponents[i].enabled = false;
		}
		for (int i = 0; i < colliderComponents.Length; i++)
		{
			colliderComponents[i].enabled = false;
		}
		Debug.Log("Trackable " + this.mTrackableBehaviour.TrackableName + " lost");
		this.isMarkerFound = false;
	}
}
