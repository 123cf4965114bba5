// Stand-in for Unity's cameras, animation, audio, rendering, particles, textures and GUI:
// plain values that keep what is set. Camera turns screen points into rays; Animator records its
// parameters and sends the animation events the host gave a trigger; AudioSource.isPlaying lasts
// the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor;
		public RenderTexture targetTexture;
		public int cullingMask = -1;
		public float depth;
		private float m_Aspect = -1f;

		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; }
			set { m_Aspect = value; }
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.Objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera camera = go.GetComponent<Camera>();
						if (camera != null && camera.enabled)
							return camera;
					}
				return null;
			}
		}

		/// <summary>
		/// This stub does nothing here. Unity renders the camera's view into its target, so a
		/// RenderTexture or ReadPixels read after this call holds no picture in this stub.
		/// </summary>
		public void Render() { }

		/// <summary>
		/// In this stub the ray starts at the camera's own position. Unity starts it on the near
		/// clip plane, so the origin and any hit distance differ by up to nearClipPlane, while the
		/// direction is the same.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = position.x / pixelWidth * 2f - 1f, y = position.y / pixelHeight * 2f - 1f;
			Transform t = transform;
			if (orthographic)
				return new Ray(t.position + t.right * (x * orthographicSize * aspect) + t.up * (y * orthographicSize), t.forward);
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(t.position, (t.forward + t.right * (x * tan * aspect) + t.up * (y * tan)).normalized);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 screen = WorldToScreenPoint(position);
			return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float depthAlong = Vector3.Dot(d, t.forward), x, y;
			if (orthographic)
			{
				x = Vector3.Dot(d, t.right) / (orthographicSize * aspect);
				y = Vector3.Dot(d, t.up) / orthographicSize;
			}
			else
			{
				float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				x = Vector3.Dot(d, t.right) / (depthAlong * tan * aspect);
				y = Vector3.Dot(d, t.up) / (depthAlong * tan);
			}
			return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, depthAlong);
		}
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		private readonly Dictionary<string, List<(float delay, string method)>> m_Events = new Dictionary<string, List<(float, string)>>();
		public float speed = 1f;

		public void SetTrigger(string name)
		{
			m_Parameters[name] = true;
			Play(name);
		}

		// A parameter set to start a clip (a trigger, a true bool, a non-zero integer) sends that clip's events.
		private void Play(string name)
		{
			if (m_Events.TryGetValue(name, out var events))
				foreach ((float delay, string method) in events)
				{
					GameObject target = gameObject;
					Runtime.Schedule(this, delay / Mathf.Max(speed, 1e-4f), () => { if (target.activeInHierarchy) target.SendMessage(method, SendMessageOptions.DontRequireReceiver); });
				}
		}

		public void ResetTrigger(string name) { m_Parameters[name] = false; }
		public void SetBool(string name, bool value) { m_Parameters[name] = value; if (value) Play(name); }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; if (value != 0) Play(name); }
		public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }

		internal void AddEvent(string trigger, float delay, string method)
		{
			if (!m_Events.TryGetValue(trigger, out var events))
				m_Events[trigger] = events = new List<(float, string)>();
			events.Add((delay, method));
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		private float m_Volume = 1f;
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		private bool m_Playing;
		private float m_StartedAt;

		public bool isPlaying
		{
			get { return m_Playing && (loop || clip == null || Time.realtimeSinceStartup - m_StartedAt < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f)); }
		}

		public void Play()
		{
			m_Playing = true;
			m_StartedAt = Time.realtimeSinceStartup;
		}

		public void Stop() { m_Playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
		private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, object> p in source.m_Properties)
				m_Properties[p.Key] = p.Value;
		}

		public void SetFloat(string name, float value) { m_Properties[name] = value; }
		public float GetFloat(string name) { return m_Properties.TryGetValue(name, out object v) ? (float)v : 0f; }
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		private bool m_Instanced;

		// Like Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					m_Instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}

		/// <summary>
		/// This gives the shared array itself. Unity gives per-renderer copies, so editing a
		/// material read through this array here also changes every other renderer that uses it.
		/// </summary>
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		/// <summary>
		/// Unity gives the world-space box around the mesh. This stub centres a box of the
		/// transform's lossyScale on its position, whatever the mesh is.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Unity gives this filter its own copy of the mesh when mesh is read. Here it is the
		/// shared mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Texture : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode;
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public FilterMode filterMode;
		/// <summary>
		/// In this stub ReadPixels and Apply do nothing and EncodeToPNG gives an empty array. Unity
		/// copies the active target's pixels and encodes them as PNG bytes.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		/// <summary>
		/// The depth argument is ignored here. Unity uses it as the depth buffer's bit count.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public static class RenderSettings
	{
		public static Material skybox = new Material();
	}

	public class ParticleSystem : Component
	{
		public Color startColor = new Color(1f, 1f, 1f, 1f);
		public float duration = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public static class GUI
	{
		/// <summary>
		/// Draws nothing in this stub. Unity draws the label during OnGUI.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

}
