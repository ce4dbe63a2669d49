// Stand-in for Unity's WWW (file:// and http(s):// through HttpClient, whose proxy comes from the environment), WWWForm and AssetBundle, in the plain JSON bundle format of the design: {"mainAsset": NAME, "assets": {NAME: ASSET}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string url;
		byte[] data;
		string failure;
		AssetBundle bundle;

		public WWW(string url) : this(url, null) { }

		WWW(byte[] cachedData, string url)
		{
			this.url = url;
			data = cachedData;
		}

		/// <summary>A web request is made at once, so that runs repeat: the answer is there on the next frame.</summary>
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else failure = "Couldn't open file " + path;
				return;
			}
			try
			{
				using (HttpClient client = new HttpClient())
				using (HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (form != null) request.Content = form.Content();
					HttpResponseMessage response = client.Send(request);
					using (MemoryStream body = new MemoryStream())
					{
						response.Content.ReadAsStream().CopyTo(body);
						data = body.ToArray();
					}
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = (e.InnerException ?? e).Message;
			}
		}

		/// <summary>A bundle kept on the device per URL and version: a later call reads it from there instead of the network.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string cached;
			using (var md5 = System.Security.Cryptography.MD5.Create())
				cached = Path.Combine(Application.temporaryCachePath, "www", BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "") + "-" + version);
			if (File.Exists(cached)) return new WWW(File.ReadAllBytes(cached), url);
			WWW www = new WWW(url);
			if (www.failure == null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(cached));
				File.WriteAllBytes(cached, www.data);
				// Caching a bundle takes the device a frame for each kilobyte.
				www.startFrame = Time.frameCount;
				www.frames = Math.Max(1, www.data.Length / 1024);
			}
			return www;
		}

		int startFrame, frames;

		public bool isDone { get { return Time.frameCount - startFrame >= frames; } }
		public float progress { get { return frames == 0 ? 1 : Math.Min(1f, (Time.frameCount - startFrame) / (float)frames); } }
		public string error { get { return failure; } }
		public int size { get { return data == null ? 0 : data.Length; } }
		public string text { get { return data == null ? string.Empty : new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && data != null && isDone) bundle = AssetBundle.Read(data, url);
				return bundle;
			}
		}

		/// <summary>A WAV's length comes from its header; any other sound gets a nominal five seconds.</summary>
		public AudioClip audioClip
		{
			get
			{
				if (data == null) return null;
				float length = 5;
				if (data.Length > 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && Encoding.ASCII.GetString(data, 8, 4) == "WAVE")
					length = (data.Length - 44) / (float)BitConverter.ToInt32(data, 28);
				return new AudioClip { name = Path.GetFileNameWithoutExtension(new Uri(url).LocalPath), length = length };
			}
		}

		public void Dispose() { }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();

		/// <summary>
		/// Only a field name and its bytes are taken, and the part is sent as fieldName.dat;
		/// Unity's AddBinaryData also takes an optional file name and MIME type.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents) { files.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }

		/// <summary>Fields alone are url-encoded; with binary data the form is multipart, as Unity sends it.</summary>
		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields) content.Add(new StringContent(f.Value), f.Key);
			foreach (KeyValuePair<string, byte[]> f in files) content.Add(new ByteArrayContent(f.Value), f.Key, f.Key + ".dat");
			return content;
		}
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, JsonElement> assets = new Dictionary<string, JsonElement>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		string main;

		/// <summary>The bundles loaded and not yet unloaded: Application.LoadLevelAdditive finds the scenes they hold.</summary>
		internal static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();

		internal static AssetBundle Read(byte[] data, string url)
		{
			try
			{
				JsonElement root = JsonDocument.Parse(data).RootElement;
				AssetBundle b = new AssetBundle { name = url, main = root.GetProperty("mainAsset").GetString() };
				foreach (JsonProperty p in root.GetProperty("assets").EnumerateObject()) b.assets[p.Name] = p.Value;
				loadedBundles.Add(b);
				return b;
			}
			catch (Exception e)
			{
				Debug.LogError("The asset bundle '" + url + "' can't be loaded: " + e.Message);
				return null;
			}
		}

		public Object mainAsset { get { return Load(main); } }

		public Object Load(string assetName)
		{
			Object o;
			if (assetName == null || !assets.ContainsKey(assetName)) return null;
			if (!loaded.TryGetValue(assetName, out o))
			{
				bool making = Engine.makingAssets;
				Engine.makingAssets = true;
				try
				{
					loaded[assetName] = o = Make(assets[assetName], assetName);
				}
				finally
				{
					Engine.makingAssets = making;
				}
			}
			return o;
		}

		public Object[] LoadAll() { return assets.Keys.Select(Load).ToArray(); }

		public Object Load(string assetName, Type type)
		{
			Object o = Load(assetName);
			return type.IsInstanceOfType(o) ? o : null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in loaded.Values) Engine.DestroyNow(o);
			loadedBundles.Remove(this);
			destroyed = true;
		}

		/// <summary>A scene asset, {"type": "Scene", "objects": [GameObject…]}, made into the scene's objects.</summary>
		internal static bool AddScene(string sceneName)
		{
			foreach (AssetBundle b in loadedBundles.ToArray())
			{
				JsonElement scene;
				if (!b.assets.TryGetValue(sceneName, out scene) || Str(scene, "type", "") != "Scene") continue;
				foreach (JsonElement o in scene.GetProperty("objects").EnumerateArray()) b.MakeObject(o, null);
				return true;
			}
			return false;
		}

		static float[] Numbers(JsonElement e) { return e.EnumerateArray().Select(x => x.GetSingle()).ToArray(); }

		static string Str(JsonElement e, string key, string fallback)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) ? v.GetString() : fallback;
		}

		static float Num(JsonElement e, string key, float fallback)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) ? v.GetSingle() : fallback;
		}

		Object Make(JsonElement e, string assetName)
		{
			switch (Str(e, "type", "GameObject"))
			{
				case "TextAsset":
					JsonElement b64;
					byte[] raw = e.TryGetProperty("bytes", out b64) ? Convert.FromBase64String(b64.GetString()) : Encoding.UTF8.GetBytes(Str(e, "text", ""));
					return new TextAsset { name = assetName, bytes = raw, text = Encoding.UTF8.GetString(raw) };
				case "Material": return MakeMaterial(e.GetProperty("color"), assetName);
				case "AudioClip": return new AudioClip { name = assetName, length = Num(e, "length", 5) };
				case "AnimationClip": return new AnimationClip { name = assetName, length = Num(e, "length", 1) };
				case "Texture2D": return new Texture2D((int)Num(e, "width", 64), (int)Num(e, "height", 64)) { name = assetName };
				case "RuntimeAnimatorController": return new RuntimeAnimatorController { name = assetName };
				case "Avatar": return new Avatar { name = assetName, isHuman = Str(e, "rig", "") == "Humanoid" };
				default: return MakeObject(e, null);
			}
		}

		static Material MakeMaterial(JsonElement color, string materialName)
		{
			float[] c = Numbers(color);
			return new Material(Shader.Find("Diffuse")) { name = materialName, color = new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1) };
		}

		readonly List<KeyValuePair<Component, JsonProperty>> pending = new List<KeyValuePair<Component, JsonProperty>>();

		/// <summary>A GameObject with its transform, components and children, as a prefab outside the scene; fields are set once the whole tree is made.</summary>
		internal GameObject MakeObject(JsonElement e, Transform parent)
		{
			GameObject go = MakeTree(e, parent);
			if (parent == null)
			{
				// A field that names another GameObject asset loads it here with pending lists of its own.
				KeyValuePair<Component, JsonProperty>[] own = pending.ToArray();
				pending.Clear();
				foreach (KeyValuePair<Component, JsonProperty> p in own) Assign(p.Key, p.Value);
			}
			return go;
		}

		GameObject MakeTree(JsonElement e, Transform parent)
		{
			GameObject go = new GameObject(Str(e, "name", "GameObject"));
			go.tag = Str(e, "tag", go.tag);
			go.transform.SetParent(parent, false);
			JsonElement v;
			if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Value(typeof(Vector3), v);
			if (e.TryGetProperty("rotation", out v)) go.transform.localRotation = Quaternion.Euler((Vector3)Value(typeof(Vector3), v));
			if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Value(typeof(Vector3), v);
			if (e.TryGetProperty("active", out v)) go.selfActive = v.GetBoolean();
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type type = Engine.FindType(Str(c, "type", ""));
					if (type == null)
					{
						Debug.LogWarning("The referenced script on this Behaviour (Game Object '" + go.name + "') is missing!");
						continue;
					}
					Component component = go.GetComponent(type) is Transform ? go.transform : go.AddComponent(type);
					foreach (JsonProperty p in c.EnumerateObject().Where(p => p.Name != "type"))
						pending.Add(new KeyValuePair<Component, JsonProperty>(component, p));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) MakeTree(child, go.transform);
			return go;
		}

		void Assign(Component component, JsonProperty p)
		{
			Animation animation = component as Animation;
			if (animation != null && p.Name == "clips")
			{
				foreach (JsonElement c in p.Value.EnumerateArray())
					animation.Add(new AnimationClip { name = Str(c, "name", "clip"), length = Num(c, "length", 1),
						wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), Str(c, "wrapMode", "Default")) });
				return;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = component.GetType().GetField(p.Name, flags);
			PropertyInfo prop = f == null ? component.GetType().GetProperty(p.Name, flags) : null;
			Type type = f != null ? f.FieldType : prop != null ? prop.PropertyType : null;
			if (type == null)
			{
				Debug.LogWarning("No field " + p.Name + " on " + component.GetType().Name);
				return;
			}
			object value = p.Value.ValueKind == JsonValueKind.String && p.Value.GetString().StartsWith("./") ? Child(component, type, p.Value.GetString().Substring(2)) : Value(type, p.Value);
			if (f != null) f.SetValue(component, value); else prop.SetValue(component, value);
		}

		/// <summary>"./path" names a child of the component's object: the GameObject, or its component of the field's type.</summary>
		static object Child(Component component, Type type, string path)
		{
			Transform t = component.transform.FindChild(path);
			if (t == null) return null;
			return type == typeof(GameObject) ? (object)t.gameObject : type == typeof(Transform) ? t : t.gameObject.GetComponent(type);
		}

		object Value(Type type, JsonElement v)
		{
			if (type == typeof(string)) return v.GetString();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsEnum) return Enum.Parse(type, v.GetString());
			if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
			if (type == typeof(Material) && v.ValueKind == JsonValueKind.Array) return MakeMaterial(v, "Material");
			if (type == typeof(Shader)) return Shader.Find(v.GetString());
			if (typeof(Object).IsAssignableFrom(type) && v.ValueKind == JsonValueKind.String) return Load(v.GetString());
			if (type.IsArray)
			{
				JsonElement[] items = v.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Value(type.GetElementType(), items[i]), i);
				return a;
			}
			float[] n = Numbers(v);
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			throw new NotSupportedException("A bundle value of type " + type.Name);
		}
	}
}
