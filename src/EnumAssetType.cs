/// <summary>
/// Where an animation is used: as an object enters, while it stays, or as it leaves.
/// </summary>
public enum EnumAssetType
{
	ENTRY = 0,
	COMMON = 1,
	EXIT = 2
}
