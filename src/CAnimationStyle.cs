/// <summary>
/// The animation given to an object: the name of the clip whose data the project bundle holds.
/// </summary>
public class CAnimationStyle
{
	public string ClipName { get; set; }
}
