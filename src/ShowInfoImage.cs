/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class ShowInfoImage : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
