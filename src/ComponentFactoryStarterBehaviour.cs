using UnityEngine;


/// <summary>
/// A custom behaviour that triggers the selection of the VuforiaBehaviourComponentFactory.
/// The BehaviourComponentFactory that is activated in turn creates custom behaviour components
/// that will be connected to their corresponding game object.
/// Using the VuforiaBehaviourComponentFactory creates all types of Vuforia behaviours for Unity
/// (ImageTarget, MultiTarget, CloudRecoBehaviours, BackgroundPlaneBehaviour, etc.)
/// 
/// This component overrides Awake() to ensure it is executed before any other Vuforia components.
/// </summary>
public class ComponentFactoryStarterBehaviour : MonoBehaviour
{
	
	void Awake()
	{
		// Each Awake assigns a fresh factory and replaces whatever Instance held before.
		BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
	}
}
