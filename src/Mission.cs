/*
 * Keeps mission-wide state in statics (turn, step, gold, scrolls) and drives the child logic nodes
 * under its transform through messages. Awake resets the counters. Start waits four frames, then
 * sends TestLogic and a first StepLogic to every child. Each StartTurn raises the turn and sends
 * StepLogic again. The save string joins turn, step, gold, scrolls and one active flag per child
 * with '@', and LoadFromString reads them back in the same child order.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Mission : MonoBehaviour {
	
	[NonSerialized] public static Mission instance;
	
	[NonSerialized] public static int turn = 1;
	[NonSerialized] public static int step = 0;
	[NonSerialized] public static int gold = 0;
	[NonSerialized] private static Scrolls scrolls;
	
	public string victoryDialog = string.Empty;
	private int turnsWithNoEnemy;
	
	public static void AddGold(int i){
		gold += i;
	}
	
	public static void AddScroll(eScroll s, int i){
		scrolls.AddScroll(s, i, true);
	}
	
	public static ScrollData[] GetScrollsArray(){
		return scrolls.GetScrollsArray();
	}
	
	public static Scrolls GetScrolls(){
		return scrolls;
	}
	
	
	
	// --- --- ---
	
	public virtual void Awake(){
		instance = this;
		turn = 0;
		step = 0;
		gold = 0;
		scrolls = new Scrolls();
	}

	public virtual IEnumerator Start(){
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		
		Test();
		Work();
		turnsWithNoEnemy = 0;
	}
	
	public static void StartTurn(){
		turn ++;
		instance.Work();
		
		if(!SaveLoadManager.IsCurrentMissionTutorial()) {
			if(UnitManager.CountUnits(eParty.enemy) < 1)
				instance.turnsWithNoEnemy++;
			
			// Outside tutorials, victory comes after two turns counted with no enemies. The
			// counter is only reset in Start, so those turns need not be consecutive.
			if(instance.turnsWithNoEnemy>1){
				StopLogic();
				UI_Victory.Victory();
			}
		}
	}
	
	public virtual void Test(){
		foreach(Transform node in transform){
			node.gameObject.SendMessage("TestLogic");
		}
	}
	
	public virtual void Work(){
		foreach(Transform node in transform){
			node.gameObject.SendMessage("StepLogic");
		}
	}
	
	public static void StopLogic(){
		foreach(Transform node in instance.transform){
			node.gameObject.SendMessage("DeactiveNode");
		}
	}
	
	public virtual string GetScrollsSave() {
		if (scrolls == null)
			return  "0";
		ScrollData[] sa = scrolls.GetScrollsArray();
		if (sa == null) 
			return  "0";
			
		string r = string.Empty;
		int c = 0;
		for (int n=0; n<sa.Length; n++) {
			int id = (int)sa[n].id;
			// Each scroll adds "id;amount;", so two scrolls give, for example, 3;2;5;1; with a
			// trailing separator.
			r = r + id + ";" + sa[n].amount+";";
			c++;
		}
		return c < 1 ? "0" : r;
	}

	public virtual void LoadScrollsFromSave(string s) {
		string[] e = s.Split(';');
		if (e.Length < 2)
			return;
		// Reads values in pairs and stops at Length-1 to skip the empty element left by the final
		// ';'. The string "0" splits into one part and loads nothing.
		for (int n=0; n<e.Length - 1; n+=2) {
			scrolls.AddScroll((eScroll)int.Parse(e[n]), int.Parse(e[n+1]), true);
		}
	}
	
	
	public static string GetSaveString(){
		string s = string.Empty + turn + "@" + step + "@" + gold + "@";
		s = s + instance.GetScrollsSave() + "@";
		
		foreach(Transform node in instance.transform){
			MissionLogic l = node.gameObject.GetComponent(typeof(MissionLogic)) as MissionLogic;
			// Every child must have a MissionLogic component.
			s = s + (l.isActive ? "1" : "0" )+ "@";
		}
		
		return s;
	}
	
	public static void LoadFromString(string str){
		string[] s = str.Split('@');
		
		turn = int.Parse(s[0]);
		step = int.Parse(s[1]);
		gold = int.Parse(s[2]);
		instance.LoadScrollsFromSave(s[3]);
		
		int i = 4;
		
		foreach(Transform node in instance.transform){
			// Stops at the end of the data or at the empty element after the final '@', and leaves
			// the remaining children unchanged.
			if(i >= s.Length)
				break;
			if(s[i] == string.Empty)
				break;
			MissionLogic l = node.gameObject.GetComponent(typeof(MissionLogic)) as MissionLogic;
			l.isActive = int.Parse(s[i]) > 0;
			i++;
		}
		
		UI_ScrollsWindow.UpdateButtons();
	}
	
}
