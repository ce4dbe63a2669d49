using UnityEngine;

public class MyTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	public bool isMarkerFound;

	private TrackableBehaviour mTrackableBehaviour;

	public MyTrackableEventHandler ()
	{
	}

	private void Start()
	{
		// With no TrackableBehaviour on this object, no events arrive and the content keeps its
		// initial state.
		this.mTrackableBehaviour = base.GetComponent<TrackableBehaviour>();
		if (this.mTrackableBehaviour)
		{
			this.mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		// Detected, tracked and extended-tracked all count as found. Any other status hides the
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
		// Passing true includes inactive children, so content under disabled objects is switched
		// as well.
		Renderer[] componentsInChildren = base.GetComponentsInChildren<Renderer>(true);
		Collider[] componentsInChildren2 = base.GetComponentsInChildren<Collider>(true);
		Renderer[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			renderer.enabled = true;
		}
		Collider[] array2 = componentsInChildren2;
		for (int i = 0; i < array2.Length; i++)
		{
			Collider collider = array2[i];
			collider.enabled = true;
		}
		// mTrackableBehaviour is set here, because events arrive only after registering with it.
		Debug.Log("Trackable " + this.mTrackableBehaviour.TrackableName + " found");
		this.isMarkerFound = true;
	}

	private void OnTrackingLost()
	{
		Renderer[] componentsInChildren = base.GetComponentsInChildren<Renderer>(true);
		Collider[] componentsInChildren2 = base.GetComponentsInChildren<Collider>(true);
		Renderer[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			renderer.enabled = false;
		}
		Collider[] array2 = componentsInChildren2;
		for (int i = 0; i < array2.Length; i++)
		{
			Collider collider = array2[i];
			collider.enabled = false;
		}
		Debug.Log("Trackable " + this.mTrackableBehaviour.TrackableName + " lost");
		this.isMarkerFound = false;
	}
}
