/*
 * Draws a one-column list of dataset names. When the user picks a different one, it hands that
 * single name to the loader as the set to load and activate, enabling the loader only at that
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectDataSet : MonoBehaviour
{
	public QCARBehaviour qcar;

	public DataSetLoadBehaviour loader;

	private Rect r;

	private string[] setnames = new string[]
	{
		"BIO10",
		"Chemistry10",
		"ColorMarker",
		"MathsMarkers",
		"Physics10",
		"Science_AP"
	};

	/// <summary>
	/// -1 means nothing is selected yet, so the first pick always differs from lastsel.
	/// </summary>
	private int sel = -1;

	private int lastsel = -1;

	private void Start()
	{
		this.loader.enabled = false;
		this.r = new Rect(10f, 10f, 300f, Screen.height - 20);
	}

	private void OnGUI()
	{
		this.sel = GUI.SelectionGrid(this.r, this.sel, this.setnames, 1);
		if (GUI.changed && this.sel != this.lastsel)
		{
			this.lastsel = this.sel;
			// The loader keeps the same list object for both loading and activation.
			base.StartCoroutine(this.LoadDataSet(this.sel));
		}
	}

	private IEnumerator LoadDataSet(int index)
	{
		List<string> list = new List<string>();
		list.Add(this.setnames[index]);
		this.loader.mDataSetsToLoad = list;
		this.loader.mDataSetsToActivate = list;
		this.loader.enabled = true;
		this.loader.LoadDatasets();
		yield return null;
	}
}
