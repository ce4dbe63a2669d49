/*
 * Shows or hides this object's content as tracking changes. Start registers the object with the
 * TrackableBehaviour on the same object. Each later status change then enables or disables every
 * Renderer, Collider and WireframeBehaviour in the object and its children. DETECTED and TRACKED
 * count as found, and every other status counts as lost.
 */
using UnityEngine;

public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    private TrackableBehaviour mTrackableBehaviour;

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Without a TrackableBehaviour nothing registers, so these callbacks never run.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Only the new status matters; previousStatus is ignored.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingFound(); 
        }
        else
        {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound()
    {
        // The true argument also collects components on inactive children, so they are ready once
        // reactivated.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] componentsWireFrame = GetComponentsInChildren<WireframeBehaviour>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        // Enable Wire frame
        foreach (WireframeBehaviour component in componentsWireFrame)
        {
            component.enabled = true;
        }
        // mTrackableBehaviour is set here, because only a registered handler gets these calls.
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }

    private void OnTrackingLost()
    {
        // Gathers the same three sets as OnTrackingFound, so a loss disables exactly what a find
        // enabled.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] componentsWireFrame = GetComponentsInChildren<WireframeBehaviour>(true);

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

        // Disable WireFrame
        foreach (WireframeBehaviour component in componentsWireFrame)
        {
            component.enabled = false;
        }

        
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
}
