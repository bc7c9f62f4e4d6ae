/*
 * Activates a GameConfig whose serverUrl comes from Server() and checks one key read from the
 * served config.
 */
using UnityEngine;
using Xunit;

public class BuildTests : WorldTest
{
	[Fact]
	public void GameConfigReadsBundledConfig()
	{
		GameObject go = new GameObject("GameConfig");
		go.SetActive(false);
		go.AddComponent<GameConfig>().serverUrl = Server();
		go.SetActive(true);
		Frames(2);
		Assert.Equal("HexHeroes", GameConfig.GetConfigValue("GameID"));
	}
}
