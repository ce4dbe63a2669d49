/*
 * JSON shape of a contents listing, which holds an array of file names.
 */
using JsonFx.Json;

[JsonOptIn]
public class _JContents {
	[JsonMember]
	public string[] file_list;
	public _JContents () {}
}
