/*
 * Starts the player on a scene name that nobody registered, which must print the load error, run
 * the scripted commands and exit with code 0. A second test switches scenes to check that the
 * object made by CSettings.Init survives while the first scene's own objects do not.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : PlayerRun
{
	[Fact]
	public void UnknownSceneStartsSaysSoAndQuits()
	{
		var output = new StringWriter();
		int code = Player.Run("NoSuchScene", new StringReader("frames 3\nscreen\ntree\nquit\n"), output);

		Assert.Equal(0, code);
		Assert.True(Player.HasQuit);
		Assert.Contains("Level 'NoSuchScene' (-1) couldn't be loaded", output.ToString());
		Assert.Contains("frame 4", output.ToString());
	}

	[Fact]
	public void SceneSwitchKeepsDontDestroyOnLoadObjects()
	{
		Player.Register("First", () => { new GameObject("Floor"); CSettings.Init(); });
		Player.Register("Second", () => new GameObject("Wall"));
		Player.Start("First");

		string tree = Run("scene Second", "tree");

		Assert.Contains("__Settings", tree);
		Assert.Contains("Wall", tree);
		Assert.DoesNotContain("Floor", tree);
		Assert.Equal("Second", Application.loadedLevelName);
		Run("quit");
	}
}
