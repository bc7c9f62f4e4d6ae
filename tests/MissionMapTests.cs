/*
 * Builds the mission map from an imported cloud save listing unlocked missions. The scene holds
 * three MissionData entries, a UI_Missions with a ZoomMap, and three MissionButtons activated
 * after their fields are set. The tests then read each button's marker material name, title
 * renderer and scale, the map offset, and which buttons survive.
 */
using UnityEngine;
using Xunit;

public class MissionMapTests : WorldTest
{
	MissionData[] md = new MissionData[3];
	MissionButton[] b = new MissionButton[3];
	UI_Missions ui;
	Transform map;

	void Build(string mis, string tutorial = null, int stars = 0)
	{
		Player.ImportCloudSave("mis=" + mis);
		var mm = new GameObject();
		for (int i = 0; i < 3; i++) (md[i] = Add<MissionData>("m", mm)).scene_name = "mission_" + (i + 1);
		mm.AddComponent<MissionManager>().tutorialMission = tutorial;
		if (stars > 0) md[0].SetStars(stars);
		ui = Add<UI_Missions>("UI");
		ui.descriptionText = (ui.description = new GameObject()).AddComponent<TextMesh>();
		ui.description.SetActive(false);
		map = Add<ZoomMap>("map", ui.gameObject).transform;
		for (int i = 0; i < 3; i++)
		{
			var go = new GameObject();
			go.SetActive(false);
			go.transform.parent = map;
			go.transform.localPosition = new Vector3(10 * i + 10, 5, 0);
			go.AddComponent<Renderer>();
			Add<Renderer>("Text", go).gameObject.AddComponent<TextMesh>();
			(b[i] = go.AddComponent<MissionButton>()).id = "mission_" + (i + 1);
			go.SetActive(true);
		}
		Frames(3);
	}

	string Marker(int i) => b[i].renderer.sharedMaterial.name;
	Renderer Title(int i) => b[i].transform.Find("Text").renderer;

	[Fact]
	public void Buttons()
	{
		Build("mission_1", null, 2);
		Assert.Equal(new[] { "Mission 1", "UI_mission_marker_2", "UI_mission_marker_0" }, new[] { Title(0).GetComponent<TextMesh>().text, Marker(0), Marker(1) });
		Assert.True(b[0].transform.localScale.x == 1 && b[1].transform.localScale.x != 1);
		Assert.True(map.localPosition.x < -1 && map.localPosition.y < -.5f);
		// With mission_1 in the save, mission_2 keeps its button as the next one, while mission_3
		// is destroyed.
		Assert.False(b[2]);
		Assert.True(Title(1).enabled);
		MUI_data.Set(1, false);
		Frames(1);
		Assert.False(Title(1).enabled);
		b[1].Click();
		Assert.True(ui.descriptionText.text == "Mission 2" && ui.description.activeSelf);
	}

	[Fact]
	public void Stars()
	{
		Build("mission_1");
		md[0].SetStars(1);
		// Three AddStar calls on top of 1 still show marker 3, so the count is capped at 3;
		// toggling the button off and on refreshs its marker.
		for (int i = 0; i < 3; i++) md[0].AddStar();
		b[0].gameObject.SetActive(false);
		b[0].gameObject.SetActive(true);
		Assert.Equal("UI_mission_marker_3", Marker(0));
		md[0].SetStars(0, true);
		Assert.Equal(0, md[0].GetStars());
		// After these star changes the save's chg counter reads 3.
		Assert.Contains(";chg=3;", Player.ExportCloudSave());
	}

	[Theory]
	[InlineData("", "100")]
	[InlineData("mission_3", "101")]
	public void LockedMissionRemoved(string mis, string kept)
	{
		Build(mis);
		// kept holds one digit per button, where '1' means that button still exists after Build.
		for (int i = 0; i < 3; i++) Assert.Equal(kept[i] == '1', (bool)b[i]);
	}

	[Fact]
	public void TutorialMarker()
	{
		Build("", "mission_1");
		Assert.Equal("UI_mission_marker_3", Marker(0));
		Assert.Equal(1f, b[0].transform.localScale.x);
		Assert.Equal(Vector3.zero, map.localPosition);
	}
}
