/*
 * Tests mission logic: MissionLogic nodes, each with one Condition, that advance Mission.step over
 * turns. It also covers victory handling, the Mission save string, and every Condition kind
 * checked against a live scene. Win adds a component with a TextMesh child and assigns it by
 * reflection to the component's public field named text. U places a unit with an id and party on
 * the x axis.
 */
using UnityEngine;
using Xunit;
using C = Condition.eCondition;

public class MissionTests : WorldTest
{
	internal static TextMesh Win<T>() where T : Component
	{
		T w = Add<T>(typeof(T).Name);
		TextMesh t = Add<TextMesh>("text", w.gameObject);
		w.GetType().GetField("text").SetValue(w, t);
		return t;
	}

	internal static Unit U(int id, eParty p, float x = 0)
	{
		Unit u = Add<Unit>("u" + id);
		u.id = id; u.party = p; u.transform.position = new Vector3(x, 0, 0);
		return u;
	}

	static MissionLogic[] Nodes(params C[] kinds)
	{
		GameObject m = Add<Mission>("Mission").gameObject;
		MissionLogic[] n = new MissionLogic[kinds.Length];
		for (int i = 0; i < n.Length; i++)
		{
			n[i] = Add<MissionLogic>("n" + i, m);
			// Params come by index from { 0, 2, 2, 9 }, so Nodes accepts at most four kinds; every
			// condition gets range 5.
			n[i].conditions = new[] { new Condition { condition = kinds[i], param = new[] { 0, 2, 2, 9 }[i], range = 5 } };
		}
		return n;
	}

	[Fact] // nodes: turnEqual 0, unitID_destroyed 2, stepEqual 2, hp_below of a missing unit 9
	public void LogicChainsStepsOverTurns()
	{
		Unit e = U(2, eParty.enemy);
		MissionLogic[] n = Nodes(C.turnEqual, C.unitID_destroyed, C.stepEqual, C.hp_below);
		Frames(5);
		// The hp_below node names unit 9, which is absent, so an error is logged. Step reaches 1
		// first; after the enemy dies and a turn starts, it is 3 and only the last node stays
		// active.
		Assert.Equal(("brak unita o ID:9", 1), (Debug.lastError, Mission.step));
		e.Hit(10, null);
		Mission.StartTurn();
		Assert.Equal((1, 3), (Mission.turn, Mission.step));
		Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(n, l => l.isActive));
	}

	[Theory] // victory after two turns with no enemy, never in the tutorial
	[InlineData(false)]
	[InlineData(true)]
	public void VictoryOutsideTutorial(bool tut)
	{
		Application.loadedLevelName = "m1";
		Add<MissionManager>("mm").tutorialMission = tut ? "m1" : "m0";
		Win<Dialogue>();
		UI_Victory v = Add<UI_Victory>("v");
		MissionLogic n = Nodes(C.stepEqual, C.stepEqual)[1];
		Mission.instance.victoryDialog = "tWin";
		Frames(5);
		Mission.StartTurn();
		Assert.False(v.gameObject.activeSelf);
		Mission.StartTurn();
		// After two turns with no enemy, victory shows and its dialog opens, except in the
		// tutorial mission, where the second node stays active.
		Assert.Equal((!tut, !tut, tut), (v.gameObject.activeSelf, Dialogue.IsOpen(), n.isActive));
	}

	[Fact]
	public void SaveLoadsIntoFreshMission()
	{
		Nodes(C.turnEqual, C.unitID_destroyed, C.stepEqual);
		U(2, eParty.enemy);
		Frames(5);
		Mission.AddGold(40);
		Mission.AddScroll(eScroll.potionHeal, 1);
		Mission.AddScroll(eScroll.rage, 1);
		Mission.AddScroll(eScroll.rage, 1);
		string s = Mission.GetSaveString();
		// Turn 0 and step 1 lead, then gold 40, then the two scroll kinds with counts 2 and 1,
		// then per-node flags.
		Assert.Equal("0@1@40@3;2;103;1;@0@1@1@", s);
		Application.LoadLevel("m");
		TextMesh t = Win<UI_ScrollsWindow>();
		Nodes(C.always_true, C.always_true, C.always_true);
		Mission.LoadFromString(s);
		Assert.Equal(s, Mission.GetSaveString());
		Assert.Equal("3: 2\n103: 1\n", t.text);
	}

	[Fact]
	public void FewerFlagsKeepLaterNodes()
	{
		MissionLogic[] n = Nodes(C.always_true, C.always_true);
		// The string carries fewer node flags than there are nodes. The first node takes the saved
		// inactive flag while the second keeps its active default.
		Mission.LoadFromString("2@1@0@0@0@");
		Assert.Equal((2, false, true), (Mission.turn, n[0].isActive, n[1].isActive));
	}

	[Fact] // each kind, before and after the enemy (id 2, hp 3, two hex steps from player 1) dies
	public void ConditionsAnswerFromScene()
	{
		U(1, eParty.player); U(3, eParty.friend, 40);
		Unit e = U(2, eParty.enemy, 10);
		e.hp = 3;
		GameObject o = new GameObject("o"), eg = e.gameObject;
		o.transform.position = new Vector3(0, 0, 1);
		// Each row is kind, param, object, range, the result before the enemy dies and the result
		// after. For example, hp_below with range 4 holds at hp 3, but range 3 does not.
		var rows = new (C, int, GameObject, int, bool, bool)[] {
			(C.turnEqual, 1, null, 0, true, true), (C.turnEqual, 2, null, 0, false, false),
			(C.stepEqual, 0, null, 0, true, true), (C.stepEqual, 1, null, 0, false, false),
			(C.unitID_destroyed, 2, null, 0, false, true), (C.unitID_isAlive, 2, null, 0, true, false),
			(C.enemyPartyDestroyed, 0, null, 0, false, true), (C.enemyPartyCountLowerThan, 1, null, 0, false, true),
			(C.isEnemyUnitIdEliminated, 2, null, 0, false, true), (C.isEnemyUnitIdEliminated, 3, null, 0, true, true),
			(C.hp_below, 2, null, 4, true, false), (C.hp_below, 2, null, 3, false, false),
			(C.unitID_at_object, 1, o, 0, true, true), (C.unitID_at_object, 2, o, 0, false, false),
			(C.unitID_at_object_range, 2, o, 2, true, false), (C.objectRemoved, 0, eg, 0, false, true),
			(C.always_true, 0, null, 0, true, true), (C.isAnyPlayerUnitNearGameObject, 0, eg, 2, true, false),
			(C.isAnyPlayerUnitNearUnitID, 2, null, 2, true, false), (C.isAnyPlayerUnitNearUnitID, 2, null, 1, false, false),
		};
		// The increment step hits the enemy for its full 3 hp between the two passes, so the
		// second pass sees it dead.
		for (int k = 0; k < 2; k++, e.Hit(3, null))
			for (int i = 0; i < rows.Length; i++)
			{
				var r = rows[i];
				Condition c = new Condition { condition = r.Item1, param = r.Item2, go = r.Item3, range = r.Item4 };
				Assert.Equal((k, i, k == 0 ? r.Item5 : r.Item6), (k, i, c.Check()));
			}
	}
}
