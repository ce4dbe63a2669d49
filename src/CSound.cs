using System;

/// <summary>
/// A named sound clip of a step or behaviour, played once or in a loop.
/// </summary>
[Serializable]
public class CSound
{
	public CSound(string clipName, bool loop)
	{
		ClipName = clipName;
		Loop = loop;
	}

	public string ClipName { get; set; }
	public bool Loop { get; set; }
}
