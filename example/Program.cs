/*
 * Builds by hand the objects a main-menu scene and a mission scene would hold, advances frames
 * through EngineHost and prints what the game's scripts did. Components whose fields must be wired
 * first sit on objects created inactive and switched on only after every field is set. The menu
 * phase sets the server address and wires the offer wall, ad screen, store and message box, then
 * prints config, offer, ad and store state after twenty frames. The mission phase places the map,
 * units, chest, mission nodes and camera, then runs opening the chest, closing its window, killing
 * an enemy and starting a turn.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the engine host's part: builds the objects that the game's scenes would hold, runs frames
/// and prints what the scripts did. First argument: the config-server folder (default: server/).
/// </summary>
public static class Program
{
	/// <summary>
	/// SetActive runs last, so with active false the caller can add and wire components before
	/// switching the object on.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The test uses Object's bool conversion, so a null or destroyed parent leaves the object
		// at the root.
		if (parent) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	static GameObject Shown(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent(typeof(Renderer));
		return go;
	}

	/// <summary>
	/// Each frame passes 0.1 as its step, so Frames(20) covers 2 seconds of game time.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.Frame(0.1f);
	}

	/// <summary>
	/// The id is what mission nodes refer to: the unitID_destroyed node below takes 2, the enemy
	/// made second.
	/// </summary>
	static Unit MakeUnit(int id, eParty party, Vector3 pos)
	{
		Unit u = Add<Unit>(Obj("Unit " + id));
		u.id = id;
		u.party = party;
		u.transform.position = pos;
		return u;
	}

	/// <summary>
	/// Each node is a child of the mission object holding exactly one condition of the given kind
	/// and parameter.
	/// </summary>
	static MissionLogic Node(GameObject mission, Condition.eCondition kind, int param)
	{
		MissionLogic node = Add<MissionLogic>(Obj("Node " + kind, mission));
		Condition c = new Condition();
		c.condition = kind;
		c.param = param;
		node.conditions = new Condition[] { c };
		return node;
	}

	public static void Main(string[] args)
	{
		string server = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "server"));

		// --- main menu ---
		Application.LoadLevel("mainmenu");
		GameObject cfgGo = Obj("GameConfig", null, false);
		GameConfig cfg = Add<GameConfig>(cfgGo);
		// Every platform's field gets the same address, so whichever one is read points at the
		// local folder.
		cfg.serverUrl = cfg.serverUrl_iOS = cfg.serverUrl_OSX = cfg.serverUrl_WindowsStore = cfg.serverUrl_Steam = "file://" + server;
		cfgGo.SetActive(true);

		Add<OfferWall>(Obj("OfferWall"));
		OfferWall_OpenButton open = Add<OfferWall_OpenButton>(Obj("OfferWall_OpenButton"));
		open.button = Obj("OfferWallButton");

		GameObject adGo = Obj("GameAdScreen", null, false);
		GameAdScreen ad = Add<GameAdScreen>(adGo);
		ad.mainMenuGameAdButton = Shown("GameAdButton");
		ad.mainMenuGameAdButtonText = Add<TextMesh>(Obj("GameAdButtonText"));
		ad.windowGameAd = Obj("GameAdWindow");
		ad.logoTex = Shown("Logo", ad.windowGameAd);
		ad.description = Add<TextMesh>(Obj("Description", ad.windowGameAd));
		ad.screenshotTex = Shown("Screenshot", ad.windowGameAd);
		adGo.SetActive(true);

		Add<IAPManager>(Obj("IAPManager"));
		GameObject boxGo = Obj("MessageBox", null, false);
		MessageBox box = Add<MessageBox>(boxGo);
		box.text = Add<TextMesh>(Obj("Text", boxGo));
		box.buttonClose = Obj("Close", boxGo);
		boxGo.SetActive(true);

		// a returning player: the local save is there
		Player.SaveImmediatelyAfterImportantChange();
		Frames(20);

		Console.WriteLine("Config version in use: " + GameConfig.GetConfigValue(GameConfig.keyConfigVersion));
		OfferWallItem[] offers = OfferWall.instance.GetOfferItems();
		// offers[0] is read only when the array is non-empty, so an empty list prints just the
		// count.
		Console.WriteLine("Offers read: " + offers.Length + (offers.Length > 0 ? " (" + offers[0].name + ", reward " + offers[0].goldReward + ")" : "") + "; open button shown: " + open.button.activeSelf);
		Console.WriteLine("Ad: " + (ad.mainMenuGameAdButton.activeSelf ? "button shown, title \"" + ad.mainMenuGameAdButtonText.text.Replace("\n", " ") + "\"" : "not shown"));
		Console.WriteLine("Store: initialised " + IAPManager.Instance().IsInitializationFinished() + ", gold_500 price " + IAPManager.Instance().GetRealPriceInfo(IAPSku.sku_hexheroes_gold_500));

		// --- mission ---
		Application.LoadLevel("mission_1");
		GameObject mapGo = Obj("Map");
		Add<Map>(mapGo);
		Obj("Tile", mapGo).transform.position = new Vector3(0, 2, 0);
		// The hero is at the origin and the enemies 10 and 20 units along x; the chest below sits
		// 4.33 along z.
		Unit hero = MakeUnit(1, eParty.player, new Vector3(0, 0, 0));
		Unit enemy = MakeUnit(2, eParty.enemy, new Vector3(10, 0, 0));
		MakeUnit(3, eParty.enemy, new Vector3(20, 0, 0));
		Add<UI_Victory>(Obj("UI_Victory"));
		Add<UI_Chest>(Obj("UI_Chest")).text = Add<TextMesh>(Obj("ChestText"));
		Add<Dialogue>(Obj("Dialogue")).text = Add<TextMesh>(Obj("DialogueText"));

		GameObject missionGo = Obj("Mission");
		Add<Mission>(missionGo);
		Node(missionGo, Condition.eCondition.turnEqual, 1);
		Node(missionGo, Condition.eCondition.unitID_destroyed, 2);
		Node(missionGo, Condition.eCondition.stepEqual, 2);
		Chest chest = Add<Chest>(Obj("Chest"));
		chest.transform.position = new Vector3(0, 0, 4.33f);
		chest.goldMin = 10;
		chest.goldMax = 20;

		GameObject pivot = Obj("Pivot");
		Obj("Compass");
		// The camera stays inactive under Pivot until its Camera component, pivot and compass are
		// all assigned.
		GameObject camGo = Obj("Camera", pivot, false);
		camGo.AddComponent(typeof(Camera));
		CameraMove cam = Add<CameraMove>(camGo);
		cam.pivot = pivot.transform;
		cam.compass = GameObject.Find("Compass").transform;
		camGo.SetActive(true);
		Add<MUI_Input>(Obj("MUI_Input"));
		Frames(10);

		Chest.Check(hero.transform.position, true);
		Console.WriteLine("Chest window open: " + UI_Chest.IsVisible() + ", mission gold " + Mission.gold);
		// SendMessage calls OnClickClose by name on the UI_Chest object's components.
		GameObject.Find("UI_Chest").SendMessage("OnClickClose");
		enemy.Hit(100, hero);
		Mission.StartTurn();
		Frames(2);
		// Object's bool conversion makes !chest print True once the chest has been destroyed.
		Console.WriteLine("Chest removed after its window closed: " + !chest);
		Console.WriteLine("After a turn: turn " + Mission.turn + ", step " + Mission.step + ", enemies left " + UnitManager.CountUnits(eParty.enemy));
		// The pitch is relative to Pivot and lies in 0..360, as Quaternion.eulerAngles returns it.
		Console.WriteLine("Camera pitch: " + camGo.transform.localEulerAngles.x.ToString("0.0") + " degrees");
	}
}
