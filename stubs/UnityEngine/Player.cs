// Stand-in for the Unity player on a device: the scene registry and a console that steps frames and shows the screen on commands read from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static int shown;

		/// <summary>Every log line and opened URL of the run, in order.</summary>
		public static readonly List<string> Log = new List<string>();

		public static bool HasQuit { get; private set; }

		/// <summary>A builder creates the GameObjects, components and references that the scene holds.</summary>
		public static void Register(string scene, Action build) { scenes[scene] = build; }

		internal static void Write(string kind, object message) { Log.Add(kind + ": " + message); }

		/// <summary>Starts the program afresh: an empty world, PlayerPrefs from disk, the scene and its first frame.</summary>
		public static void Start(string scene)
		{
			Engine.Reset();
			Input.Reset();
			Log.Clear();
			shown = 0;
			HasQuit = Application.quitting = Handheld.indicator = false;
			QCARManager.Reset();
			AssetBundle.loadedBundles.Clear();
			MNP.Reset();
			Application.loadedLevelName = null;
			PlayerPrefs.Load();
			LoadScene(scene, false);
			Frames(1);
		}

		internal static void LoadScene(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build) && additive)
				build = () => AssetBundle.AddScene(name);
			if (build == null)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
				foreach (GameObject go in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToArray())
					Engine.DestroyNow(go);
			int first = Engine.objects.Count;
			Engine.loading = true;
			try
			{
				build();
			}
			finally
			{
				Engine.loading = false;
			}
			if (!additive) Application.loadedLevelName = name;
			foreach (GameObject go in Engine.objects.Skip(first).Where(g => g.transform.parent == null).ToArray())
				Engine.Wake(go);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !HasQuit; i++)
			{
				Engine.Frame();
				if (Application.quitting) Quit();
				// Work the app hands to other threads, such as a WebClient download, gets real time to go on.
				System.Threading.Thread.Sleep(1);
			}
		}

		/// <summary>OnApplicationQuit for every script, everything destroyed, then PlayerPrefs saved.</summary>
		static void Quit()
		{
			foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy).ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb) Engine.Call(mb, "OnApplicationQuit");
			foreach (GameObject go in Engine.objects.Where(g => g.transform.parent == null).ToArray())
				Engine.DestroyNow(go);
			PlayerPrefs.Save();
			HasQuit = true;
		}

		/// <summary>Runs the scene and the commands read from input until quit or the end of input.</summary>
		public static int Run(string scene, TextReader input, TextWriter output)
		{
			Start(scene);
			string line;
			while (!HasQuit && (line = input.ReadLine()) != null)
				Execute(line, output);
			if (!HasQuit) Execute("quit", output);
			return 0;
		}

		public static void Execute(string line, TextWriter output)
		{
			string[] w = System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
			if (w.Length == 0) return;
			try
			{
				switch (w[0])
				{
					case "frames": Frames(int.Parse(w[1])); break;
					case "wait": Frames((int)Math.Round(Number(w[1]) / Time.step)); break;
					case "screen": output.Write(Screen()); break;
					case "tree": output.Write(Tree(w.Length > 1 ? w[1] : null)); break;
					case "click":
						Pointer(Number(w[1]), Number(w[2]), TouchPhase.Began);
						Pointer(Number(w[1]), Number(w[2]), TouchPhase.Ended);
						break;
					case "drag":
						Pointer(Number(w[1]), Number(w[2]), TouchPhase.Began);
						for (int i = 1; i <= 10; i++)
							Pointer(Number(w[1]) + (Number(w[3]) - Number(w[1])) * i / 10, Number(w[2]) + (Number(w[4]) - Number(w[2])) * i / 10, TouchPhase.Moved);
						Pointer(Number(w[3]), Number(w[4]), TouchPhase.Ended);
						break;
					case "key":
						KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
						Input.Key(key, true);
						Frames(1);
						Input.Key(key, false);
						Frames(1);
						break;
					case "send":
						GameObject target = Resolve(w[1]);
						if (target == null) output.WriteLine("no object " + w[1]);
						else
						{
							target.SendMessage(w[2], w.Length > 3 ? Argument(string.Join(" ", w.Skip(3))) : null);
							Frames(1);
						}
						break;
					case "press":
						GUI.pressName = w[1];
						GUI.pressIndex = w.Length > 2 ? int.Parse(w[2]) - 1 : 0;
						Frames(1);
						if (GUI.pressName != null) output.WriteLine("no control " + w[1] + " on the screen");
						GUI.pressName = null;
						break;
					case "track":
						output.Write(Line(TrackableBehaviour.Track(w[1], w[2] == "found")));
						Frames(1);
						break;
					case "dialog":
						output.Write(Line(MNP.Answer(int.Parse(w[1]))));
						Frames(1);
						break;
					case "button":
						UI.Button button = Active<UI.Button>(w[1], output);
						if (button != null) Handle(button.onClick.Invoke);
						OverUI();
						break;
					case "toggle":
						UI.Toggle toggle = Active<UI.Toggle>(w[1], output);
						if (toggle != null) Handle(() => toggle.isOn = w[2] == "on");
						OverUI();
						break;
					case "type" when w[1].StartsWith("#"):
						GUI.typeIndex = int.Parse(w[1].Substring(1));
						GUI.typeText = string.Join(" ", w.Skip(2));
						Frames(1);
						if (GUI.typeText != null) output.WriteLine("no text field " + w[1] + " on the screen");
						GUI.typeText = null;
						break;
					case "type":
						UI.InputField field = Active<UI.InputField>(w[1], output);
						if (field != null) field.text = string.Join(" ", w.Skip(2));
						OverUI();
						break;
					case "scene":
						Application.LoadLevel(w[1]);
						Frames(1);
						break;
					case "quit":
						Application.Quit();
						Frames(1);
						break;
					default: output.WriteLine("unknown command: " + w[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				output.WriteLine("bad command: " + line + " (" + e.Message + ")");
			}
		}

		/// <summary>The component on the object at PATH, if the object is active, as the user can only reach what is shown.</summary>
		static T Active<T>(string path, TextWriter output) where T : Component
		{
			GameObject go = Resolve(path);
			T c = go == null ? null : go.GetComponent<T>();
			if (c == null) output.WriteLine("no " + typeof(T).Name + " " + path);
			else if (!go.activeInHierarchy) output.WriteLine(path + " is not active");
			else return c;
			return null;
		}

		/// <summary>The path `button` and the others take: a name shared by siblings gets its number.</summary>
		static string Path(Transform t)
		{
			Transform[] same = (t.parent == null ? Engine.objects.Where(g => g.transform.parent == null).Select(g => g.transform) : t.parent.children).Where(c => c.name == t.name).ToArray();
			return (t.parent == null ? "" : Path(t.parent)) + "/" + t.name + (same.Length > 1 ? "[" + (Array.IndexOf(same, t) + 1) + "]" : "");
		}

		/// <summary>The active uGUI parts, with what each holds.</summary>
		static void DescribeUI(StringBuilder sb)
		{
			foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy))
				foreach (Component c in go.components)
				{
					string p = Path(go.transform);
					if (c is CanvasGroup) sb.AppendFormat(CultureInfo.InvariantCulture, "canvas {0} alpha {1:0.##}\n", p, ((CanvasGroup)c).alpha);
					else if (c is UI.Text) sb.Append("text ").Append(p).Append(" \"").Append(((UI.Text)c).text).Append("\"\n");
					else if (c is UI.Button) sb.Append("button ").Append(p).Append('\n');
					else if (c is UI.Toggle) sb.Append("toggle ").Append(p).Append(((UI.Toggle)c).isOn ? " on\n" : " off\n");
					else if (c is UI.InputField) sb.Append("field ").Append(p).Append(" \"").Append(((UI.InputField)c).text).Append("\"\n");
					else if (c is UI.Image)
					{
						UI.Image i = (UI.Image)c;
						Sprite sprite = i.overrideSprite ?? i.sprite;
						sb.AppendFormat(CultureInfo.InvariantCulture, "image {0} {1}fill {2:0.##}\n", p, sprite != null ? sprite.name + " " : "", i.fillAmount);
					}
					else if (c is Animator && ((Animator)c).state != null) sb.Append("animator ").Append(p).Append(' ').Append(((Animator)c).state).Append('\n');
				}
		}

		static string Line(string message) { return message == null ? string.Empty : message + "\n"; }

		/// <summary>A uGUI event reaching its handlers: an exception is logged, as Unity does, and the run goes on.</summary>
		static void Handle(Action uiEvent)
		{
			try
			{
				uiEvent();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>A frame with the pointer on the uGUI object the command reached.</summary>
		static void OverUI()
		{
			EventSystems.EventSystem.pointerOverUI = true;
			Frames(1);
			EventSystems.EventSystem.pointerOverUI = false;
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static object Argument(string s)
		{
			int i;
			float f;
			bool b;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			if (bool.TryParse(s, out b)) return b;
			return s;
		}

		/// <summary>Screen points have y running down from the top, as GUI rects do.</summary>
		static void Pointer(float x, float y, TouchPhase phase)
		{
			Input.Pointer(new Vector2(x, UnityEngine.Screen.height - y), phase);
			Frames(1);
		}

		/// <summary>An object by path from the root, inactive ones too; NAME[N] is the Nth of the siblings so named.</summary>
		static GameObject Resolve(string path)
		{
			IEnumerable<Transform> level = Engine.objects.Where(g => g.transform.parent == null).Select(g => g.transform);
			Transform t = null;
			foreach (string part in path.Trim('/').Split('/'))
			{
				var m = System.Text.RegularExpressions.Regex.Match(part, @"^(.*)\[(\d+)\]$");
				string name = m.Success ? m.Groups[1].Value : part;
				t = level.Where(c => c.name == name).Skip(m.Success ? int.Parse(m.Groups[2].Value) - 1 : 0).FirstOrDefault();
				if (t == null) return null;
				level = t.children;
			}
			return t.gameObject;
		}

		/// <summary>What the frame shows, and what was logged or opened since the last look.</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.InvariantCulture, "--- frame {0} ({1:F2} s), scene {2}, screen {3}x{4}{5} ---\n", Time.frameCount, Time.time,
				Application.loadedLevelName ?? "(none)", UnityEngine.Screen.width, UnityEngine.Screen.height, HasQuit ? ", quit" : "");
			if (Handheld.indicator) sb.Append("activity indicator\n");
			foreach (string control in GUI.controls) sb.Append(control).Append('\n');
			DescribeUI(sb);
			sb.Append(MNP.Describe()).Append(QCARManager.Describe());
			foreach (string l in Log.Skip(shown)) sb.Append(l).Append('\n');
			shown = Log.Count;
			return sb.ToString();
		}

		public static string Tree(string path)
		{
			var sb = new StringBuilder();
			GameObject top = path == null ? null : Resolve(path);
			if (path != null && top == null) return "no object " + path + "\n";
			foreach (GameObject go in top != null ? new[] { top } : Engine.objects.Where(g => g.transform.parent == null).ToArray())
				Describe(go.transform, 0, sb);
			return sb.ToString();
		}

		static string Format(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", v.x, v.y, v.z); }

		static void Describe(Transform t, int depth, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			sb.Append(' ', depth * 2).Append(go.name).Append(go.activeInHierarchy ? "" : " (inactive)")
				.Append(" pos ").Append(Format(t.localPosition)).Append(" rot ").Append(Format(t.localRotation.eulerAngles)).Append(" scale ").Append(Format(t.localScale)).Append(" [")
				.Append(string.Join(", ", go.components.Where(c => !(c is Transform)).Select(Detail)))
				.Append("]\n");
			foreach (Transform child in t.children) Describe(child, depth + 1, sb);
		}

		/// <summary>A component's name, with what the screen would show of it: off, colour, texture, shadows, text.</summary>
		static string Detail(Component c)
		{
			Renderer r = c as Renderer;
			GUIText text = c as GUIText;
			List<string> parts = new List<string>();
			if (c is Behaviour && !((Behaviour)c).enabled || r != null && !r.enabled || c is Collider && !((Collider)c).enabled) parts.Add("disabled");
			if (r != null && r.sharedMaterial != null && !(r is LineRenderer))
			{
				Color m = r.sharedMaterial.color;
				parts.Add("colour " + Format(new Vector3(m.r, m.g, m.b)) + (m.a < 1 ? " alpha " + m.a.ToString("0.##", CultureInfo.InvariantCulture) : ""));
				if (r.sharedMaterial.mainTexture) parts.Add("texture " + r.sharedMaterial.mainTexture.name);
			}
			if (r is LineRenderer) parts.Add("width " + ((LineRenderer)r).startWidth.ToString("0.###", CultureInfo.InvariantCulture));
			if (r != null && !r.castShadows) parts.Add("casts no shadow");
			if (r != null && !r.receiveShadows) parts.Add("receives no shadow");
			if (c is TextMesh) parts.Add("\"" + ((TextMesh)c).text + "\"");
			if (text != null)
			{
				Vector3 p = text.transform.position;
				parts.Add("\"" + text.text + "\" at " + Format(new Vector3(p.x * UnityEngine.Screen.width + text.pixelOffset.x, p.y * UnityEngine.Screen.height + text.pixelOffset.y, 0)));
			}
			return c.GetType().Name + (parts.Count > 0 ? " (" + string.Join(", ", parts) + ")" : "");
		}
	}
}
