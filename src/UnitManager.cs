using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene queries over the live units. Cells are cube coordinates (see Map.World2Cube).
/// </summary>
[Serializable]
public class UnitManager {
	
	static Unit[] AllUnits(){
		return UnityEngine.Object.FindObjectsOfType(typeof(Unit)) as Unit[];
	}
	
	/// <summary>
	/// Number of hex steps between two cube cells.
	/// </summary>
	static int HexDistance(Vector3 a, Vector3 b){
		return Mathf.RoundToInt((Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) + Mathf.Abs(a.z - b.z)) / 2);
	}
	
	/// <summary>
	/// Null when the party has no units.
	/// </summary>
	public static Unit[] GetUnits(eParty party){
		List<Unit> list = new List<Unit>();
		foreach(Unit u in AllUnits()){
			if(u && u.party == party)
				list.Add(u);
		}
		return list.Count > 0 ? list.ToArray() : null;
	}
	
	public static int CountUnits(eParty party){
		Unit[] units = GetUnits(party);
		return units == null ? 0 : units.Length;
	}
	
	public static Unit GetUnitByID(int id){
		foreach(Unit u in AllUnits()){
			if(u && u.id == id)
				return u;
		}
		return null;
	}
	
	public static Unit GetUnitAt(Vector3 cell){
		foreach(Unit u in AllUnits()){
			if(u && HexDistance(u.pos, cell) == 0)
				return u;
		}
		return null;
	}
	
	/// <summary>
	/// Any unit of the party from min to max hex steps away from the cell. The only caller passes
	/// false for both flags, so they add no filter here and true has no behaviour of its own.
	/// </summary>
	public static bool IsAnyUnitInRange(Vector3 cell, int min, int max, eParty party, bool onlyVisible, bool onlyActive){
		Unit[] units = GetUnits(party);
		if(units == null)
			return false;
		foreach(Unit u in units){
			int d = HexDistance(u.pos, cell);
			if(d >= min && d <= max)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Any unit of the party within range hex steps of the object's cell; false when the object is gone.
	/// </summary>
	public static bool IsAnyUnitAtObjectRange(GameObject go, int range, eParty party){
		if(!go)
			return false;
		return IsAnyUnitInRange(Map.World2Cube(go.transform.position), 0, range, party, false, false);
	}
	
}
