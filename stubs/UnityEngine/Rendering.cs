// Stand-in for the Unity engine's rendering state (not the real engine): renderers, materials, textures, lights,
// lightmap and render settings, and the legacy particle emitter. Nothing is drawn; the state is kept for scripts and
// tests to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int a_width, int a_height)
		{
			m_width = a_width;
			m_height = a_height;
		}
	}

	public class Material : Object
	{
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		internal Renderer m_owner;	// the renderer this is the per-renderer copy of

		public Material()
		{
			name = "Material";
		}

		public Material(Material a_source)
		{
			name = a_source.name;
			m_colors = new Dictionary<string, Color>(a_source.m_colors);
			m_textures = new Dictionary<string, Texture>(a_source.m_textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// An unset colour reads as white.
		public Color GetColor(string a_propertyName)
		{
			Color t_color;
			return m_colors.TryGetValue(a_propertyName, out t_color) ? t_color : new Color(1, 1, 1, 1);
		}

		public void SetColor(string a_propertyName, Color a_color)
		{
			m_colors[a_propertyName] = a_color;
		}

		public Texture GetTexture(string a_propertyName)
		{
			Texture t_texture;
			return m_textures.TryGetValue(a_propertyName, out t_texture) ? t_texture : null;
		}

		public void SetTexture(string a_propertyName, Texture a_texture)
		{
			m_textures[a_propertyName] = a_texture;
		}
	}

	public class Renderer : Component
	{
		// Never changed in place (a clone made by Instantiate may share the array until it assigns its own).
		private Material[] m_materials;

		public bool enabled { get; set; } = true;

		// A renderer without a material gets a plain one on first use.
		public Material sharedMaterial
		{
			get
			{
				Ensure();
				return m_materials[0];
			}
			set { m_materials = new Material[] { value }; }
		}

		// Like the engine: the first read makes a copy owned by this renderer; later reads return that copy.
		public Material material
		{
			get
			{
				Material t_shared = sharedMaterial;
				if (ReferenceEquals(t_shared.m_owner, this))
				{
					return t_shared;
				}
				Material t_copy = Own(t_shared);
				Material[] t_materials = (Material[])m_materials.Clone();
				t_materials[0] = t_copy;
				m_materials = t_materials;
				return t_copy;
			}
			set { sharedMaterial = value; }
		}

		private void Ensure()
		{
			if (m_materials == null || m_materials.Length == 0 || m_materials[0] == null)
			{
				m_materials = new Material[] { new Material() };
			}
		}

		private Material Own(Material a_source)
		{
			Material t_copy = new Material(a_source);
			t_copy.name = a_source.name + " (Instance)";
			t_copy.m_owner = this;
			return t_copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class LineRenderer : Renderer
	{
		// Nothing reads the points back, so they are not kept.
		public void SetPosition(int a_index, Vector3 a_position)
		{
		}
	}

	public sealed class TrailRenderer : Renderer
	{
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1.0f;
		public float range = 10.0f;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public sealed class LightmapSettings : Object
	{
		// One lightmap slot by default (a baked level has at least one); scene builders may set their own.
		private static LightmapData[] s_lightmaps = new LightmapData[] { new LightmapData() };

		static LightmapSettings()
		{
			EngineHost.Resetting += () => { s_lightmaps = new LightmapData[] { new LightmapData() }; };
		}

		// Read returns a copy of the array, like the engine.
		public static LightmapData[] lightmaps
		{
			get { return (LightmapData[])s_lightmaps.Clone(); }
			set { s_lightmaps = value != null ? (LightmapData[])value.Clone() : new LightmapData[0]; }
		}
	}

	public sealed class RenderSettings : Object
	{
		private static Color s_ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);

		static RenderSettings()
		{
			EngineHost.Resetting += () => { s_ambientLight = new Color(0.2f, 0.2f, 0.2f, 1); };
		}

		public static Color ambientLight { get { return s_ambientLight; } set { s_ambientLight = value; } }
	}

	// Legacy particle emitter, counting only. A stream emits (minEmission+maxEmission)/2 particles per second while
	// emit is on; a oneShot emitter emits that many at once when emit turns on. Each lives (minEnergy+maxEnergy)/2 s
	// of scaled time. The clock starts when the emitter is first used.
	public class ParticleEmitter : Component
	{
		private bool m_emit = true;
		private bool m_started;
		private float m_on = float.NegativeInfinity;	// time emit last turned on
		private float m_off = float.NegativeInfinity;	// time emit last turned off

		public float minEmission = 50.0f;
		public float maxEmission = 50.0f;
		public float minEnergy = 3.0f;
		public float maxEnergy = 3.0f;
		public bool oneShot = false;

		// A copy made by Instantiate starts with no particles.
		internal override void Cloned(Component a_original)
		{
			m_started = false;
			m_on = float.NegativeInfinity;
			m_off = float.NegativeInfinity;
		}

		private void Begin()
		{
			if (!m_started)
			{
				m_started = true;
				if (m_emit)
				{
					m_on = Time.time;
				}
			}
		}

		public bool emit
		{
			get { Begin(); return m_emit; }
			set
			{
				Begin();
				if (value && !m_emit)
				{
					m_on = Time.time;
				}
				else if (!value && m_emit)
				{
					m_off = Time.time;
				}
				m_emit = value;
			}
		}

		public int particleCount
		{
			get
			{
				Begin();
				float t_now = Time.time;
				float t_energy = (minEnergy + maxEnergy) * 0.5f;
				float t_rate = (minEmission + maxEmission) * 0.5f;
				if (oneShot)
				{
					return t_now - m_on < t_energy ? (int)Math.Round(t_rate) : 0;
				}
				float t_span = (m_emit ? t_now : m_off) - Math.Max(m_on, t_now - t_energy);
				return t_span > 0 ? (int)Math.Ceiling(t_span * t_rate) : 0;
			}
		}
	}
}
