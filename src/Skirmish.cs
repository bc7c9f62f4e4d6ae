using System;

[Serializable]
public class Skirmish {
	
	// True in a skirmish (random) battle, where chests fill themselves by difficulty.
	[NonSerialized] public static bool skirmish;
	[NonSerialized] public static int difficulty;
	
}
