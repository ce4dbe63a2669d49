/*
 * Builds Unity AnimationClips from JSON text that describes a clip name, a wrap mode and curves of
 * keyframes. AddClip and MakeClip both deserialize the text into _JClip, make sure the target
 * object has a component of each curve's type, and set one curve per entry. Transform curves are
 * shifted by the object's offset from a root point, so the stored keys act as relative motion.
 * AddClip also registers the clip on the object's Animation component and makes it the default,
 * while MakeClip only returns the clip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class CAnimMaker
{
	/// <summary>
	/// Root point that AddClip subtracts from the object's local position; MakeClip takes its root
	/// point as an argument instead.
	/// </summary>
	static public Vector3 rootPos = new Vector3 (0, 0, 15);
	/// <summary>
	/// Returns null without logging when the JSON is null or empty or has no curves. If a curve's
	/// type names a component the object lacks, that component is added by type name before its
	/// curve is set, so applying a clip can change the object's component set.
	/// </summary>
	static public AnimationClip AddClip (GameObject pGameObject, string pJson)
	{
		if (null == pJson || string.Empty == pJson) {
			return (null);
		}

		_JClip jclip = JsonReader.Deserialize<_JClip> (pJson);

		// Hack...cannot parse empty array or get arraycount via this API
		if (null == jclip.curves || jclip.curves.Length < 1) {
			return (null);
		}

		AnimationClip clip = new AnimationClip ();

		foreach (_JCurve jcurve in jclip.curves) {
			Component com = pGameObject.GetComponent (jcurve.type);
			if (null == com) {
				com = pGameObject.AddComponent (jcurve.type);
			}

			if ("Transform" == jcurve.type) {
				clip.SetCurve (string.Empty, com.GetType (), jcurve.property_name, 
              CreateRelativePositionCurve (pGameObject.transform.localPosition - CAnimMaker.rootPos, jcurve));
			} else {
				clip.SetCurve (string.Empty, com.GetType (), jcurve.property_name, CreateCurve (jcurve));
			}
		}
	
		clip.name = jclip.clipname;
		clip.wrapMode = CreateWrapMode (jclip.wrapmode);

		// An Animation component is created if missing, then the clip is stored under its own name
		// and made the default clip.
		if (null == pGameObject.animation) {
			pGameObject.AddComponent<Animation> ();
		}

		pGameObject.animation.AddClip (clip, clip.name);
		pGameObject.animation.clip = clip;

		return (clip);
	}
		
	/// <summary>
	/// Same conversion as AddClip, but it uses a root point from the caller and logs its failures;
	/// the returned clip is not attached to any Animation component.
	/// </summary>
	public static AnimationClip MakeClip (GameObject pGameObject, string pJson, Vector3 pRootPos)
	{
		if (null == pJson || string.Empty == pJson) {
			Debug.LogError ("ERROR: AnimationData passed is null/empty.");
			return (null);
		}

		_JClip jclip = JsonReader.Deserialize<_JClip> (pJson);

		// Hack...cannot parse empty array or get arraycount via this API
		if (null == jclip.curves || jclip.curves.Length < 1) {
			Debug.LogError ("ERROR: No curves found in animation \"" + jclip.clipname + "\"");
			return (null);
		}

		AnimationClip clip = new AnimationClip ();

		foreach (_JCurve jcurve in jclip.curves) {
			Component com = pGameObject.GetComponent (jcurve.type);
			if (null == com) {
				com = pGameObject.AddComponent (jcurve.type);
			}

			if ("Transform" == jcurve.type) {
				clip.SetCurve (string.Empty, com.GetType (), jcurve.property_name, 
              CreateRelativePositionCurve (pGameObject.transform.localPosition - pRootPos, jcurve));
			} else {
				clip.SetCurve (string.Empty, com.GetType (), jcurve.property_name, CreateCurve (jcurve));
			}
		}
	
		clip.name = jclip.clipname;
		clip.wrapMode = CreateWrapMode (jclip.wrapmode);

		return (clip);
	}
	
	static AnimationCurve CreateCurve (_JCurve jcurve)
	{
		return (new AnimationCurve (CreateKeyframes (jcurve.keys)));
	}
	
	static Keyframe[] CreateKeyframes (_JKeyframe[] jkeys)
	{
		List<Keyframe> keyframes = new List<Keyframe> ();
		
		foreach (_JKeyframe jkey in jkeys) {
			keyframes.Add (new Keyframe (jkey.time, jkey.value, jkey.intangent, jkey.outtangent));
		}
		
		return ((Keyframe[])keyframes.ToArray ());
	}
	
	/// <summary>
	/// Only position axes are offset. With local position (2,0,20) and root (0,0,15) the offset is
	/// (2,0,5), so a key of value 1 on a property containing Position.z becomes 6. Every other
	/// Transform property, rotation included, keeps its stored values.
	/// </summary>
	static AnimationCurve CreateRelativePositionCurve (Vector3 position, _JCurve jcurve)
	{
		AnimationCurve curve;

		Keyframe[] keyframes = null;

		if (jcurve.property_name.Contains ("Position.x")) {
			keyframes = CreateRelativePositionKeyframes (position.x, jcurve.keys);
		} else if (jcurve.property_name.Contains ("Position.y")) {
			keyframes = CreateRelativePositionKeyframes (position.y, jcurve.keys);
		} else if (jcurve.property_name.Contains ("Position.z")) {
			keyframes = CreateRelativePositionKeyframes (position.z, jcurve.keys);
		} else if (jcurve.property_name.Contains ("Rotation.x")) {
			keyframes = CreateKeyframes (jcurve.keys);
		} else {
			keyframes = CreateKeyframes (jcurve.keys);
		}

		curve = new AnimationCurve (keyframes);
		return (curve);
	}
	
	static Keyframe[] CreateRelativePositionKeyframes (float curvalue, _JKeyframe[] jkeys)
	{
		List<Keyframe> keyframes = new List<Keyframe> ();
		
		foreach (_JKeyframe jkey in jkeys) {
			keyframes.Add (new Keyframe (jkey.time, curvalue + jkey.value, jkey.intangent, jkey.outtangent));
		}
		
		return ((Keyframe[])keyframes.ToArray ());
	}
	
	/// <summary>
	/// Unrecognized names and null fall to the default case and give WrapMode.Default.
	/// </summary>
	static WrapMode CreateWrapMode (string pWrapmode)
	{
		switch (pWrapmode) {
		default:
			return (WrapMode.Default);
		case "Once":
			return (WrapMode.Once);
		case "Loop":
			return (WrapMode.Loop);
		case "PingPong":
			return (WrapMode.PingPong);
		case "ClampForever":
			return (WrapMode.ClampForever);
		case "Clamp":
			return (WrapMode.Clamp);
		}
	}
}

/// <summary>
/// Field names of these opt-in classes are the JSON keys; JsonReader fills only the members marked
/// JsonMember.
/// </summary>
[JsonOptIn]
public class _JClip
{
	[JsonMember]
	public string clipname;
	[JsonMember]
	public string wrapmode;
	[JsonMember]
	public _JCurve[] curves;
}

[JsonOptIn]
public class _JCurve
{
  	[JsonMember]
  	public string type;
  	[JsonMember]
  	public string property_name;
  	[JsonMember]
  	public _JKeyframe[] keys;
}

[JsonOptIn]
public class _JKeyframe
{
  	[JsonMember]
  	public float time;
  	[JsonMember]
  	public float value;
  	[JsonMember]
  	public float intangent;
  	[JsonMember]
  	public float outtangent;
}
