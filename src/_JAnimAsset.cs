/*
 * JSON shape of an animation entry: its title, its asset type and the name of its TextAsset.
 */
using JsonFx.Json;

[JsonOptIn]
public class _JAnimAsset {

	[JsonMember]
	public string title;
	[JsonMemberAttribute]
	public EnumAssetType asset_type;
	[JsonMember]
	public string asset_name;


	public _JAnimAsset ()  {}
}
