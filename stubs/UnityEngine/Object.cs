// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public class Object
	{
		private static int s_nextId = 1;

		[NonSerialized] internal int m_id;
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] private string m_name = "";

		public Object()
		{
			m_id = s_nextId++;
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID()
		{
			return m_id;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if((object)obj != null)
				Scene.scheduleDestroy(obj, t);
		}

		/// <summary>
		/// This does nothing in the stub, unlike Unity, which marks the target so that loading a
		/// new scene does not destroy it.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.clone(original, true, position, rotation);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Scene.findObjectsOfType(type).ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = Scene.findObjectsOfType(type);
			return found.Count > 0 ? found[0] : null;
		}

		internal Object shallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_id = s_nextId++;
			return copy;
		}

		private static bool isNull(Object o)
		{
			return (object)o == null || o.m_destroyed;
		}

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = isNull(a);
			bool bNull = isNull(b);
			if(aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if(other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		/// <summary>In the scene; false for prefab templates and copies being built.</summary>
		internal bool m_live;
		private string m_tag = "Untagged";
		private int m_layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			attach(m_transform);
			if(!Scene.s_building)
				Scene.addObject(this);
		}

		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is accepted here. Unity rejects a tag that is not defined in its tag manager
		/// and reports an error.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		/// <summary>
		/// Any int is stored here. Unity accepts only layers 0 to 31 and reports an error for
		/// others.
		/// </summary>
		public int layer { get { return m_layer; } set { m_layer = value; } }

		public bool activeInHierarchy
		{
			get
			{
				if(!m_activeSelf)
					return false;
				Transform parent = m_transform.m_parent;
				return (object)parent == null || parent.m_gameObject.activeInHierarchy;
			}
		}

		/// <summary>Unity 4's obsolete flag: reads activeSelf, sets like SetActive.</summary>
		public bool active
		{
			get { return m_activeSelf; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			Scene.changeActive(this, delegate { m_activeSelf = value; });
		}

		public void SetActiveRecursively(bool state)
		{
			Scene.changeActive(this, delegate { setActiveSelfRecursively(m_transform, state); });
		}

		private static void setActiveSelfRecursively(Transform t, bool state)
		{
			t.m_gameObject.m_activeSelf = state;
			foreach(Transform child in t.m_children)
				setActiveSelfRecursively(child, state);
		}

		public static GameObject Find(string name)
		{
			return Scene.find(name);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		internal void attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type type = Types.find(className);
			if(type == null)
			{
				Debug.LogError("AddComponent: no component type named " + className);
				return null;
			}
			return AddComponent(type);
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			attach(c);
			c.onAdded();
			if(m_live)
			{
				Scene.register(c);
				if(activeInHierarchy)
					c.onActivate();
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in m_components)
			{
				if(type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(Component c in m_components)
			{
				if(c is T && !c.m_destroyed)
					found.Add((T)c);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
			where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			collect(m_transform, includeInactive, found);
			return found.ToArray();
		}

		private static void collect<T>(Transform t, bool includeInactive, List<T> found) where T : Component
		{
			if(!includeInactive && !t.m_gameObject.activeInHierarchy)
				return;
			found.AddRange(t.m_gameObject.GetComponents<T>());
			foreach(Transform child in t.m_children)
				collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.sendToObject(this, methodName, value);
			Messages.checkReceiver(received, methodName, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach(GameObject go in Scene.subtree(this))
				received |= Messages.sendToObject(go, methodName, parameter);
			Messages.checkReceiver(received, methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for(Transform t = m_transform; (object)t != null; t = t.m_parent)
				received |= Messages.sendToObject(t.m_gameObject, methodName, value);
			Messages.checkReceiver(received, methodName, options);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public Camera camera { get { return m_gameObject.camera; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, null, options); }

		/// <summary>Called by AddComponent before any message.</summary>
		internal virtual void onAdded()
		{
		}

		/// <summary>The component's object has become active in the scene (or the component was added to one).</summary>
		internal virtual void onActivate()
		{
		}

		internal virtual void onDeactivate()
		{
		}

		internal virtual void onDestroy()
		{
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if(m_enabled == value)
					return;
				m_enabled = value;
				if(m_gameObject != null && m_gameObject.m_live && m_gameObject.activeInHierarchy)
					onEnabledChanged();
			}
		}

		internal virtual void onEnabledChanged()
		{
		}
	}

	/// <summary>Finds a type by its simple name, the global namespace first.</summary>
	internal static class Types
	{
		private static Dictionary<string, Type> s_found = new Dictionary<string, Type>();

		internal static Type find(string name)
		{
			Type type;
			if(s_found.TryGetValue(name, out type))
				return type;
			type = search(name);
			if(type == null)
			{
				loadReferences();
				type = search(name);
			}
			if(type != null)
				s_found[name] = type;
			return type;
		}

		private static Type search(string name)
		{
			Type inUnity = null, other = null;
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch(ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach(Type t in types)
				{
					if(t == null || t.Name != name || t.IsNested)
						continue;
					if(t.Namespace == null)
						return t;
					if(t.Namespace == "UnityEngine")
						inUnity = t;
					else if(other == null)
						other = t;
				}
			}
			return inUnity ?? other;
		}

		private static void loadReferences()
		{
			HashSet<string> loaded = new HashSet<string>();
			Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			foreach(Assembly a in queue)
				loaded.Add(a.GetName().Name);
			while(queue.Count > 0)
			{
				foreach(AssemblyName reference in queue.Dequeue().GetReferencedAssemblies())
				{
					if(!loaded.Add(reference.Name))
						continue;
					try
					{
						queue.Enqueue(Assembly.Load(reference));
					}
					catch(Exception)
					{
					}
				}
			}
		}
	}

	/// <summary>
	/// Instantiate: a deep copy of a GameObject hierarchy. Components are made fresh and their serialized fields
	/// (public or [SerializeField]; every field of the engine's own components but the [NonSerialized]) copied;
	/// references into the copied hierarchy point at the copies, arrays, Lists and [Serializable] classes are copied,
	/// other values shared.
	/// </summary>
	internal static class Cloner
	{
		internal static Object clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if(original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject;
			if((object)sourceRoot == null && original is Component)
				sourceRoot = ((Component)original).m_gameObject;
			if((object)sourceRoot == null)
			{
				// A copy that is not a GameObject is made here with MemberwiseClone (except a
				// Material), so arrays, lists and other reference fields stay shared with the
				// original. Unity's Instantiate copies such an object's serialized data, so the
				// clone gets its own arrays and lists.
				Object copy = original is Material ? new Material((Material)original) : original.shallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			bool wasBuilding = Scene.s_building;
			Scene.s_building = true;
			GameObject root;
			try
			{
				root = copyObject(sourceRoot.m_transform, null, map, pairs);
			}
			finally
			{
				Scene.s_building = wasBuilding;
			}
			foreach(Component[] pair in pairs)
				copyFields(pair[0], pair[1], map);

			root.name = sourceRoot.name + "(Clone)";
			Transform t = root.m_transform;
			t.m_localPosition = place ? position : sourceRoot.m_transform.position;
			t.m_localRotation = place ? rotation : sourceRoot.m_transform.rotation;
			if(!wasBuilding)
				Scene.addHierarchy(root);
			return (Object)map[original];
		}

		private static GameObject copyObject(Transform source, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject from = source.m_gameObject;
			GameObject to = new GameObject(from.name);
			to.tag = from.tag;
			to.layer = from.layer;
			to.m_activeSelf = from.m_activeSelf;
			map[from] = to;
			if((object)parent != null)
			{
				to.m_transform.m_parent = parent;
				parent.m_children.Add(to.m_transform);
			}
			foreach(Component c in from.m_components)
			{
				if(c.m_destroyed)
					continue;
				Component copy = c is Transform ? to.m_transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if(!(c is Transform))
					to.attach(copy);
				map[c] = copy;
				pairs.Add(new Component[] { c, copy });
			}
			foreach(Transform child in source.m_children)
				copyObject(child, to.m_transform, map, pairs);
			return to;
		}

		internal static bool isSerialized(FieldInfo f)
		{
			if(f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			Type type = f.FieldType;
			if(typeof(Delegate).IsAssignableFrom(type) || (type.IsGenericType && type.GetGenericTypeDefinition() != typeof(List<>)))
				return false;
			if(f.DeclaringType.Assembly == typeof(Object).Assembly)
				return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		private static void copyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for(Type type = from.GetType(); type != typeof(object); type = type.BaseType)
			{
				foreach(FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(isSerialized(f))
						f.SetValue(to, mapValue(f.GetValue(from), map));
				}
			}
		}

		private static object mapValue(object value, Dictionary<object, object> map)
		{
			if(value == null)
				return null;
			object mapped;
			if(value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if(array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for(int i = 0; i < array.Length; i++)
					copy.SetValue(mapValue(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach(object item in (IList)value)
					list.Add(mapValue(item, map));
				return list;
			}
			if(type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly)
			{
				// A [Serializable] class of the game's is stored by value, so each copy gets its own.
				object copy = Activator.CreateInstance(type, true);
				for(Type t = type; t != typeof(object); t = t.BaseType)
				{
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if(isSerialized(f))
							f.SetValue(copy, mapValue(f.GetValue(value), map));
					}
				}
				return copy;
			}
			// Other values are returned as they are, so a field holding a class that is not
			// [Serializable] ends up pointing at the same instance the original uses. Unity does
			// not serialize such fields, so its clone keeps whatever its own construction gave it.
			return value;
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localRotation * Vector3.Scale(m_localScale, point) + m_localPosition;
			return (object)m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)m_parent == null ? point : m_parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(divide(p.x, m_localScale.x), divide(p.y, m_localScale.y), divide(p.z, m_localScale.z));
		}

		private static float divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		/// <summary>About its own axes.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if(ReferenceEquals(value, m_parent))
					return;
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				Scene.changeActive(m_gameObject, delegate
				{
					if((object)m_parent != null)
						m_parent.m_children.Remove(this);
					m_parent = value;
					if((object)value != null)
						value.m_children.Add(this);
				});
				position = p;
				rotation = r;
				if((object)value == null)
					m_localScale = s;
				else
				{
					Vector3 ps = value.lossyScale;
					m_localScale = new Vector3(divide(s.x, ps.x), divide(s.y, ps.y), divide(s.z, ps.z));
				}
			}
		}

		public Transform root
		{
			get { return (object)m_parent == null ? this : m_parent.root; }
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		/// <summary>A child by name or by a path of names ("a/b"), inactive children included.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach(string part in name.Split('/'))
			{
				Transform next = null;
				foreach(Transform child in t.m_children)
				{
					if(child.name == part)
					{
						next = child;
						break;
					}
				}
				if((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_children).GetEnumerator();
		}
	}
}
