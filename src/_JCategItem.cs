/*
 * JSON shape of a category file, which holds that category's item list.
 */
using JsonFx.Json;

[JsonOptIn]
public class _JCategItem {

	[JsonMember]
	public _JItem[] items;

	public _JCategItem () {}
}
