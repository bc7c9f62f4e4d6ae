// Host-only: not an engine API. The frame loop a host (example/, tests) drives, and the scene
// bookkeeping the engine stand-in shares: scene objects, activation messages, pending Starts,
// coroutines and timed destroys.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Mutable state lives in plain static fields whose initial values are the fresh state.
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
		internal static int frameCount = 0;
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>Advances one frame: time, pending Starts, Updates, coroutines, then timed destroys.</summary>
		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			while (pendingStarts.Count > 0)
			{
				MonoBehaviour[] batch = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (MonoBehaviour b in batch)
				{
					if (b.destroyed || b.started || !b.isOn)
						continue;
					b.started = true;
					if (Call(b, "Start") is System.Collections.IEnumerator routine)
						b.StartCoroutine(routine);
				}
			}
			List<MonoBehaviour> updates = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				foreach (Component c in go.components)
					if (c is MonoBehaviour b && b.isOn && b.started)
						updates.Add(b);
			foreach (MonoBehaviour b in updates)
				if (!b.destroyed && b.isOn)
					Call(b, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				co.Resume();
			coroutines.RemoveAll(co => co.done);
			foreach (KeyValuePair<Object, double> entry in timedDestroys.ToArray())
			{
				if (Time.now >= entry.Value)
				{
					timedDestroys.Remove(entry);
					Object.Destroy(entry.Key);
				}
			}
		}

		/// <summary>Brings every component of go and its children in line with activeInHierarchy.</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				RefreshComponent(c);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		/// <summary>First Awake once active, then OnEnable/OnDisable as the active and enabled state changes.</summary>
		internal static void RefreshComponent(Component c)
		{
			GameObject go = c.gameObject;
			if (c.destroyed || c.dying || go.dying)
				return;
			if (go.activeInHierarchy && !c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			bool on = go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
			if (on && !c.isOn)
			{
				c.isOn = true;
				Call(c, "OnEnable");
				if (!c.started && c is MonoBehaviour mb && !pendingStarts.Contains(mb))
					pendingStarts.Add(mb);
			}
			else if (!on && c.isOn)
			{
				c.isOn = false;
				Call(c, "OnDisable");
			}
			if (!go.activeInHierarchy && c is MonoBehaviour script)
				script.StopAllCoroutines();
		}

		/// <summary>A script's message method by name, any access level, inherited ones included.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || (m.GetParameters().Length == 1) == withArg))
						found = m;
			methods[(type, name, withArg)] = found;
			return found;
		}

		/// <summary>Calls a message; an exception inside it is logged, as the engine does.</summary>
		internal static object Invoke(Component c, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
			return null;
		}

		internal static object Call(Component c, string name)
		{
			MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), name, false) : null;
			return m == null ? null : Invoke(c, m, null);
		}
	}
}
