/*
 * JSON shape of a category item: the thumbnail, bundle and asset id that FindObject and
 * GetExperiment match on.
 */
using JsonFx.Json;

[JsonOptIn]
public class _JItem {

	[JsonMember]
	public string thumbnail;
	[JsonMember]
	public string assetbundle;
	[JsonMember]
	public string assetid;

	public _JItem () {}
}
