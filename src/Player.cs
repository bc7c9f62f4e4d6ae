using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress: gold, gems, upgrade levels, scrolls, missions, the changes counter and
/// the cloud user id. Loaded from PlayerPrefs on first use.
///
/// Save format, one string of key=value fields separated by ';':
///   gold=120;gems=5;upg=1:1,101:3;scr=7:11,103:2;mis=mission_1,mission_2;chg=12;uid=0
/// upg: upgrade id:level; scr: scroll id:amount; mis: mission ids; chg: changes counter;
/// uid: cloud user id. A missing field reads as 0 / empty.
/// </summary>
[System.Serializable]
public class Player {
	
	[NonSerialized] public static string saveKey = "PlayerSave";
	
	[NonSerialized] protected static bool loaded;
	[NonSerialized] protected static int gold;
	[NonSerialized] protected static int gems;
	[NonSerialized] protected static SortedDictionary<int, int> upgrades;
	[NonSerialized] protected static Scrolls scrolls;
	[NonSerialized] protected static List<string> missions;
	[NonSerialized] protected static int changes;
	[NonSerialized] protected static uint cloudUserId;
	
	// --- state ---
	
	public static void AddGold(int i) {
		Load();
		gold += i;
		RaiseChangesCounter();
	}
	
	public static void AddGems(int i) {
		Load();
		gems += i;
		RaiseChangesCounter();
	}
	
	public static Scrolls GetScrolls() {
		Load();
		return scrolls;
	}
	
	public static int GetUpgrade(eUpgrade id) {
		Load();
		int v;
		upgrades.TryGetValue((int)id, out v);
		return v;
	}
	
	public static void SetUpgrade(eUpgrade id, int v) {
		Load();
		upgrades[(int)id] = v;
		RaiseChangesCounter();
	}
	
	public static bool HasMission(string id) {
		Load();
		return missions.Contains(id);
	}
	
	public static void RaiseChangesCounter() {
		Load();
		changes++;
	}
	
	public static uint GetSaveCloudUserId() {
		Load();
		return cloudUserId;
	}
	
	// --- local save ---
	
	public static bool HaveGameSave() {
		return PlayerPrefs.HasKey(saveKey);
	}
	
	public static void SaveImmediatelyAfterImportantChange() {
		PlayerPrefs.SetString(saveKey, ExportCloudSave());
		PlayerPrefs.Save();
	}
	
	public static void DeleteSaveOnRegisterNewCloudAccount() {
		PlayerPrefs.DeleteKey(saveKey);
		loaded = true;
		ReadSave(string.Empty);
	}
	
	// --- cloud save ---
	
	public static string ExportCloudSave() {
		Load();
		List<string> upg = new List<string>();
		foreach(KeyValuePair<int, int> e in upgrades)
			upg.Add(e.Key + ":" + e.Value);
		List<string> scr = new List<string>();
		foreach(ScrollData d in scrolls.GetScrollsArray())
			scr.Add((int)d.id + ":" + d.amount);
		
		return "gold=" + gold + ";gems=" + gems + ";upg=" + string.Join(",", upg) + ";scr=" + string.Join(",", scr)
			+ ";mis=" + string.Join(",", missions) + ";chg=" + changes + ";uid=" + cloudUserId;
	}
	
	/// <summary>
	/// The imported save replaces the whole state and becomes the local save.
	/// </summary>
	public static void ImportCloudSave(string save) {
		loaded = true;
		ReadSave(save);
		SaveImmediatelyAfterImportantChange();
	}
	
	public static string GetSavePreviewLabels() {
		return "Gold\nGems\nMissions";
	}
	
	public static string GetSavePreview(string save) {
		Dictionary<string, string> f = ReadFields(save);
		return ReadInt(f, "gold") + "\n" + ReadInt(f, "gems") + "\n" + ReadList(f, "mis").Length;
	}
	
	/// <summary>
	/// More progress (a higher changes counter) is greater.
	/// </summary>
	public static CompareSaveResult CompareSave(string a, string b) {
		int ca = ReadInt(ReadFields(a), "chg");
		int cb = ReadInt(ReadFields(b), "chg");
		if(ca > cb) return CompareSaveResult.ThisIsGreater;
		if(ca < cb) return CompareSaveResult.OtherIsGreater;
		return CompareSaveResult.TheyAreEqual;
	}
	
	// --- reading ---
	
	protected static void Load() {
		if(loaded) return;
		loaded = true;
		ReadSave(PlayerPrefs.GetString(saveKey, string.Empty));
	}
	
	/// <summary>
	/// Replaces the whole state with the save's; an empty save gives a fresh player.
	/// </summary>
	protected static void ReadSave(string save) {
		Dictionary<string, string> f = ReadFields(save);
		gold = ReadInt(f, "gold");
		gems = ReadInt(f, "gems");
		upgrades = new SortedDictionary<int, int>();
		foreach(string e in ReadList(f, "upg")) {
			string[] p = e.Split(':');
			upgrades[int.Parse(p[0])] = int.Parse(p[1]);
		}
		scrolls = new Scrolls();
		foreach(string e in ReadList(f, "scr")) {
			string[] p = e.Split(':');
			scrolls.AddScroll((eScroll)int.Parse(p[0]), int.Parse(p[1]), true);
		}
		missions = new List<string>(ReadList(f, "mis"));
		changes = ReadInt(f, "chg");
		cloudUserId = f.ContainsKey("uid") ? uint.Parse(f["uid"]) : 0;
	}
	
	protected static Dictionary<string, string> ReadFields(string save) {
		Dictionary<string, string> f = new Dictionary<string, string>();
		foreach(string field in save.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
			int eq = field.IndexOf('=');
			if(eq > 0) f[field.Substring(0, eq).Trim()] = field.Substring(eq + 1).Trim();
		}
		return f;
	}
	
	protected static int ReadInt(Dictionary<string, string> f, string key) {
		return f.ContainsKey(key) ? int.Parse(f[key]) : 0;
	}
	
	protected static string[] ReadList(Dictionary<string, string> f, string key) {
		return f.ContainsKey(key) ? f[key].Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries) : new string[0];
	}
}
