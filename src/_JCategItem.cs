using JsonFx.Json;

/// <summary>
/// One category file; items are searched in order.
/// </summary>
[JsonOptIn]
public class _JCategItem {

	public _JItem[] items;

	public _JCategItem () {}
}
