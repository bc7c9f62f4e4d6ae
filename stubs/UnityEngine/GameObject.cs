// Stand-in for the Unity engine: GameObject (components, activation, lookup by name, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeField = true;
		internal bool inScene;
		internal bool keepOnLoad;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		/// <summary>inScene false makes a template (a loaded prefab): no messages, not found, until instantiated.</summary>
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (inScene)
				EngineHost.scene.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeField; } }
		public bool activeInHierarchy { get { return inScene && activeField && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }

		public void SetActive(bool value)
		{
			if (activeField == value)
				return;
			activeField = value;
			EngineHost.Refresh(this);
		}

		/// <summary>On an active object the new script's Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			EngineHost.RefreshComponent(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type || c.GetType().FullName == type)
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		/// <summary>Depth first over this object and its children, active objects only.</summary>
		public Component GetComponentInChildren(Type type)
		{
			Component found = activeInHierarchy ? GetComponent(type) : null;
			for (int i = 0; found == null && i < tr.children.Count; i++)
				found = tr.children[i].gameObject.GetComponentInChildren(type);
			return found;
		}

		/// <summary>An active scene object with that name, or null.</summary>
		public static GameObject Find(string name)
		{
			// Names are matched whole here, so a name with '/' finds only an object literally
			// named that, unlike Unity, which reads it as a path down the hierarchy.
			foreach (GameObject go in EngineHost.scene)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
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

		/// <summary>Calls the method on every script of this (active) object; a 1-parameter method gets value.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MethodInfo m = c is MonoBehaviour && !c.destroyed ? EngineHost.FindMethod(c.GetType(), methodName, value != null) : null;
					if (m != null)
					{
						received = true;
						EngineHost.Invoke(c, m, value);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
