// Stand-in for the Unity engine: renderers, materials, textures, particles and animation, holding what the code sets.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_enabled = true;
		private Material[] m_materials = { new Material() };
		/// <summary>The mesh's box in local space (set in prefab data as "boundsCenter" / "boundsSize").</summary>
		public Vector3 boundsCenter;
		public Vector3 boundsSize = Vector3.one;
		[NonSerialized] private bool m_instanced;
		[NonSerialized] internal bool m_visible;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>Enabled on an active object when the last frame was drawn.</summary>
		public bool isVisible { get { return m_visible; } }

		public Bounds bounds { get { return Collider.worldBounds(transform, boundsCenter, boundsSize); } }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if(m_materials.Length == 0)
					m_materials = new Material[1];
				m_materials[0] = value;
			}
		}

		/// <summary>The renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				instance();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				instance();
				return (Material[])m_materials.Clone();
			}
			set
			{
				m_materials = (Material[])value.Clone();
				m_instanced = true;
			}
		}

		private void instance()
		{
			if(m_instanced)
				return;
			m_instanced = true;
			for(int i = 0; i < m_materials.Length; i++)
			{
				if(m_materials[i] != null)
				{
					string name = m_materials[i].name;
					m_materials[i] = new Material(m_materials[i]);
					m_materials[i].name = name + " (Instance)";
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Shader shader;
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		internal Material()
		{
			m_colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.clear;
		}

		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		/// <summary>Nothing is drawn, so the offset is not kept.</summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public class Shader : Object
	{
		/// <summary>Nothing to compile.</summary>
		public static void WarmupAllShaders()
		{
		}
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public enum TextureFormat
	{
		RGB24,
		RGBA32,
		ARGB32
	}

	/// <summary>Its size only; no pixels.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// format and mipmap are ignored in this stub; Unity uses them for the texture's pixel
		/// format and mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}
	}

	public class Font : Object
	{
	}

	/// <summary>The placeholder files hold no samples.</summary>
	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0 in this stub, whatever the file; Unity gives the clip's length in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	/// <summary>The legacy emitter: nothing is drawn, so it only keeps whether it emits.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		private bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>
		/// Empty in this stub, so no particles are made; Unity's legacy emitter emits particles
		/// here.
		/// </summary>
		public void Emit()
		{
		}

		/// <summary>
		/// Empty in this stub; Unity removes the emitter's live particles.
		/// </summary>
		public void ClearParticles()
		{
		}
	}

	/// <summary>Plays for duration seconds (forever when it loops); its particles live startLifetime seconds more.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startSize = 1f;
		[NonSerialized] private bool m_playing;
		[NonSerialized] private float m_time;

		public bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			m_playing = true;
			m_time = 0f;
		}

		public void Stop()
		{
			m_playing = false;
		}

		/// <summary>
		/// Empty in this stub; Unity removes the system's particles.
		/// </summary>
		public void Clear()
		{
		}

		/// <summary>
		/// Follows only m_playing, so it turns false as soon as Stop is called; in Unity, particles
		/// still alive after Stop keep IsAlive true until they die.
		/// </summary>
		public bool IsAlive()
		{
			return m_playing;
		}

		internal override void onActivate()
		{
			if(playOnAwake)
				Play();
		}

		internal void advance(float deltaTime)
		{
			if(!m_playing)
				return;
			m_time += deltaTime;
			if(!loop && m_time >= duration + startLifetime)
				m_playing = false;
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum QueueMode
	{
		CompleteOthers,
		PlayNow
	}

	public class AnimationClip : Object
	{
		internal float m_length;

		public float length { get { return m_length; } }
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_clip;
		internal string m_name;
		public float speed = 1f;
		public float time;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;

		public string name { get { return m_name; } }
		public float length { get { return m_clip.length; } }
		public AnimationClip clip { get { return m_clip; } }
	}

	/// <summary>
	/// Clips by name, each with its length (prefab data: "clips": {"Idle": 1.0, ...}). A playing state's time runs
	/// with the frame; a Once (or Default) state stops at its end, and then a queued clip starts.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationClip> m_clips = new List<AnimationClip>();
		private WrapMode m_wrapMode;
		[NonSerialized] private List<AnimationState> m_states;
		[NonSerialized] private List<AnimationState> m_queue = new List<AnimationState>();

		private List<AnimationState> states
		{
			get
			{
				if(m_states == null)
				{
					m_states = new List<AnimationState>();
					foreach(AnimationClip clip in m_clips)
						m_states.Add(newState(clip, clip.name));
				}
				return m_states;
			}
		}

		private AnimationState newState(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.m_clip = clip;
			s.m_name = name;
			s.wrapMode = m_wrapMode;
			return s;
		}

		/// <summary>Sets the wrap mode of every state.</summary>
		public WrapMode wrapMode
		{
			get { return m_wrapMode; }
			set
			{
				m_wrapMode = value;
				foreach(AnimationState s in states)
					s.wrapMode = value;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach(AnimationState s in states)
				{
					if(s.name == name)
						return s;
				}
				return null;
			}
		}

		internal void AddClip(AnimationClip clip, string newName)
		{
			m_clips.Add(clip);
			if(m_states != null)
				m_states.Add(newState(clip, newName));
		}

		public bool isPlaying
		{
			get { return states.Exists(delegate(AnimationState s) { return s.enabled; }); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		/// <summary>Plays the clip alone, from its start unless it is already playing.</summary>
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			if(target == null)
				return false;
			m_queue.Clear();
			foreach(AnimationState s in states)
			{
				if(s != target)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			if(!target.enabled)
				target.time = 0f;
			target.enabled = true;
			target.weight = 1f;
			return true;
		}

		/// <summary>
		/// Both overloads switch at once with no blend in this stub; Unity fades the weights over
		/// fadeLength, 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		/// <summary>CompleteOthers: the clip starts once nothing else plays.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			AnimationState target = this[animation];
			if(target == null)
				return null;
			// fadeLength is ignored, so a queued clip starts at full weight with no blend.
			if(queue == QueueMode.PlayNow || !isPlaying)
				Play(animation);
			else
				m_queue.Add(target);
			return target;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		internal void advance(float deltaTime)
		{
			foreach(AnimationState s in states)
			{
				if(!s.enabled)
					continue;
				s.time += deltaTime * s.speed;
				if(s.wrapMode == WrapMode.ClampForever)
					s.time = Mathf.Min(s.time, s.length);
				else if((s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) && s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			if(m_queue.Count > 0 && !isPlaying)
			{
				AnimationState next = m_queue[0];
				m_queue.RemoveAt(0);
				next.time = 0f;
				next.enabled = true;
				next.weight = 1f;
			}
		}
	}
}
