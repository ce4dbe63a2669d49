// Stand-in for Unity's Animation and AudioSource: clips and sounds that play for their length in player time; nothing is evaluated or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public enum AnimationPlayMode { Stop, Queue, Mix }

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
	}

	/// <summary>Curves are kept by component type and property, not evaluated; a clip's length is its last key's time.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves[relativePath + ":" + type.Name + "." + propertyName] = curve;
			foreach (Keyframe k in curve.keys) length = Math.Max(length, k.time);
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal float startedAt = -1;
		public float speed = 1;
		public float length { get { return clip.length; } }

		/// <summary>The time into the clip, following player time while it plays.</summary>
		public float time
		{
			get { return startedAt < 0 ? 0 : (Time.time - startedAt) * speed; }
			set { startedAt = Time.time - value / (speed == 0 ? 1 : speed); }
		}

		internal bool looping { get { return clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong || clip.wrapMode == WrapMode.ClampForever; } }

		/// <summary>Playing, or queued to play, until its end.</summary>
		internal bool playing { get { return startedAt >= 0 && (looping || time < clip.length); } }

		internal float end { get { return looping ? float.MaxValue : startedAt + clip.length / (speed == 0 ? 1 : speed); } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true, animatePhysics;

		/// <summary>The clips the object was made with, as its bundle lists them.</summary>
		internal void Add(AnimationClip c) { states[c.name] = new AnimationState { clip = c }; if (clip == null) clip = c; }

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }

		public void AddClip(AnimationClip c, string name)
		{
			c.name = name;
			Add(c);
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState other in states.Values) other.startedAt = -1;
			if (s.clip.wrapMode == WrapMode.Default) s.clip.wrapMode = wrapMode;
			s.time = 0;
			return true;
		}

		/// <summary>Starts the clip once the ones playing now have ended.</summary>
		public AnimationState PlayQueued(string name)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			float end = states.Values.Where(o => o.playing && o != s).Select(o => o.end).DefaultIfEmpty(Time.time).Max();
			s.startedAt = end;
			return s;
		}

		public void Stop() { foreach (AnimationState s in states.Values) s.startedAt = -1; }

		// Nothing is posed: there is no mesh to sample.
		public void Sample() { }
	}

	public class AudioClip : Object
	{
		public float length;
		public bool isReadyToPlay { get { return true; } }
	}

	public class AudioSource : Behaviour
	{
		float startedAt = -1;
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1, minDistance = 1, maxDistance = 500, spread;

		/// <summary>True while the clip lasts in player time, or for ever when it loops.</summary>
		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); } }

		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1; }
	}
}
