/*
 * Starts the ExperimentLauncher scene on the shipped content or on a folder written per test, with
 * DDE_HOST pointing at a launcher file that holds only the content path. A normal start replaces
 * the loader camera with the lab camera and runs the pendulum setup. The failure tests check the
 * message shown on screen and what still loads despite it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The launcher's experiment start: content.json, the scene bundle, the experiment's assembly and its Setup.</summary>
public class ExperimentTests : ARRun
{
	[Fact]
	public void TheExperimentsSceneIsAddedAndItsSetupRuns()
	{
		Player.Start("ExperimentLauncher");
		Assert.Contains("label \"Preparing experiment  00%\"", Player.Screen());
		Run("frames 8");
		Assert.NotNull(GameObject.Find("/Pendulum/Bob"));
		Assert.Null(GameObject.Find("/Loader Camera"));
		Assert.Equal("Lab Camera", Camera.main.name);
		Assert.NotNull(GameObject.Find("/Experiment: Simple pendulum"));
		Run("quit");
	}

	[Fact]
	public void AMissingAssemblySaysSo()
	{
		string folder = Path.Combine(DataFolder, "content") + "/";
		Directory.CreateDirectory(folder);
		// The scene bundle and extra JSON are copied from the shipped content. content.json names
		// an assembly bundle that does not exist, so the scene must still load while the assembly
		// step reports its full URL.
		foreach (string file in new[] { "PendulumScene.unity3d", "pendulum.json" }) File.Copy(Content + file, folder + file);
		File.WriteAllText(folder + "content.json", "{\"assembly_assetbundle\":\"Missing.unity3d\",\"scene_name\":\"PendulumLab\","
			+ "\"scene_assetbundle\":\"PendulumScene.unity3d\",\"setup_class\":\"Experiments.PendulumSetup\",\"extra_json\":\"pendulum.json\"}");
		File.WriteAllText(Path.Combine(DataFolder, "dde.json"), "{\"getContentPath\":\"" + folder + "\"}");
		Environment.SetEnvironmentVariable("DDE_HOST", Path.Combine(DataFolder, "dde.json"));

		Player.Start("ExperimentLauncher");
		Run("frames 8");
		Assert.Contains("box \"Failed to load assembly at file://" + folder + "Missing.unity3d\"", Player.Screen());
		Assert.NotNull(GameObject.Find("/Pendulum"));
		Run("quit");
	}

	[Fact]
	public void AMissingContentFileLoadsNothing()
	{
		Directory.CreateDirectory(DataFolder);
		File.WriteAllText(Path.Combine(DataFolder, "dde.json"), "{\"getContentPath\":\"" + DataFolder + "/\"}");
		Environment.SetEnvironmentVariable("DDE_HOST", Path.Combine(DataFolder, "dde.json"));

		Player.Start("ExperimentLauncher");
		Run("frames 8");
		string screen = Player.Screen();
		// With no content.json in the folder the launcher shows this message and raises no
		// exception.
		Assert.Contains("CONTENT.JSON DOESN'T EXISTS", screen);
		Assert.DoesNotContain("exception", screen);
		Run("quit");
	}

	[Fact]
	public void BackQuits()
	{
		Player.Start("ExperimentLauncher");
		Run("key Escape");
		Assert.True(Player.HasQuit);
	}
}
