// Stand-in for the Unity engine: Resources.Load over the Resources folder copied beside the build.
// "X.txt" -> TextAsset, "X.mat" -> blank Material, "X.png" -> blank Texture2D, "X.prefab" -> a
// GameObject template (not in the scene) whose file lists its component type names, one a line.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>The asset at path (no extension) of that type, the same object on each load; null when absent.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string ext in new[] { ".txt", ".mat", ".png", ".prefab" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (!File.Exists(file) || !systemTypeInstance.IsAssignableFrom(KindOf(ext)))
					continue;
				if (!loaded.TryGetValue(file, out Object asset) || !asset)
					loaded[file] = asset = Read(file, ext);
				return asset;
			}
			return null;
		}

		static Type KindOf(string ext)
		{
			switch (ext)
			{
				case ".txt": return typeof(TextAsset);
				case ".mat": return typeof(Material);
				case ".png": return typeof(Texture2D);
				default: return typeof(GameObject);
			}
		}

		static Object Read(string file, string ext)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (ext)
			{
				case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
				case ".mat": return new Material { name = name };
				case ".png":
					Texture2D texture = Texture2D.FromBytes(File.ReadAllBytes(file));
					texture.name = name;
					return texture;
			}
			GameObject template = new GameObject(name, false);
			foreach (string line in File.ReadAllLines(file))
			{
				string typeName = line.Trim();
				if (typeName.Length == 0)
					continue;
				Type type = FindComponentType(typeName);
				if (type != null)
					template.AddComponent(type);
				else
					Debug.LogError("Resources.Load: unknown component " + typeName + " in " + file);
			}
			return template;
		}

		/// <summary>Engine types first, then the loaded assemblies.</summary>
		static Type FindComponentType(string typeName)
		{
			Type type = typeof(Object).Assembly.GetType("UnityEngine." + typeName);
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				type = type ?? assembly.GetType(typeName);
			return type != null && typeof(Component).IsAssignableFrom(type) ? type : null;
		}
	}
}
