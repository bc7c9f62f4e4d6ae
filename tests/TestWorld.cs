using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a fresh world: every static field of the game and of the engine stand-in goes
/// back to the value it had before the first test (empty collections are made anew).
/// </summary>
public abstract class WorldTest
{
	static List<KeyValuePair<FieldInfo, object>> initial;

	protected WorldTest()
	{
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly asm in new[] { typeof(GameConfig).Assembly, typeof(GameObject).Assembly })
				foreach (Type t in asm.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) initial.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
				}
		}
		foreach (var p in initial)
		{
			object v = p.Value;
			bool fresh = v is ICollection c && c.Count == 0 && !(v is Array);
			if (p.Key.IsInitOnly)
			{
				if (fresh && p.Key.GetValue(null) is IList l) l.Clear();
				else if (fresh && p.Key.GetValue(null) is IDictionary d) d.Clear();
				continue;
			}
			p.Key.SetValue(null, fresh ? Activator.CreateInstance(v.GetType()) : v);
		}
	}

	protected static void Frames(int n, float dt = 0.1f)
	{
		for (int i = 0; i < n; i++) EngineHost.Frame(dt);
	}

	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		return (T)go.AddComponent(typeof(T));
	}

	/// <summary>A config-server folder with the given files ("name", "text", ...); returns its file:// URL.</summary>
	protected static string Server(params string[] files)
	{
		string dir = Path.Combine(Path.GetTempPath(), "hexcfg_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		for (int i = 0; i + 1 < files.Length; i += 2) File.WriteAllText(Path.Combine(dir, files[i]), files[i + 1]);
		return "file://" + dir;
	}
}
