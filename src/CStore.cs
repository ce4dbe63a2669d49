using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the viewer's modes keep about the model: the own materials of each part made see-through,
/// and the parts hidden, last one on top.
/// </summary>
public static class CStore
{
	public static Hashtable MaterialData = new Hashtable();
	public static Stack<GameObject> HidingData = new Stack<GameObject>();

	public static void Init()
	{
		MaterialData = new Hashtable();
		HidingData = new Stack<GameObject>();
	}
}
