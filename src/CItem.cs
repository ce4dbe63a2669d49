using System;

/// <summary>
/// One item of a lesson step: the IOManager object it shows, the asset it came from and its order.
/// </summary>
[Serializable]
public class CItem
{
	public int ItemId { get; set; }
	public string AssetId { get; set; }
	public int OrderNo { get; set; }

	public void OnDeserialize()
	{
	}
}
