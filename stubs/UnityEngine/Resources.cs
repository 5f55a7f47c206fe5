// Stand-in for the Unity engine: Resources and the prefab loader.
//
// Files under <project root>/Resources, found by path without extension, case ignored:
//   X.json             a prefab, loaded as the GameObject "X" (a template: never in the scene; Instantiate copies it)
//   X.png / X.jpg      Texture2D      X.mat  Material      X.wav / X.mp3 / X.ogg  AudioClip      X.fontsettings  Font
// Art files are empty placeholders; the asset takes the file's name.
//
// A prefab object:
//   {"name": "Door", "tag": "Untagged", "layer": 0, "active": true,
//    "position": [x, y, z], "rotation": [x, y, z] (Euler degrees), "scale": [x, y, z]    (all local; all optional)
//    "components": [{"type": "ClassName", "field": value, ...}, ...],
//    "children": [{...}, ...]}
// The root's name is the file's. "type" is a class's simple name (the global namespace first, then UnityEngine).
// Each other key sets the field (any access level) or settable property of that name. Values, by the member's type:
//   numbers, strings, true/false, enums by name ("Loop"), [x, y] Vector2, [x, y, z] Vector3, [x, y, z] Quaternion
//   (Euler degrees), [r, g, b] or [r, g, b, a] Color, {"field": value, ...} for a plain class or struct,
//   "@" the prefab's root, "@child/path" a GameObject or Transform in the prefab (or the component of the field's
//   type on it), "@child/path:ClassName" that component, "res:Path" another resource (for a component field: the
//   component of the field's type on that prefab's root), {"Swing1": 0.6} an AnimationClip (name: length in seconds),
//   [...] an array or List of these.
// The engine's own components take the same form, e.g.:
//   {"type": "BoxCollider", "center": [0, 1, 0], "size": [2, 2, 1], "isTrigger": true}
//   {"type": "CharacterController", "radius": 0.5, "height": 2}
//   {"type": "MeshRenderer", "material": "res:Materials/Wall", "boundsCenter": [0, 1, 0], "boundsSize": [2, 2, 1]}
//   {"type": "Camera", "orthographic": true, "orthographicSize": 341.33, "depth": 1}
//   {"type": "Animation", "clips": {"Idle": 1.0, "Swing1": 0.5}, "wrapMode": "Loop"}    (clip name: length in seconds)
//   {"type": "ParticleSystem", "loop": false, "duration": 1, "startLifetime": 0.5}     {"type": "Rigidbody"}
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		private static SortedDictionary<string, List<string>> s_files;
		private static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		internal static void clear()
		{
			s_files = null;
			s_loaded.Clear();
		}

		/// <summary>Asset files by lower-case path without extension, relative to Resources/.</summary>
		private static SortedDictionary<string, List<string>> files
		{
			get
			{
				if(s_files != null)
					return s_files;
				s_files = new SortedDictionary<string, List<string>>(StringComparer.Ordinal);
				string root = EngineLoop.projectRoot == null ? null : Path.Combine(EngineLoop.projectRoot, "Resources");
				if(root == null || !Directory.Exists(root))
					return s_files;
				List<string> all = new List<string>(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
				all.Sort(StringComparer.Ordinal);
				foreach(string file in all)
				{
					if(assetType(file) == null)
						continue;
					string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
					string key = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length).ToLowerInvariant();
					List<string> list;
					if(!s_files.TryGetValue(key, out list))
						s_files[key] = list = new List<string>();
					list.Add(file);
				}
				return s_files;
			}
		}

		private static Type assetType(string file)
		{
			switch(Path.GetExtension(file).ToLowerInvariant())
			{
				case ".json": return typeof(GameObject);
				case ".png": case ".jpg": return typeof(Texture2D);
				case ".mat": return typeof(Material);
				case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
				case ".fontsettings": return typeof(Font);
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>The asset at the path (without extension) of the given type; null when there is none.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			List<string> candidates;
			if(!files.TryGetValue(path.Trim('/').ToLowerInvariant(), out candidates))
				return null;
			foreach(string file in candidates)
			{
				if(systemTypeInstance.IsAssignableFrom(assetType(file)))
					return load(file);
			}
			return null;
		}

		/// <summary>Every asset of the type in the folder and its subfolders, ordered by path.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string prefix = path.Trim('/').ToLowerInvariant();
			if(prefix.Length > 0)
				prefix += "/";
			List<Object> found = new List<Object>();
			foreach(KeyValuePair<string, List<string>> entry in files)
			{
				if(!entry.Key.StartsWith(prefix, StringComparison.Ordinal))
					continue;
				foreach(string file in entry.Value)
				{
					if(systemTypeInstance.IsAssignableFrom(assetType(file)))
						found.Add(load(file));
				}
			}
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		private static Object load(string file)
		{
			Object asset;
			if(s_loaded.TryGetValue(file, out asset))
				return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			Type type = assetType(file);
			if(type == typeof(GameObject))
				return PrefabLoader.load(file, name, s_loaded);
			if(type == typeof(Texture2D))
				asset = new Texture2D(0, 0);
			else if(type == typeof(Material))
				asset = new Material();
			else if(type == typeof(AudioClip))
				asset = new AudioClip();
			else
				asset = new Font();
			asset.name = name;
			s_loaded[file] = asset;
			return asset;
		}
	}

	/// <summary>Builds a prefab template from its JSON file (the form is at the top of this file).</summary>
	internal static class PrefabLoader
	{
		private const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject load(string file, string name, Dictionary<string, Object> cache)
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			using(JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
			{
				List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
				bool wasBuilding = Scene.s_building;
				Scene.s_building = true;
				try
				{
					GameObject root = build(doc.RootElement, null, pending);
					root.name = name;
					cache[file] = root;
					foreach(KeyValuePair<object, JsonElement> p in pending)
						setMembers(p.Key, p.Value, root);
					return root;
				}
				catch(Exception e) when (!(e is InvalidDataException))
				{
					throw new InvalidDataException(file + ": " + e.Message, e);
				}
				finally
				{
					Scene.s_building = wasBuilding;
				}
			}
		}

		private static GameObject build(JsonElement data, Transform parent, List<KeyValuePair<object, JsonElement>> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(data.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
			Transform t = go.m_transform;
			if(data.TryGetProperty("tag", out v))
				go.tag = v.GetString();
			if(data.TryGetProperty("layer", out v))
				go.layer = v.GetInt32();
			if(data.TryGetProperty("active", out v))
				go.m_activeSelf = v.GetBoolean();
			if(data.TryGetProperty("position", out v))
				t.m_localPosition = (Vector3)convert(v, typeof(Vector3), null);
			if(data.TryGetProperty("rotation", out v))
				t.m_localRotation = (Quaternion)convert(v, typeof(Quaternion), null);
			if(data.TryGetProperty("scale", out v))
				t.m_localScale = (Vector3)convert(v, typeof(Vector3), null);
			if((object)parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			if(data.TryGetProperty("components", out v))
			{
				foreach(JsonElement c in v.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type type = Types.find(typeName);
					if(type == null || !typeof(Component).IsAssignableFrom(type))
						throw new InvalidDataException("no component type " + typeName);
					Component component = type == typeof(Transform) ? t : (Component)Activator.CreateInstance(type, true);
					if(component != t)
						go.attach(component);
					pending.Add(new KeyValuePair<object, JsonElement>(component, c));
				}
			}
			if(data.TryGetProperty("children", out v))
			{
				foreach(JsonElement child in v.EnumerateArray())
					build(child, t, pending);
			}
			return go;
		}

		private static void setMembers(object target, JsonElement data, GameObject root)
		{
			foreach(JsonProperty p in data.EnumerateObject())
			{
				if(p.Name == "type")
					continue;
				Animation animation = target as Animation;
				if(animation != null && p.Name == "clips")
				{
					foreach(JsonProperty clip in p.Value.EnumerateObject())
						animation.AddClip(newClip(clip), clip.Name);
					continue;
				}
				setMember(target, p.Name, p.Value, root);
			}
		}

		private static void setMember(object target, string name, JsonElement value, GameObject root)
		{
			for(Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, members);
				if(field != null)
				{
					field.SetValue(target, convert(value, field.FieldType, root));
					return;
				}
				PropertyInfo property = type.GetProperty(name, members);
				if(property != null && property.CanWrite)
				{
					property.SetValue(target, convert(value, property.PropertyType, root));
					return;
				}
			}
			throw new InvalidDataException(target.GetType().Name + " has no field or property " + name);
		}

		private static AnimationClip newClip(JsonProperty clip)
		{
			AnimationClip c = new AnimationClip();
			c.name = clip.Name;
			c.m_length = (float)clip.Value.GetDouble();
			return c;
		}

		private static float f(JsonElement array, int index)
		{
			return (float)array[index].GetDouble();
		}

		private static object convert(JsonElement value, Type type, GameObject root)
		{
			if(value.ValueKind == JsonValueKind.Null)
				return null;
			if(type == typeof(string))
				return value.GetString();
			if(type == typeof(bool))
				return value.GetBoolean();
			if(type == typeof(int))
				return (int)value.GetDouble();
			if(type == typeof(float))
				return (float)value.GetDouble();
			if(type == typeof(double))
				return value.GetDouble();
			if(type.IsEnum)
				return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
			if(type == typeof(Vector2))
				return new Vector2(f(value, 0), f(value, 1));
			if(type == typeof(Vector3))
				return new Vector3(f(value, 0), f(value, 1), f(value, 2));
			if(type == typeof(Quaternion))
				return Quaternion.Euler(f(value, 0), f(value, 1), f(value, 2));
			if(type == typeof(Color))
				return new Color(f(value, 0), f(value, 1), f(value, 2), value.GetArrayLength() > 3 ? f(value, 3) : 1f);
			if(value.ValueKind == JsonValueKind.String)
				return reference(value.GetString(), type, root);
			if(type == typeof(AnimationClip))
			{
				foreach(JsonProperty clip in value.EnumerateObject())
					return newClip(clip);
			}
			if(type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
				for(int i = 0; i < array.Length; i++)
					array.SetValue(convert(value[i], type.GetElementType(), root), i);
				return array;
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach(JsonElement item in value.EnumerateArray())
					list.Add(convert(item, type.GetGenericArguments()[0], root));
				return list;
			}
			if(value.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(type))
			{
				object instance = Activator.CreateInstance(type, true);
				setMembers(instance, value, root);
				return instance;
			}
			throw new InvalidDataException("cannot read " + value.GetRawText() + " as " + type.Name);
		}

		/// <summary>"res:Path", "@", "@child/path" or "@child/path:ClassName".</summary>
		private static object reference(string text, Type type, GameObject root)
		{
			if(text.StartsWith("res:") && typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = (GameObject)Resources.Load(text.Substring(4), typeof(GameObject));
				return prefab == null ? null : prefab.GetComponent(type);
			}
			if(text.StartsWith("res:"))
				return Resources.Load(text.Substring(4), type);
			if(!text.StartsWith("@"))
				throw new InvalidDataException("cannot read \"" + text + "\" as " + type.Name);
			string path = text.Substring(1);
			string componentName = null;
			int colon = path.LastIndexOf(':');
			if(colon >= 0)
			{
				componentName = path.Substring(colon + 1);
				path = path.Substring(0, colon);
			}
			Transform t = path.Length == 0 ? root.m_transform : root.m_transform.Find(path);
			if((object)t == null)
				throw new InvalidDataException("no object " + text);
			object found;
			if(componentName != null)
				found = t.m_gameObject.GetComponent(Types.find(componentName));
			else if(type == typeof(GameObject) || type == typeof(Object))
				found = t.m_gameObject;
			else
				found = t.m_gameObject.GetComponent(type);
			if(found == null)
				throw new InvalidDataException("no " + type.Name + " at " + text);
			return found;
		}
	}
}
