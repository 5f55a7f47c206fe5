// Stand-in for the Unity engine: MonoBehaviour, its messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_started;
		/// <summary>OnEnable was sent and OnDisable not yet.</summary>
		[NonSerialized] internal bool m_enableSent;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.find(GetType(), methodName);
			if(method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Messages.invoke(this, method, value) as IEnumerator;
			return routine == null ? null : Coroutines.start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.stop(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			Coroutines.s_invokes.Add(new Coroutines.Invocation(this, methodName, Time.time + time));
		}

		public void CancelInvoke()
		{
			Coroutines.s_invokes.RemoveAll(delegate(Coroutines.Invocation i) { return i.owner == this; });
		}

		public void CancelInvoke(string methodName)
		{
			Coroutines.s_invokes.RemoveAll(delegate(Coroutines.Invocation i) { return i.owner == this && i.method == methodName; });
		}

		internal override void onActivate()
		{
			if(!m_awoken)
			{
				m_awoken = true;
				Messages.send(this, "Awake", null);
			}
			if(enabled && !m_enableSent && !m_destroyed && m_gameObject.activeInHierarchy)
			{
				m_enableSent = true;
				Messages.send(this, "OnEnable", null);
			}
		}

		internal override void onDeactivate()
		{
			Coroutines.stop(this, null);
			disable();
		}

		internal override void onEnabledChanged()
		{
			if(!m_awoken)
				return;
			if(enabled && !m_enableSent)
			{
				m_enableSent = true;
				Messages.send(this, "OnEnable", null);
			}
			else if(!enabled)
				disable();
		}

		private void disable()
		{
			if(!m_enableSent)
				return;
			m_enableSent = false;
			Messages.send(this, "OnDisable", null);
		}

		internal override void onDestroy()
		{
			if(m_gameObject.m_live && m_gameObject.activeInHierarchy)
				disable();
			if(m_awoken)
				Messages.send(this, "OnDestroy", null);
			Coroutines.stop(this, null);
			CancelInvoke();
		}

		/// <summary>Awake, enabled and on an active object: the loop's messages reach it.</summary>
		internal bool running
		{
			get { return !m_destroyed && m_awoken && enabled && m_gameObject.activeInHierarchy; }
		}
	}

	/// <summary>Unity messages: methods found by name, any access level, the most derived first.</summary>
	internal static class Messages
	{
		private static Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo find(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if(!s_methods.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				s_methods[type] = methods;
			}
			MethodInfo found;
			if(methods.TryGetValue(name, out found))
				return found;
			for(Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
				}
			}
			methods[name] = found;
			return found;
		}

		internal static object invoke(MonoBehaviour target, MethodInfo method, object value)
		{
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch(TargetInvocationException e)
			{
				EngineLoop.logException(e.InnerException);
			}
			catch(ArgumentException e)
			{
				EngineLoop.logException(e);
			}
			return null;
		}

		/// <summary>Calls the method if the behaviour has it; a returned IEnumerator runs as a coroutine.</summary>
		internal static bool send(MonoBehaviour target, string name, object value)
		{
			MethodInfo method = find(target.GetType(), name);
			if(method == null)
				return false;
			IEnumerator routine = invoke(target, method, value) as IEnumerator;
			if(routine != null && method.ReturnType == typeof(IEnumerator))
				Coroutines.start(target, routine, null);
			return true;
		}

		/// <summary>SendMessage to one object: every behaviour that has the method; nothing reaches an inactive object.</summary>
		internal static bool sendToObject(GameObject go, string name, object value)
		{
			if(!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach(Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b != null && !b.m_destroyed)
					received |= send(b, name, value);
			}
			return received;
		}

		internal static void checkReceiver(bool received, string name, SendMessageOptions options)
		{
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_done;
		internal object m_wait;
		internal int m_yieldFrame;
		internal float m_resumeTime;

		/// <summary>Runs the routine to its next yield; false once it has ended.</summary>
		internal bool step()
		{
			try
			{
				if(!m_routine.MoveNext())
				{
					m_done = true;
					Coroutines.resumeWaiting(this);
					return false;
				}
			}
			catch(Exception e)
			{
				m_done = true;
				EngineLoop.logException(e);
				return false;
			}
			m_wait = m_routine.Current;
			m_yieldFrame = Time.frameCount;
			WaitForSeconds seconds = m_wait as WaitForSeconds;
			if(seconds != null)
				m_resumeTime = Time.time + seconds.m_seconds;
			return true;
		}

		/// <summary>Whether the yield it waits on is over, in the pass after Update.</summary>
		internal bool ready
		{
			get
			{
				if(m_wait is WaitForEndOfFrame)
					return false;
				Coroutine inner = m_wait as Coroutine;
				if(inner != null)
					return inner.m_done;
				if(Time.frameCount <= m_yieldFrame)
					return false;
				return !(m_wait is WaitForSeconds) || Time.time >= m_resumeTime;
			}
		}
	}

	internal static class Coroutines
	{
		internal struct Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time;

			internal Invocation(MonoBehaviour owner, string method, float time)
			{
				this.owner = owner;
				this.method = method;
				this.time = time;
			}
		}

		internal static List<Coroutine> s_running = new List<Coroutine>();
		internal static List<Invocation> s_invokes = new List<Invocation>();

		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if(!owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_routine = routine;
			c.m_methodName = methodName;
			if(c.step())
				s_running.Add(c);
			return c;
		}

		internal static void stop(MonoBehaviour owner, string methodName)
		{
			foreach(Coroutine c in s_running)
			{
				if(ReferenceEquals(c.m_owner, owner) && (methodName == null || c.m_methodName == methodName))
					c.m_done = true;
			}
		}

		/// <summary>The coroutines that waited for one that has just ended go on at once.</summary>
		internal static void resumeWaiting(Coroutine ended)
		{
			foreach(Coroutine c in s_running.ToArray())
			{
				if(!c.m_done && ReferenceEquals(c.m_wait, ended))
					c.step();
			}
		}

		/// <summary>After Update: resumes what waited for a frame, for seconds or for another coroutine; runs due Invokes.</summary>
		internal static void resume()
		{
			foreach(Coroutine c in s_running.ToArray())
			{
				if(!c.m_done && c.ready)
					c.step();
			}
			s_running.RemoveAll(delegate(Coroutine c) { return c.m_done; });

			List<Invocation> due = s_invokes.FindAll(delegate(Invocation i) { return i.time <= Time.time; });
			s_invokes.RemoveAll(delegate(Invocation i) { return i.time <= Time.time; });
			foreach(Invocation i in due)
			{
				if(!i.owner.m_destroyed && i.owner.m_gameObject.activeInHierarchy)
					Messages.send(i.owner, i.method, null);
			}
		}

		internal static void resumeEndOfFrame()
		{
			foreach(Coroutine c in s_running.ToArray())
			{
				if(!c.m_done && c.m_wait is WaitForEndOfFrame)
					c.step();
			}
			s_running.RemoveAll(delegate(Coroutine c) { return c.m_done; });
		}
	}

	/// <summary>Done at once.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	/// <summary>Done at once: no network and no image decoding; a texture takes the URL's file name.</summary>
	public sealed class WWW
	{
		private string m_url;

		public WWW(string url)
		{
			m_url = url;
		}

		public bool isDone { get { return true; } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(0, 0);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.name = Path.GetFileNameWithoutExtension(m_url);
		}
	}
}
