using UnityEngine;

[System.Serializable]
public class AntiCheat
{
	protected static bool initialized = false;

	// The game's anti-cheat setup, once per run.
	public static void Initialize()
	{
		if (initialized)
		{
			return;
		}

		initialized = true;
		Debug.Log("AntiCheat: initialized");
	}
}
