// Stand-in for the Unity engine: the scene and the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine: it sets the screen and the input, and runs frames of a fixed length.
	/// </summary>
	public static class EngineLoop
	{
		public const float frameTime = 1f / 30f;

		/// <summary>Every exception that a message, coroutine or Invoke threw (printed, as Unity does, and kept here).</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		private static string s_projectRoot;
		private static float s_fixedTime;

		/// <summary>
		/// The folder that holds Resources/ and ProjectSettings/: by default the first such folder going up from the
		/// current directory, then from the program's own folder.
		/// </summary>
		public static string projectRoot
		{
			get
			{
				if(s_projectRoot == null)
					s_projectRoot = findProjectRoot(Environment.CurrentDirectory) ?? findProjectRoot(AppContext.BaseDirectory);
				return s_projectRoot;
			}
			set
			{
				s_projectRoot = value;
				Resources.clear();
				Input.s_axes = null;
			}
		}

		private static string findProjectRoot(string folder)
		{
			for(string dir = folder; dir != null; dir = Path.GetDirectoryName(dir))
			{
				if(Directory.Exists(Path.Combine(dir, "Resources")) && Directory.Exists(Path.Combine(dir, "ProjectSettings")))
					return dir;
			}
			return null;
		}

		public static void setScreen(int width, int height)
		{
			Screen.s_width = width;
			Screen.s_height = height;
		}

		/// <summary>The touches of the next frame only.</summary>
		public static void setTouches(params Touch[] touches)
		{
			Input.s_nextTouches = touches;
		}

		/// <summary>The keys held from the next frame on, until set again.</summary>
		public static void setKeys(params KeyCode[] keys)
		{
			Input.s_held = new HashSet<KeyCode>(keys);
		}

		/// <summary>
		/// One frame: input, Start of new behaviours, FixedUpdate steps, Update, coroutines and Invokes, animation and
		/// particle time, LateUpdate, end-of-frame coroutines, visibility, then the destroys that are due.
		/// </summary>
		public static void frame()
		{
			Time.s_frameCount++;
			Time.s_realtime += frameTime;
			Time.s_deltaTime = frameTime * Time.timeScale;
			Time.s_time += Time.s_deltaTime;
			Input.beginFrame();

			foreach(MonoBehaviour b in Scene.s_behaviours.ToArray())
			{
				if(!b.m_started && b.running)
				{
					b.m_started = true;
					Messages.send(b, "Start", null);
				}
			}

			s_fixedTime += Time.s_deltaTime;
			while(Time.fixedDeltaTime > 0f && s_fixedTime >= Time.fixedDeltaTime)
			{
				s_fixedTime -= Time.fixedDeltaTime;
				Time.s_inFixedStep = true;
				sendToRunning("FixedUpdate");
				Time.s_inFixedStep = false;
			}

			sendToRunning("Update");
			Coroutines.resume();
			Scene.advance(Time.s_deltaTime);
			sendToRunning("LateUpdate");
			Coroutines.resumeEndOfFrame();
			Scene.render();
			Scene.processDestroys();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void run(float seconds)
		{
			int frames = (int)Math.Round(seconds / frameTime);
			for(int i = 0; i < frames; i++)
				frame();
		}

		/// <summary>The application goes to the background (true) or comes back (false): OnApplicationPause.</summary>
		public static void pause(bool paused)
		{
			sendToActive("OnApplicationPause", paused);
		}

		/// <summary>OnApplicationQuit, then PlayerPrefs are saved, as the player does on quitting.</summary>
		public static void quit()
		{
			sendToActive("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// An empty scene, as at the program's start: every object destroyed at once, time, input and pending work
		/// cleared, the resource cache and the in-memory PlayerPrefs dropped (read again from the file), the random
		/// numbers seeded alike.
		/// </summary>
		public static void reset()
		{
			foreach(GameObject go in Scene.s_objects.ToArray())
			{
				if((object)go.m_transform.m_parent == null)
					Scene.destroyNow(go);
			}
			Scene.s_objects.Clear();
			Scene.s_behaviours.Clear();
			Scene.s_destroys.Clear();
			Coroutines.s_running.Clear();
			Coroutines.s_invokes.Clear();
			Time.reset();
			s_fixedTime = 0f;
			Input.reset();
			setScreen(960, 640);
			Resources.clear();
			PlayerPrefs.s_values = null;
			Random.s_random = new System.Random(1);
			exceptions.Clear();
		}

		private static void sendToRunning(string message)
		{
			foreach(MonoBehaviour b in Scene.s_behaviours.ToArray())
			{
				if(b.m_started && b.running)
					Messages.send(b, message, null);
			}
		}

		private static void sendToActive(string message, object value)
		{
			foreach(MonoBehaviour b in Scene.s_behaviours.ToArray())
			{
				if(b.running)
					Messages.send(b, message, value);
			}
		}

		internal static void logException(Exception e)
		{
			exceptions.Add(e);
			string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().FullName + ": " + e.Message + where);
		}
	}

	/// <summary>The live objects: what the loop runs and what Find sees. Prefab templates are not here.</summary>
	internal static class Scene
	{
		internal struct PendingDestroy
		{
			internal Object target;
			internal float time;
		}

		/// <summary>While set, new GameObjects stay out of the scene (prefab templates and copies being built).</summary>
		internal static bool s_building;
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static List<PendingDestroy> s_destroys = new List<PendingDestroy>();

		internal static void addObject(GameObject go)
		{
			go.m_live = true;
			s_objects.Add(go);
		}

		internal static void register(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if(b != null)
				s_behaviours.Add(b);
		}

		/// <summary>A built copy joins the scene: Awake and OnEnable on its active objects, Start on the next frame.</summary>
		internal static void addHierarchy(GameObject root)
		{
			List<GameObject> all = subtree(root);
			foreach(GameObject go in all)
			{
				addObject(go);
				foreach(Component c in go.m_components)
					register(c);
			}
			foreach(GameObject go in all)
			{
				foreach(Component c in go.m_components.ToArray())
				{
					if(!c.m_destroyed && go.activeInHierarchy)
						c.onActivate();
				}
			}
		}

		internal static List<GameObject> subtree(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			addSubtree(root.m_transform, all);
			return all;
		}

		private static void addSubtree(Transform t, List<GameObject> all)
		{
			all.Add(t.m_gameObject);
			foreach(Transform child in t.m_children)
				addSubtree(child, all);
		}

		/// <summary>Runs a change of active flags or parents, then tells the components whose object started or stopped running.</summary>
		internal static void changeActive(GameObject go, Action change)
		{
			if(!go.m_live)
			{
				change();
				return;
			}
			List<GameObject> all = subtree(go);
			bool[] before = new bool[all.Count];
			for(int i = 0; i < all.Count; i++)
				before[i] = all[i].activeInHierarchy;
			change();
			for(int i = 0; i < all.Count; i++)
			{
				bool after = all[i].activeInHierarchy;
				if(after == before[i] || all[i].m_destroyed)
					continue;
				foreach(Component c in all[i].m_components.ToArray())
				{
					if(all[i].activeInHierarchy != after)
						break;
					if(c.m_destroyed)
						continue;
					if(after)
						c.onActivate();
					else
						c.onDeactivate();
				}
			}
		}

		/// <summary>An active object by name, or by a path of names ("a/b/c", "/root/child").</summary>
		internal static GameObject find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach(GameObject go in s_objects)
			{
				if(go.m_destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.m_transform.m_parent;
				bool match = true;
				for(int i = parts.Length - 2; i >= 0 && match; i--)
				{
					match = (object)t != null && t.name == parts[i];
					if(match)
						t = t.m_parent;
				}
				if(match && (!rooted || (object)t == null))
					return go;
			}
			return null;
		}

		/// <summary>Active objects, or components of active objects (Behaviours only when enabled).</summary>
		internal static List<Object> findObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in s_objects)
			{
				if(go.m_destroyed || !go.activeInHierarchy)
					continue;
				if(type.IsInstanceOfType(go))
					found.Add(go);
				foreach(Component c in go.m_components)
				{
					if(!c.m_destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
						found.Add(c);
				}
			}
			return found;
		}

		/// <summary>The components of the running objects, for the engine's own passes.</summary>
		internal static List<T> active<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(GameObject go in s_objects)
			{
				if(go.m_destroyed || !go.activeInHierarchy)
					continue;
				foreach(Component c in go.m_components)
				{
					if(c is T && !c.m_destroyed)
						found.Add((T)c);
				}
			}
			return found;
		}

		internal static void advance(float deltaTime)
		{
			foreach(Animation a in active<Animation>())
			{
				if(a.enabled)
					a.advance(deltaTime);
			}
			foreach(ParticleSystem p in active<ParticleSystem>())
				p.advance(deltaTime);
		}

		/// <summary>
		/// The frame is drawn: a renderer is visible when it is enabled on an active object. One that was visible and
		/// no longer is gets OnBecameInvisible (sent to the enabled behaviours of its object).
		/// </summary>
		internal static void render()
		{
			foreach(GameObject go in s_objects.ToArray())
			{
				foreach(Component c in go.m_components.ToArray())
				{
					Renderer r = c as Renderer;
					if(r == null || r.m_destroyed)
						continue;
					bool visible = r.enabled && go.activeInHierarchy;
					bool was = r.m_visible;
					r.m_visible = visible;
					if(was && !visible)
					{
						foreach(MonoBehaviour b in go.GetComponents<MonoBehaviour>())
						{
							if(b.enabled)
								Messages.send(b, "OnBecameInvisible", null);
						}
					}
				}
			}
		}

		internal static void scheduleDestroy(Object target, float delay)
		{
			PendingDestroy d;
			d.target = target;
			d.time = Time.time + Mathf.Max(delay, 0f);
			s_destroys.Add(d);
		}

		internal static void processDestroys()
		{
			for(int i = 0; i < s_destroys.Count; i++)
			{
				if(s_destroys[i].time > Time.time)
					continue;
				Object target = s_destroys[i].target;
				s_destroys.RemoveAt(i);
				i--;
				destroyNow(target);
			}
		}

		/// <summary>OnDisable and OnDestroy, then the object (with its children) or component is gone.</summary>
		internal static void destroyNow(Object target)
		{
			if(target.m_destroyed)
				return;
			GameObject go = target as GameObject;
			if((object)go != null)
			{
				List<GameObject> all = subtree(go);
				foreach(GameObject g in all)
				{
					foreach(Component c in g.m_components.ToArray())
					{
						if(!c.m_destroyed)
							c.onDestroy();
					}
				}
				Transform parent = go.m_transform.m_parent;
				if((object)parent != null)
					parent.m_children.Remove(go.m_transform);
				go.m_transform.m_parent = null;
				foreach(GameObject g in all)
				{
					g.m_destroyed = true;
					foreach(Component c in g.m_components)
						remove(c);
					if(g.m_live)
						s_objects.Remove(g);
				}
				return;
			}
			Component component = target as Component;
			if(component is Transform)
				return;
			if(component != null)
			{
				component.onDestroy();
				component.m_gameObject.m_components.Remove(component);
				remove(component);
				return;
			}
			target.m_destroyed = true;
		}

		private static void remove(Component c)
		{
			c.m_destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if(b != null)
				s_behaviours.Remove(b);
		}
	}
}
