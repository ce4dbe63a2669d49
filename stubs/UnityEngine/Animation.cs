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

	/// <summary>A clip's state: its time runs with player time at its speed while it plays, backwards too; a clip that reaches its end stops and rewinds.</summary>
	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool enabled;
		float baseTime, baseAt, rate = 1;

		public float length { get { return clip.length; } }

		public float speed
		{
			get { return rate; }
			set { baseTime = time; baseAt = Time.time; rate = value; }
		}

		public float time
		{
			get { return enabled ? baseTime + (Time.time - baseAt) * rate : baseTime; }
			set { baseTime = value; baseAt = Time.time; }
		}

		internal bool looping { get { return clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong || clip.wrapMode == WrapMode.ClampForever; } }

		/// <summary>Playing, or queued to play, until its end.</summary>
		internal bool playing
		{
			get
			{
				if (!enabled) return false;
				if (looping || Time.time < baseAt || (rate >= 0 ? time < clip.length : time > 0)) return true;
				Stop();
				return false;
			}
		}

		internal float end { get { return looping ? float.MaxValue : baseAt + (rate >= 0 ? clip.length - baseTime : baseTime) / Math.Max(Math.Abs(rate), 1e-6f); } }

		internal void Start(float at)
		{
			enabled = true;
			baseAt = at;
		}

		internal void Stop()
		{
			enabled = false;
			baseTime = 0;
		}
	}

	public class Animation : Behaviour
	{
		// The clips are copied with the object; each copy plays them with states of its own.
		readonly List<AnimationClip> clipList = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> stateTable;
		public AnimationClip clip;

		Dictionary<string, AnimationState> states
		{
			get
			{
				if (stateTable == null)
				{
					stateTable = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clipList) stateTable[c.name] = new AnimationState { clip = c };
				}
				return stateTable;
			}
		}
		WrapMode mode;

		/// <summary>As in Unity, setting it sets every state's wrap mode.</summary>
		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in states.Values) s.clip.wrapMode = value; }
		}
		public bool playAutomatically = true, animatePhysics;

		/// <summary>The clips the object was made with, as its bundle lists them.</summary>
		internal void Add(AnimationClip c)
		{
			clipList.Add(c);
			states[c.name] = new AnimationState { clip = c };
			if (clip == null) clip = c;
		}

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

		/// <summary>Stops the other clips and plays this one from the time its state holds.</summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState other in states.Values) if (other != s) other.Stop();
			if (s.clip.wrapMode == WrapMode.Default) s.clip.wrapMode = wrapMode;
			if (!s.playing) s.Start(Time.time);
			return true;
		}

		public bool Play(string name, AnimationPlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			if (!s.playing) s.Start(Time.time);
			return true;
		}

		/// <summary>Starts the clip once the ones playing now have ended.</summary>
		public AnimationState PlayQueued(string name)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			float end = states.Values.Where(o => o.playing && o != s).Select(o => o.end).DefaultIfEmpty(Time.time).Max();
			s.time = 0;
			s.Start(end);
			return s;
		}

		public void Stop() { foreach (AnimationState s in states.Values) s.Stop(); }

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
