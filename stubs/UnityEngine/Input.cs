// Stand-in for Unity's Input: the mouse, one touch and keys, as the console player sets them frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32,
		Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		O = 111, T = 116,
		Keypad1 = 257, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
	}

	public static class Input
	{
		internal static bool mouseHeld;
		static bool mouseDown, mouseUp;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static LocationService location { get; private set; } = new LocationService();

		/// <summary>
		/// Only button 0 is tracked, so every other button always reads false, unlike Unity, which
		/// also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		/// <summary>The pointer for the next frame, at a point whose y runs up from the bottom, as in Unity.</summary>
		internal static void Pointer(Vector2 point, TouchPhase phase)
		{
			mousePosition = point;
			mouseDown = phase == TouchPhase.Began;
			mouseUp = phase == TouchPhase.Ended;
			mouseHeld = !mouseUp;
			current = new[] { new Touch { position = point, phase = phase } };
		}

		internal static void Key(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else if (held.Remove(key)) up.Add(key);
		}

		/// <summary>What lasts one frame ends with it.</summary>
		internal static void EndFrame()
		{
			mouseDown = mouseUp = false;
			up.Clear();
			if (!mouseHeld) current = new Touch[0];
			else if (current.Length > 0 && current[0].phase != TouchPhase.Ended)
				current = new[] { new Touch { position = current[0].position, phase = TouchPhase.Stationary } };
		}

		internal static void Reset()
		{
			mouseHeld = mouseDown = mouseUp = false;
			held.Clear();
			up.Clear();
			current = new Touch[0];
			mousePosition = Vector3.zero;
			location = new LocationService();
		}
	}
}
