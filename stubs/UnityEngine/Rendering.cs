// Stand-in for Unity's look and physics parts, with no renderer behind them: textures, materials, renderers, meshes, colliders, raycasts and cameras.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary>Decodes a PNG or JPG, taking its size.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = image.Width;
				height = image.Height;
				pixels = image.Data;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public byte[] EncodeToJPG()
		{
			using (var stream = new System.IO.MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
				return stream.ToArray();
			}
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;

		public Material(Shader shader) { name = shader.name; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			color = mat.color;
			mainTexture = mat.mainTexture;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true, receiveShadows = true;
		public Material[] sharedMaterials = { new Material(Shader.Find("Diffuse")) };

		public Material sharedMaterial { get { return sharedMaterials.FirstOrDefault(); } set { sharedMaterials = new[] { value }; } }

		/// <summary>As in Unity, the first use gives the renderer its own copies of its materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!ownMaterials)
				{
					sharedMaterials = sharedMaterials.Select(m => m == null ? null : (Material)Instantiate(m)).ToArray();
					ownMaterials = true;
				}
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				ownMaterials = true;
			}
		}

		bool ownMaterials;

		public Material material
		{
			get { return materials.FirstOrDefault(); }
			set { materials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Holds its points and width; nothing is drawn.</summary>
	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		internal float startWidth, endWidth;
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	/// <summary>A screen text at its object's viewport position (x and y from 0 to 1) plus a pixel offset.</summary>
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;

		/// <summary>Whether a screen point (y up) lies on the text, taken as 10 pixels a character wide and 20 high.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			float x = transform.position.x * Screen.width + pixelOffset.x, y = transform.position.y * Screen.height + pixelOffset.y;
			return screenPosition.x >= x && screenPosition.x <= x + 10 * text.Length && screenPosition.y >= y - 20 && screenPosition.y <= y;
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Mesh : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>The hit distance along a ray given in this collider's local space, or -1.</summary>
		internal virtual float Hit(Vector3 origin, Vector3 dir) { return -1; }

		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

		/// <summary>The outward normal of the face of the local bounds nearest to a local point.</summary>
		internal Vector3 Normal(Vector3 p)
		{
			Bounds b = LocalBounds;
			Vector3 d = p - b.center;
			float x = Math.Abs(d.x / b.extents.x), y = Math.Abs(d.y / b.extents.y), z = Math.Abs(d.z / b.extents.z);
			if (x >= y && x >= z) return new Vector3(Math.Sign(d.x), 0, 0);
			return y >= z ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(0, 0, Math.Sign(d.z));
		}

		/// <summary>Slab test against a box in local space.</summary>
		internal static float HitBox(Bounds b, Vector3 o, Vector3 d)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z - b.extents.z },
				hi = { b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z + b.extents.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < lo[i] || os[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > far || far < 0 ? -1 : Math.Max(near, 0);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
		internal override float Hit(Vector3 o, Vector3 d) { return HitBox(LocalBounds, o, d); }
	}

	public class MeshCollider : Collider
	{
		Mesh mesh;
		bool meshSet;

		/// <summary>The object's mesh until one is set.</summary>
		public Mesh sharedMesh
		{
			get { MeshFilter mf = GetComponent<MeshFilter>(); return meshSet ? mesh : mf ? mf.mesh : null; }
			set { mesh = value; meshSet = true; }
		}

		internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
		internal override float Hit(Vector3 o, Vector3 d) { return sharedMesh != null ? HitBox(LocalBounds, o, d) : -1; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(new Ray(origin, direction), out hit, distance); }

		/// <summary>The nearest enabled collider on an active object that the ray meets within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (Collider c in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray())
			{
				Transform t = c.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
				float local = c.Hit(o, d);
				if (local < 0) continue;
				Vector3 p = o + d * local, point = t.TransformPoint(p);
				float along = (point - ray.origin).magnitude;
				if (along <= best)
				{
					best = along;
					hit = new RaycastHit { collider = c, point = point, distance = along, normal = t.TransformDirection(c.Normal(p)).normalized };
				}
			}
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get; set; }

		public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
		public static implicit operator int(LayerMask mask) { return mask.value; }

		/// <summary>The built-in layers; a project layer's name is not known here.</summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
	}

	public struct WebCamDevice
	{
	}

	public sealed class WebCamTexture : Texture
	{
		/// <summary>The device's cameras: a back and a front one.</summary>
		public static WebCamDevice[] devices { get { return new WebCamDevice[2]; } }
	}

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Camera : Behaviour
	{
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public float fieldOfView = 60;
		public int cullingMask = -1;

		/// <summary>Applied to view-space points before the perspective divide; the stand-in's own projection is the identity.</summary>
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;

		public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }

		/// <summary>The view always follows the camera's transform here.</summary>
		public void ResetWorldToCameraMatrix() { }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
			}
		}

		float HalfHeight { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>A ray from the camera through a screen point whose y runs up from the bottom.</summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position); }

		/// <summary>The world point at depth z in front of the camera under a screen point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * HalfHeight * Aspect * p.z, (p.y / Screen.height * 2 - 1) * HalfHeight * p.z, p.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>The screen point of a world point, with its depth in front of the camera as z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = projectionMatrix.MultiplyPoint3x4(Quaternion.Inverse(transform.rotation) * (p - transform.position));
			return new Vector3((local.x / (local.z * HalfHeight * Aspect) + 1) / 2 * Screen.width, (local.y / (local.z * HalfHeight) + 1) / 2 * Screen.height, local.z);
		}
	}

	/// <summary>Keeps the render state the scripts set; nothing is drawn.</summary>
	public static class GL
	{
		internal static bool revertBackfacing;

		public static void SetRevertBackfacing(bool revertBackFaces) { revertBackfacing = revertBackFaces; }
	}
}
