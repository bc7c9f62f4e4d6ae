// Stand-in for the Unity engine: Application, SystemLanguage, Debug, SystemInfo, Screen, Input and
// Time. What a device would report (language, screen, sensors, mouse) is set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Set by LoadLevel, or by the host for the scene it builds.</summary>
		public static string loadedLevelName = "";
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>Host-only: every URL OpenURL was given, in order.</summary>
		public static List<string> openedURLs = new List<string>();

		/// <summary>Scenes are not written: sets the name and destroys every object not kept by DontDestroyOnLoad.</summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			foreach (GameObject go in EngineHost.scene.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad)
					Object.Destroy(go);
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Debug
	{
		/// <summary>Host-only: the number of LogError calls and the text of the last one.</summary>
		public static int errorCount = 0;
		public static string lastError = null;

		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message)
		{
			errorCount++;
			lastError = Convert.ToString(message);
			Console.Error.WriteLine("Error: " + lastError);
		}
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope = false;
		public static bool supportsAccelerometer = false;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Input
	{
		public static Vector3 mousePosition = Vector3.zero;
		static Dictionary<int, bool> mouseButtons = new Dictionary<int, bool>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetMouseButton(int button) { return mouseButtons.TryGetValue(button, out bool down) && down; }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }

		/// <summary>Host-only: the device's button state.</summary>
		public static void SetMouseButton(int button, bool down) { mouseButtons[button] = down; }
		/// <summary>Host-only: the device's axis value (e.g. "Mouse ScrollWheel").</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
	}

	public static class Time
	{
		/// <summary>Seconds since the host's first frame, summed in double so equal steps add up exactly.</summary>
		internal static double now = 0;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
	}
}
