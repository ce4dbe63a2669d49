/*
 * Describes a tween behavior for an object: separate from/to values and durations for position,
 * rotation and scale, an easing, a loop flag and an optional sound. BehaviorType is a bit mask
 * built from the POSITION, ROTATION and SCALE flags, and a behavior converts to true when any flag
 * is set. Serialization writes each field under its own name and uses CTools helpers for vectors
 * and quaternions.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class CBehavior : ISerializable
{
	/// <summary>
	/// The flag values are powers of two so they can be combined, for example POSITION | SCALE = 5.
	/// </summary>
	public static int NONE = 0x00;
	public static int POSITION = 1;
	public static int ROTATION = 2;
	public static int SCALE = 4;
	public string BehaviorName { get; set; }

	public float PositionDuration { get; set; }

	public bool Loop { get; set; }

	public Vector3 FromPosition { get; set; }
		
	public Vector3 ToPosition { get; set; }

	public float RotationDuration { get; set; }

	public Quaternion FromRotation { get; set; }
		
	public Quaternion ToRotation { get; set; }

	public float ScaleDuration { get; set; }

	public Vector3 FromScale { get; set; }

	public Vector3 ToScale { get; set; }

	public iTween.EaseType Easing { get; set; }
		
	public int BehaviorType { get; set; }

	public CSound Sound { get; set; }

	public CBehavior()
	{
		BehaviorName = string.Empty;
		PositionDuration = RotationDuration = ScaleDuration = 0;
		BehaviorType = NONE;
	}

	/// <summary>
	/// The scale entries are read inside try blocks. When they are absent, the error is logged and
	/// a duration of 0 with unit scales is used, so the rest of the behavior still loads.
	/// </summary>
	public CBehavior (SerializationInfo info, StreamingContext context)
	{
		BehaviorName = info.GetString ("BehaviorName");
		PositionDuration = (float)info.GetValue("PositionDuration", typeof(float));
		Loop = info.GetBoolean("Loop");
		FromPosition = CTools.GetVector3 (info, context, "FromPosition");
		ToPosition = CTools.GetVector3 (info, context, "ToPosition");
		RotationDuration = (float)info.GetValue("RotationDuration", typeof(float));
		FromRotation = CTools.GetQuaternion (info, context, "FromRotation");
		ToRotation = CTools.GetQuaternion (info, context, "ToRotation");
		try {
			ScaleDuration = (float)info.GetValue("ScaleDuration", typeof(float));
		} catch (Exception e) {
			Debug.LogError(e);
			ScaleDuration = 0;
		}
		try {
			FromScale = CTools.GetVector3(info, context, "FromScale");
		} catch (Exception e) {
			Debug.LogError(e);
			FromScale = Vector3.one;
		}
		try {
			ToScale = CTools.GetVector3(info, context, "ToScale");
		} catch (Exception e) {
			Debug.LogError(e);
			ToScale = Vector3.one;
		}
		// Easing is stored as its int value and cast back to the enum here.
		Easing = (iTween.EaseType)info.GetInt32 ("Easing");
		BehaviorType = info.GetInt32("BehaviorType");
		Sound = (CSound)info.GetValue("Sound", typeof(CSound));
	}

	public void GetObjectData (SerializationInfo info, StreamingContext context)
	{
		info.AddValue ("BehaviorName", BehaviorName, typeof(string));
		info.AddValue ("PositionDuration", PositionDuration, typeof(float));
		info.AddValue("Loop", Loop);
		CTools.AddVector3 (info, context, "FromPosition", FromPosition);
		CTools.AddVector3 (info, context, "ToPosition", ToPosition);
		info.AddValue("RotationDuration", RotationDuration);
		CTools.AddQuaternion (info, context, "FromRotation", FromRotation);
		CTools.AddQuaternion (info, context, "ToRotation", ToRotation);
		info.AddValue("ScaleDuration", ScaleDuration);
		CTools.AddVector3 (info, context, "FromScale", FromScale);
		CTools.AddVector3 (info, context, "ToScale", ToScale);
		info.AddValue ("Easing", (int)Easing, typeof(int));
		info.AddValue ("BehaviorType", BehaviorType, typeof(int));
		info.AddValue("Sound", Sound, typeof(CSound));
	}

	/// <summary>
	/// True only when every bit of behavior is set. With BehaviorType 5, ContainsType(4) is true
	/// and ContainsType(2) is false, while ContainsType(NONE) is always true.
	/// </summary>
	public bool ContainsType(int behavior) {
		return ((BehaviorType & behavior) == behavior);
	}

	public void SetSound (string pClipName)
	{
		// An empty clip name clears the sound.
		Sound = (pClipName != string.Empty) ? new CSound (pClipName, false) : null;
	}

	public void PlaySound (bool loop)
	{
		// Plays only when Sound converts to true, and the loop flag is set on the sound before
		// each play.
		if (Sound)
		{
			Sound.Loop = loop;
			Sound.PlayLoop ();
		}
	}

	public void StopSound()
	{
		if (Sound)
		{
			Sound.Stop();
		}
	}

	public static implicit operator bool (CBehavior pBehavior)
	{
		return (pBehavior.BehaviorType != 0);
	}
}
