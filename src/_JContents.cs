using JsonFx.Json;

/// <summary>
/// Deserialized file listing; file_list holds the file names.
/// </summary>
[JsonOptIn]
public class _JContents {
	public string[] file_list;
	public _JContents () {}
}
