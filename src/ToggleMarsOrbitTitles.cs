/*
 * Each frame, shows both titles when the shared Settings showText flag is set and hides them when
 * it is not.
 */
using UnityEngine;

public class ToggleMarsOrbitTitles : MonoBehaviour
{
	public GameObject Title1;

	public GameObject Title2;

	private void Start()
	{
	}

	private void Update()
	{
		this.Title1.SetActive(Settings.Instance.showText);
		this.Title2.SetActive(Settings.Instance.showText);
	}
}
