using System;
using System.Collections.Generic;

/// <summary>
/// One order group of a lesson step, with the narration files played for it.
/// </summary>
[Serializable]
public class COrder
{
	public COrder(int orderNo)
	{
		OrderNo = orderNo;
		AudioFilePathList = new List<string>();
	}

	public int OrderNo { get; set; }
	public string AudioFilePath { get; set; }
	public List<string> AudioFilePathList { get; set; }

	/// <summary>
	/// Data saved before the list existed loads with none; it gets an empty one.
	/// </summary>
	public void OnDeserialize()
	{
		if (AudioFilePathList == null)
			AudioFilePathList = new List<string>();
	}
}
