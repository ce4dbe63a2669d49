/// <summary>
/// The viewer on its own, or the AR player, whose hit rays reach much further.
/// </summary>
public enum OperationMode
{
	VIEWER,
	ARPLAYER
}
