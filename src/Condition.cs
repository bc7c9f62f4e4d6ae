/*
 * Evaluates one serializable mission trigger. Check switches on the eCondition kind and reads the
 * global mission counters, the unit registry or the linked GameObject to return true or false. It
 * returns false for any kind it does not match. The fields param, go and range change meaning with
 * the kind: param can be a step, a turn, a unit ID or an enemy count. CheckData is a separate
 * validation pass that only logs an error when a referenced unit is missing.
 */
using UnityEngine;
using System;

[Serializable]
public class Condition {
	
	/// <summary>
	/// Chooses which branch of Check runs and how param, go and range are read.
	/// </summary>
	public eCondition condition;
	
	public int param;
	
	public GameObject go;
	public int range;
	
	public Condition(){
		
	}
	
	public virtual bool Check(){
		bool ret = false;
		Unit unit;
		
		switch(condition){
			case eCondition.stepEqual :
				if(Mission.step == param) ret = true;
				break;
			case eCondition.turnEqual :
				if(Mission.turn == param) ret = true;
				break;
				
			case eCondition.enemyPartyDestroyed :
				ret = UnitManager.CountUnits(eParty.enemy) < 1;
				break;
				
			case eCondition.unitID_destroyed :
				if(!UnitManager.GetUnitByID(param)) ret = true;
				break;
				
			case eCondition.unitID_at_object :
				unit = UnitManager.GetUnitByID(param);
				// The distance threshold is fixed at 5 world units, and range is not used here.
				if(unit && (unit.transform.position - go.transform.position).magnitude < 5) ret = true;
				break;
				
			case eCondition.unitID_at_object_range :
				unit = UnitManager.GetUnitByID(param);
				// The radius grows with range: range 0 gives 5 units, and range 2 gives 15.
				if(unit && (unit.transform.position - go.transform.position).magnitude < 5 * (range + 1)) ret = true;
				break;
				
			case eCondition.objectRemoved :
				if(!go) ret = true;
				break;
				
			case eCondition.always_true :
				ret = true;
				break;
				
			case eCondition.hp_below :
				unit = UnitManager.GetUnitByID(param);
				// Here range holds the HP threshold, not a distance, and a missing unit gives
				// false.
				if(unit && unit.GetHP() < range) ret = true;
				break;
				
			case eCondition.enemyPartyCountLowerThan :
				ret = UnitManager.CountUnits(eParty.enemy) < param;
				break;
				
			case eCondition.unitID_isAlive :
				unit = UnitManager.GetUnitByID(param);
				if(unit && unit.GetHP() > 0) ret = true;
				break;
			
			case eCondition.isAnyPlayerUnitNearUnitID :
				unit = UnitManager.GetUnitByID(param);
				if(unit) ret = UnitManager.IsAnyUnitInRange(unit.pos, 1, range, eParty.player, false, false);
				break;
				
			case eCondition.isAnyPlayerUnitNearGameObject :
				ret = UnitManager.IsAnyUnitAtObjectRange(go, range, eParty.player);
				break;
			
			case eCondition.isEnemyUnitIdEliminated :
				unit = UnitManager.GetUnitByID(param);
				// The unit counts as eliminated if it is missing or if it now belongs to another
				// party.
				if(!unit) ret = true;
					else if(unit.GetParty() != eParty.enemy) ret = true;
				break;
			
		}
		
		return ret;
	}
	
	public virtual void CheckData(){
		switch(condition){
			case eCondition.hp_below :
			case eCondition.unitID_destroyed :
				if(!UnitManager.GetUnitByID(param))
					Debug.LogError("brak unita o ID:"+param);
				break;
		}
	}
	
	[Serializable]
	public enum eCondition{
		turnEqual, stepEqual, unitID_destroyed, enemyPartyDestroyed,
		unitID_at_object, always_true, objectRemoved, unitID_at_object_range,
		hp_below, enemyPartyCountLowerThan, unitID_isAlive,
		isAnyPlayerUnitNearUnitID, isAnyPlayerUnitNearGameObject,
		isEnemyUnitIdEliminated
	}
	
}
