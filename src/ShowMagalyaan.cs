/*
 * Draws two buttons, each of which swaps in a fresh copy of one of two prefabs. The current copy
 * is destroyed, and the chosen prefab is created at the origin, parented under parent and scaled
 * to 0.04.
 */
using System;
using UnityEngine;

public class ShowMagalyaan : MonoBehaviour
{
	public GameObject irisYaan1;

	public GameObject irisYaan2;

	public GameObject parent;

	private GameObject currOBj;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(20f, 20f, 80f, 40f), "Wall1"))
		{
			if (this.currOBj)
			{
				UnityEngine.Object.Destroy(this.currOBj);
			}
			this.currOBj = UnityEngine.Object.Instantiate(this.irisYaan1, Vector3.zero, Quaternion.identity) as GameObject;
			// Setting the parent keeps the world position, so the copy's local position depends on
			// where parent is.
			this.currOBj.transform.parent = this.parent.transform;
			this.currOBj.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
		}
		if (GUI.Button(new Rect(120f, 20f, 80f, 40f), "Wall6x6"))
		{
			if (this.currOBj)
			{
				UnityEngine.Object.Destroy(this.currOBj);
			}
			this.currOBj = UnityEngine.Object.Instantiate(this.irisYaan2, Vector3.zero, Quaternion.identity) as GameObject;
			this.currOBj.transform.parent = this.parent.transform;
			this.currOBj.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
		}
	}
}
