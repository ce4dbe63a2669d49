// Stand-in for Stan's Assets Mobile Native Pop-ups and its event layer (UnionAssets.FLE): the preloader, dialogs and messages show on the player's screen and wait for the player's `dialog N`.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public const string COMPLETE = "complete";

		public EventDispatcher dispatcher { get; internal set; }
		public object data { get; internal set; }
	}

	public class EventDispatcher
	{
		readonly List<KeyValuePair<string, Action<CEvent>>> listeners = new List<KeyValuePair<string, Action<CEvent>>>();

		public void addEventListener(string eventName, Action<CEvent> handler) { listeners.Add(new KeyValuePair<string, Action<CEvent>>(eventName, handler)); }

		public void removeEventListener(string eventName, Action<CEvent> handler)
		{
			listeners.RemoveAll(l => l.Key == eventName && l.Value == handler);
		}

		internal void dispatch(string eventName, object data)
		{
			foreach (KeyValuePair<string, Action<CEvent>> l in listeners.Where(l => l.Key == eventName).ToArray())
				l.Value(new CEvent { dispatcher = this, data = data });
		}
	}
}

public static class MNP
{
	internal static string preloader;
	/// <summary>The open dialogs and messages, each with what it shows.</summary>
	internal static readonly List<KeyValuePair<EventDispatcher, string>> popups = new List<KeyValuePair<EventDispatcher, string>>();

	public static void ShowPreloader(string title, string message) { preloader = (title + " " + message).Trim(); }
	public static void HidePreloader() { preloader = null; }

	/// <summary>What the screen shows of the native pop-ups.</summary>
	internal static string Describe()
	{
		var sb = new StringBuilder();
		if (preloader != null) sb.Append("preloader: ").Append(preloader).Append('\n');
		foreach (KeyValuePair<EventDispatcher, string> p in popups) sb.Append(p.Value).Append('\n');
		return sb.ToString();
	}

	/// <summary>The player's `dialog N`: the first open dialog or message closes with button N.</summary>
	internal static string Answer(int button)
	{
		if (popups.Count == 0) return "no dialog is open";
		EventDispatcher d = popups[0].Key;
		popups.RemoveAt(0);
		d.dispatch(CEvent.COMPLETE, button);
		return null;
	}

	internal static void Reset()
	{
		preloader = null;
		popups.Clear();
	}
}

/// <summary>A two-button dialog; button 0 is the first (yes), 1 the second.</summary>
public class MobileNativeDialog : EventDispatcher
{
	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		MNP.popups.Add(new KeyValuePair<EventDispatcher, string>(this, "dialog: " + title + ": " + message + " [0: " + yes + "] [1: " + no + "]"));
	}
}

/// <summary>A message with one button, 0 (OK).</summary>
public class MobileNativeMessage : EventDispatcher
{
	public MobileNativeMessage(string title, string message)
	{
		MNP.popups.Add(new KeyValuePair<EventDispatcher, string>(this, "message: " + title + ": " + message + " [0: Ok]"));
	}
}
