using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One item of a lesson step: the IOManager object it shows, the asset it came from, its order,
/// its place as edited, and a character's recipe by trigger count.
/// </summary>
[Serializable]
public class CItem
{
	public CItem()
	{
		Scale = Vector3.one;
		Rotation = Quaternion.identity;
		DataTable = new Dictionary<int, CCharController.CharTrans>();
	}

	public int ItemId { get; set; }
	public string AssetId { get; set; }
	public int OrderNo { get; set; }
	public Vector3 Position { get; set; }
	public Vector3 Scale { get; set; }
	public Quaternion Rotation { get; set; }
	public Dictionary<int, CCharController.CharTrans> DataTable { get; set; }

	/// <summary>
	/// An item saved before it had a recipe gets an empty one.
	/// </summary>
	public void OnDeserialize()
	{
		if (DataTable == null)
			DataTable = new Dictionary<int, CCharController.CharTrans>();
	}
}
