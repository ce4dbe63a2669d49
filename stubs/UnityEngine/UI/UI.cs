// Stand-in for Unity's uGUI (UnityEngine.UI, EventSystems, Events): components that hold what they are given, events the player's button and toggle commands raise, and no layout.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();

		public void AddListener(Action call) { listeners.Add(call); }
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> listeners = new List<Action<T>>();

		public void AddListener(Action<T> call) { listeners.Add(call); }
		public void Invoke(T value) { foreach (Action<T> a in listeners.ToArray()) a(value); }
	}
}

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class RectTransform : Component
	{
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite, overrideSprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public readonly UnityEvent onClick = new UnityEvent();
	}

	public class ToggleGroup : Behaviour
	{
	}

	public class Toggle : Behaviour
	{
		bool on;
		public ToggleGroup group;
		public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		/// <summary>A change raises onValueChanged; turning one on turns the others of its group off.</summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (on && group != null)
					foreach (Toggle t in Engine.Components<Toggle>())
						if (t != this && t.group == group) t.isOn = false;
				onValueChanged.Invoke(on);
			}
		}
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition;
	}

	public static class LayoutRebuilder
	{
		// There is no layout to rebuild: nothing is drawn.
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}
}
