using UnityEngine;

/// <summary>
/// Start and Update are empty, so attaching this has no effect.
/// </summary>
public class ShowInfoImage : MonoBehaviour
{
	public ShowInfoImage ()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
