/*
 * Publishes itself through the static Instance field, set in its constructor; Start does nothing.
 */
using UnityEngine;

public class AvadhiManager : MonoBehaviour {

	#region Variables

	public static AvadhiManager Instance;

	private AvadhiManager()
	{
		Instance = this;

	}


	#endregion

	// Use this for initialization
	void Start () {
	
	}
}
