using System;
using UnityEngine;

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

	/// <summary>
	/// Plays the clip of the sound library once, or in a loop when Loop is set.
	/// </summary>
	public void PlayLoop()
	{
		AudioClip clip = AssetManager.GetSoundAssets().GetClip(ClipName);
		if (Loop) {
			AudioManager.PlayLoop(clip);
		} else {
			AudioManager.PlayOneShot(clip);
		}
	}

	public void Stop()
	{
		AudioManager.Stop(AssetManager.GetSoundAssets().GetClip(ClipName));
	}

	/// <summary>
	/// Allows if (sound) as a shorthand null check.
	/// </summary>
	public static implicit operator bool(CSound pSound)
	{
		return !(pSound == null);
	}
}
