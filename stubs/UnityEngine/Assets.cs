// Stand-in for the Unity 4 asset types UnityEngine.Material, Shader, Texture, Texture2D,
// FilterMode, TextAsset, AudioClip and AnimationClip: they hold their values; nothing is rendered
// or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		// every name gives a shader (one object per name)
		public static Shader Find(string name)
		{
			Shader s;
			// A name that Unity does not know still gives a new shader here, where Unity's
			// Shader.Find returns null for it.
			if (!s_shaders.TryGetValue(name, out s) || s.m_isDestroyed)
			{
				s = new Shader();
				s.name = name;
				s_shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			CopyFrom(source);
		}

		private void CopyFrom(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_scales = new Dictionary<string, Vector2>(source.m_scales);
		}

		internal override Object CloneAsset()
		{
			return new Material(this);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		// unset colours read as white (the usual default of a colour property)
		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_offsets[propertyName] = offset;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return m_scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_scales[propertyName] = scale;
		}

		// every property that has been set, plus the usual colour and texture properties
		public bool HasProperty(string propertyName)
		{
			// _Color and _MainTex count as present whatever the shader; in Unity the answer
			// depends on the properties the shader declares.
			return propertyName == "_Color" || propertyName == "_MainTex" || m_colors.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName);
		}
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2,
	}

	public class Texture : Object
	{
		/// <summary>
		/// A new texture starts with Point filtering here, the enum's zero value; Unity's textures
		/// start with Bilinear.
		/// </summary>
		public FilterMode filterMode { get; set; }
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		private readonly string m_text;

		internal TextAsset(string text)
		{
			m_text = text;
		}

		public string text { get { return m_text; } }

		public override string ToString()
		{
			return m_text;
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
	}

	public class AnimationClip : Object
	{
		public AnimationClip() { }
	}
}
