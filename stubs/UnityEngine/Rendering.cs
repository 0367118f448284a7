// Stands in for the Unity engine: renderers, materials, shaders, textures and meshes. Nothing is drawn here:
// these hold the values the game sets and give them back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool isVisible
		{
			// This is always false here, while Unity reports true once any camera sees the
			// renderer.
			get { return false; }
		}

		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool receiveShadows { get; set; }
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; }

		public Bounds bounds
		{
			// This is a zero-size box at the transform's position, while Unity gives the
			// world-space box around the drawn geometry.
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public Material material
		{
			// This gives the shared material itself, unlike Unity, where reading material first
			// makes the renderer its own copy.
			get
			{
				if (m_Materials.Length == 0)
				{
					return null;
				}
				return m_Materials[0];
			}
			set { m_Materials = value == null ? new Material[0] : new Material[] { value }; }
		}

		public Material sharedMaterial
		{
			get { return material; }
			set { material = value; }
		}

		public Material[] materials
		{
			// This is a new array holding the same Material objects, while Unity copies each
			// material for this renderer.
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value ?? new Material[0]; }
		}

		public Material[] sharedMaterials
		{
			get { return materials; }
			set { materials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform rootBone { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		public void Clear()
		{
		}
	}

	public class LineRenderer : Renderer
	{
		public int positionCount { get; set; }

		/// <summary>
		/// The position is ignored here, while Unity keeps it for drawing the line.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		public Mesh sharedMesh
		{
			get { return mesh; }
			set { mesh = value; }
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public int subMeshCount { get; set; } = 1;

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			colors = new Color[0];
			colors32 = new Color32[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}

		/// <summary>
		/// Normals are left as they are, unlike Unity, which computes them from the vertices and
		/// triangles.
		/// </summary>
		public void RecalculateNormals()
		{
		}

		public void MarkDynamic()
		{
		}

		/// <summary>
		/// The submesh argument is ignored, so the triangles replace the list of the whole mesh.
		/// </summary>
		public void SetTriangles(int[] triangles, int submesh)
		{
			this.triangles = triangles;
		}
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

		public int maximumLOD { get; set; }

		public static int globalMaximumLOD { get; set; }

		public bool isSupported
		{
			get { return true; }
		}

		// Shaders are not compiled here: Find gives a shader object with the name asked for.
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}

		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id))
				{
					id = s_Ids.Count + 1;
					s_Ids[name] = id;
				}
				return id;
			}
		}

		/// <summary>
		/// This is ignored here, while Unity sets the value for every shader.
		/// </summary>
		public static void SetGlobalFloat(string name, float value)
		{
		}

		public static void SetGlobalColor(string name, Color value)
		{
		}

		public static void SetGlobalVector(string name, Vector4 value)
		{
		}

		public static void SetGlobalTexture(string name, Texture value)
		{
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		private readonly HashSet<string> m_Keywords = new HashSet<string>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> kv in source.m_Values)
			{
				m_Values[kv.Key] = kv.Value;
			}
			renderQueue = source.renderQueue;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;

		public string[] shaderKeywords
		{
			get { return new List<string>(m_Keywords).ToArray(); }
			set
			{
				m_Keywords.Clear();
				if (value != null)
				{
					m_Keywords.UnionWith(value);
				}
			}
		}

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

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		private T Get<T>(string key, T fallback)
		{
			object v;
			return m_Values.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}

		public bool HasProperty(string propertyName)
		{
			// This is always true here, while Unity gives false when the shader has no such
			// property.
			return true;
		}

		public void SetColor(string propertyName, Color value)
		{
			m_Values[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			return Get(propertyName, Color.white);
		}

		public void SetFloat(string propertyName, float value)
		{
			m_Values[propertyName] = value;
		}

		public void SetFloat(int nameID, float value)
		{
			// The value is kept under its own key, so GetFloat with the property's name does not
			// see it, unlike Unity, where an ID from PropertyToID names the same property.
			m_Values["#" + nameID] = value;
		}

		public float GetFloat(string propertyName)
		{
			return Get(propertyName, 0f);
		}

		public void SetInt(string propertyName, int value)
		{
			m_Values[propertyName] = (float)value;
		}

		public int GetInt(string propertyName)
		{
			return (int)Get(propertyName, 0f);
		}

		public void SetVector(string propertyName, Vector4 value)
		{
			m_Values[propertyName] = value;
		}

		public Vector4 GetVector(string propertyName)
		{
			return Get(propertyName, Vector4.zero);
		}

		public void SetTexture(string propertyName, Texture value)
		{
			m_Values[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			return Get<Texture>(propertyName, null);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_Values[propertyName + "_ST_offset"] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			return Get(propertyName + "_ST_offset", Vector2.zero);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_Values[propertyName + "_ST_scale"] = scale;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			return Get(propertyName + "_ST_scale", Vector2.one);
		}

		public void SetMatrix(string propertyName, Matrix4x4 matrix)
		{
			m_Values[propertyName] = matrix;
		}

		public void EnableKeyword(string keyword)
		{
			m_Keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			m_Keywords.Remove(keyword);
		}

		public bool IsKeywordEnabled(string keyword)
		{
			return m_Keywords.Contains(keyword);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, object> kv in mat.m_Values)
			{
				m_Values[kv.Key] = kv.Value;
			}
		}

		public bool SetPass(int pass)
		{
			return true;
		}

		internal override Object CloneSelf()
		{
			return new Material(this);
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }

		public Vector2 texelSize
		{
			get { return new Vector2(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height); }
		}

		public System.IntPtr GetNativeTexturePtr()
		{
			return System.IntPtr.Zero;
		}
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
		Mirror,
		MirrorOnce
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7,
		RGB565 = 4,
		ARGB4444 = 5
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
			: this(width, height, depth)
		{
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool useMipMap { get; set; }

		public static RenderTexture active { get; set; }

		public bool IsCreated()
		{
			return true;
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}

		public void DiscardContents()
		{
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
		{
			// This makes a new texture on every call, while Unity hands back pooled textures that
			// ReleaseTemporary returns to the pool.
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightType type { get; set; } = LightType.Directional;
		public LightShadows shadows { get; set; }
		public int cullingMask { get; set; } = -1;
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point,
		Area
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
		public Texture2D lightmapDir { get; set; }

		public Texture2D lightmapLight
		{
			get { return lightmapColor; }
			set { lightmapColor = value; }
		}

		public Texture2D lightmapFar
		{
			get { return lightmapColor; }
			set { lightmapColor = value; }
		}

		public Texture2D lightmapNear
		{
			get { return lightmapDir; }
			set { lightmapDir = value; }
		}
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}
