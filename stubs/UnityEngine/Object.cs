// Stand-in for the Unity engine: the base Object (a destroyed object equals null; Destroy,
// Instantiate, FindObjectsOfType, DontDestroyOnLoad), the script attributes and SendMessageOptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		internal bool dying;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		/// <summary>Immediate: OnDisable, OnDestroy, then the object (and a GameObject's children) equals null.</summary>
		public static void Destroy(Object obj)
		{
			// Unity's Destroy only marks the object and removes it at the end of the current
			// frame, so there it still compares non-null right after the call; here OnDisable,
			// OnDestroy and the null state all happen before Destroy returns.
			if (!obj || obj.dying)
				return;
			// A Transform passed here matches no branch and is skipped without a message, whereas
			// Unity refuses it and logs an error.
			if (obj is GameObject go)
			{
				DestroyTree(go);
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.dying = true;
				if (c.isOn)
					EngineHost.Call(c, "OnDisable");
				if (c.awoken)
					EngineHost.Call(c, "OnDestroy");
				c.isOn = false;
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else if (!(obj is Component))
				obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			go.dying = true;
			foreach (Component c in go.components.ToArray())
			{
				if (c.isOn)
				{
					c.isOn = false;
					EngineHost.Call(c, "OnDisable");
				}
			}
			foreach (Component c in go.components.ToArray())
				if (c.awoken)
					EngineHost.Call(c, "OnDestroy");
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			EngineHost.scene.Remove(go);
		}

		/// <summary>Destroys obj once Time.time reaches now + t (checked at the end of each frame).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (obj)
				EngineHost.timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go)
				go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			Transform t = original is Component c ? c.transform : (original as GameObject)?.transform;
			return Clone(original, t ? t.position : Vector3.zero, t ? t.rotation : Quaternion.identity);
		}

		/// <summary>Live components of that type (or GameObjects) on active scene objects, in an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.scene)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type == typeof(GameObject))
					found.Add(go);
				else
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c))
							found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// --- cloning (Instantiate) ---

		static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, 0);
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			EngineHost.Refresh(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.activeField = source.activeSelf;
			Transform from = source.transform, to = go.transform;
			map[source] = go;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.children)
				CloneTree(child.gameObject, map).transform.SetParentRaw(to);
			return go;
		}

		/// <summary>Copies what the engine serializes: public or [SerializeField] fields, not [NonSerialized] (all data fields of engine components).</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && IsSerialized(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == typeof(Object).Assembly))
						f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
		}

		static bool IsSerialized(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerialized(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType && t.Assembly == typeof(Object).Assembly
				|| t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		/// <summary>Objects inside the cloned hierarchy map to their clones; arrays, lists and serializable classes are copied.</summary>
		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (depth > 10)
				return null;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = value.GetType();
			object result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			if (value is IList list)
				foreach (object item in list)
					((IList)result).Add(CloneValue(item, map, depth + 1));
			else
				CopyFields(value, result, map, depth + 1);
			return result;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	/// <summary>AddComponent adds the required component first when the object lacks it.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
