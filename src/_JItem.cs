using JsonFx.Json;

/// <summary>
/// One listed asset, found by assetid or by thumbnail name.
/// </summary>
[JsonOptIn]
public class _JItem {

	public string thumbnail;
	public string assetbundle;
	public string assetid;

	public _JItem () {}
}
