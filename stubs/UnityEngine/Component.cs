// Stand-in for Unity's Component, Behaviour and MonoBehaviour: scripts with their life cycle, coroutines, Invoke and messages.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject engineOwner;
		internal bool engineAwake, engineStarted;

		public GameObject gameObject { get { return engineOwner; } }
		public Transform transform { get { return engineOwner.transform; } }
		public string tag { get { return engineOwner.tag; } set { engineOwner.tag = value; } }
		public Renderer renderer { get { return engineOwner.renderer; } }
		public Animation animation { get { return engineOwner.animation; } }
		public AudioSource audio { get { return engineOwner.audio; } }
		public Camera camera { get { return engineOwner.GetComponent<Camera>(); } }
		public override string name { get { return engineOwner.name; } set { engineOwner.name = value; } }

		public T GetComponent<T>() where T : Component { return engineOwner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return engineOwner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return engineOwner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { engineOwner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { engineOwner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { engineOwner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { engineOwner.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (engineAwake && engineOwner.activeInHierarchy && this is MonoBehaviour)
					Engine.Call((MonoBehaviour)this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}

		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waiting;
		internal int yieldFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// This stub has only the one-type constructor; Unity's RequireComponent also has constructors
	/// taking two or three types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
