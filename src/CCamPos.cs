/*
 * Stores one recorded camera waypoint: a position, a rotation, a tween duration, and an iTween
 * ease type with a text key for that ease. New instances default to 2 seconds and linear easing,
 * and serialization stores each field under a name prefixed with CamPos_.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[Serializable]
public class CCamPos : ISerializable
{
	/// <summary>
	/// The default tween length in seconds, used for new waypoints and for stored data that lacks a
	/// duration.
	/// </summary>
	public static float DEFAULT_TWEEN_DURATION = 2.0f;

	public Vector3 position { get; set; }

	public Quaternion rotation { get; set; }

	public float tween_duration { get; set; }

	public iTween.EaseType easetype { get; set; }

	public string easetype_key { get; set; }

	public CCamPos()
	{
		position = Vector3.zero;
		rotation = Quaternion.identity;
		tween_duration = DEFAULT_TWEEN_DURATION;
		easetype = iTween.EaseType.linear;
		easetype_key = "Linear";
	}

	public CCamPos (Vector3 pos, Quaternion rot)
	{
		position = pos;
		rotation = rot;
		tween_duration = DEFAULT_TWEEN_DURATION;
		easetype = iTween.EaseType.linear;
		easetype_key = "Linear";
	}

	/// <summary>
	/// Each field is read in its own try block, so a missing or bad entry is logged and replaced by
	/// the constructor default while the other fields still load.
	/// </summary>
	public CCamPos (SerializationInfo info, StreamingContext context)
	{
		try {
			position = CTools.GetVector3 (info, context, "CamPos_position");
		} catch (Exception e) {
			Debug.LogError(e);
			position = Vector3.zero;
		}
		try {
			rotation = CTools.GetQuaternion (info, context, "CamPos_rotation");
		} catch (Exception e) {
			Debug.LogError(e);
			rotation = Quaternion.identity;
		}

		try {
			tween_duration = (float)info.GetValue ("CamPos_tween_duration", typeof(float));
		} catch (Exception e) {
			Debug.LogError(e);
			tween_duration = DEFAULT_TWEEN_DURATION;
		}
		try {
			easetype = (iTween.EaseType)info.GetInt32 ("CamPos_easetype");
		} catch (Exception e) {
			Debug.LogError(e);
			easetype = iTween.EaseType.linear;
		}
		try {
			easetype_key = info.GetString ("CamPos_easetype_key");
		} catch (Exception e) {
			Debug.LogError(e);
			easetype = iTween.EaseType.linear;
			easetype_key = "Linear";
		}
	}

	public void GetObjectData (SerializationInfo info, StreamingContext context)
	{
		CTools.AddVector3 (info, context, "CamPos_position", position);
		CTools.AddQuaternion (info, context, "CamPos_rotation", rotation);
		info.AddValue ("CamPos_tween_duration", tween_duration);
		// The ease type is written as its int value and cast back to the enum when read.
		info.AddValue ("CamPos_easetype", (int)easetype);
		info.AddValue ("CamPos_easetype_key", easetype_key);
	}
}
