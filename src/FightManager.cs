using UnityEngine;
using System;

[Serializable]
public class FightManager {
	
	// The last move that can be taken back: the unit that moved and the cell it came from.
	[NonSerialized] public static Unit undoUnit;
	[NonSerialized] public static Vector3 undoPos;
	
	public static void ClearUndoMove(){
		undoUnit = null;
		undoPos = Vector3.zero;
	}
	
}
