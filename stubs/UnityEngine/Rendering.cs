// Stand-in for the Unity engine: the rendering and sound data holders (Renderer, Material, textures,
// Camera, TextMesh, BoxCollider, AudioSource, AudioClip, TextAsset) and the Shader globals and
// RenderSettings, kept so a host can read them back. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// a renderer in a scene carries a material: a blank one until another is set
		Material current = new Material();
		[NonSerialized] bool ownMaterial;

		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return current; }
			set { current = value; ownMaterial = false; }
		}

		/// <summary>The first read turns a shared material into this renderer's own copy, as the engine does.</summary>
		public Material material
		{
			get
			{
				if (current && !ownMaterial)
				{
					current = current.Copy();
					current.name += " (Instance)";
					ownMaterial = true;
				}
				return current;
			}
			set { current = value; ownMaterial = true; }
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(1, 1); }

		internal Material Copy()
		{
			Material m = (Material)MemberwiseClone();
			m.textures = new Dictionary<string, Texture>(textures);
			m.offsets = new Dictionary<string, Vector2>(offsets);
			m.scales = new Dictionary<string, Vector2>(scales);
			return m;
		}
	}

	public enum TextureWrapMode { Repeat, Clamp }

	public enum RenderTextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>A blank placeholder for image bytes; only a PNG header's size is read.</summary>
		internal static Texture2D FromBytes(byte[] data)
		{
			bool png = data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			return png ? new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) : new Texture2D(0, 0);
		}

		static int BigEndian(byte[] d, int i)
		{
			return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			// Depth and format are dropped here, while a Unity RenderTexture keeps them in its
			// depth and format properties.
			this.width = width;
			this.height = height;
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public RenderTexture targetTexture;
		/// <summary>
		/// Aspect starts at 0 here and is never computed, while a Unity camera defaults it to the
		/// screen's width over height.
		/// </summary>
		public float aspect;
	}

	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text = "";
		public TextAlignment alignment;
		public Color color = Color.white;
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		[field: NonSerialized] public bool isPlaying { get; private set; }
		/// <summary>Host-only: how many times Play was called.</summary>
		[field: NonSerialized] public int playCount { get; private set; }

		public void Play()
		{
			// isPlaying stays true from here on, even with no clip set, whereas in Unity it turns
			// false once the clip ends.
			isPlaying = true;
			playCount++;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Shader
	{
		static Dictionary<string, Color> colors = new Dictionary<string, Color>();
		static Dictionary<string, float> floats = new Dictionary<string, float>();
		static Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public static void SetGlobalColor(string name, Color value) { colors[name] = value; }
		public static void SetGlobalFloat(string name, float value) { floats[name] = value; }
		public static void SetGlobalTexture(string name, Texture value) { textures[name] = value; }
		public static Color GetGlobalColor(string name) { return colors.TryGetValue(name, out Color v) ? v : new Color(); }
		public static float GetGlobalFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
		public static Texture GetGlobalTexture(string name) { return textures.TryGetValue(name, out Texture v) ? v : null; }
	}

	public static class RenderSettings
	{
		public static bool fog = false;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
		public static float fogStartDistance = 0;
		public static float fogEndDistance = 300;
	}
}
