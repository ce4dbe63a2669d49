/*
 * JSON shape of Categories.bytes, which holds the category names.
 */
using JsonFx.Json;

[JsonOptIn]
public class _JCategories {
	[JsonMember]
	public string[] categories;
	public _JCategories () {}
}
