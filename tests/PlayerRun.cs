using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh on its own UNITY_DATA folder, with the scenes that the start registers.</summary>
public abstract class PlayerRun
{
	protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "player-tests", Guid.NewGuid().ToString("N"));

	protected PlayerRun()
	{
		Environment.SetEnvironmentVariable("UNITY_DATA", DataFolder);
		Environment.SetEnvironmentVariable("DDE_HOST", null);
		Program.RegisterScenes();
	}

	/// <summary>Runs the console commands and returns what the player printed.</summary>
	protected static string Run(params string[] commands)
	{
		var output = new StringWriter();
		foreach (string command in commands)
			Player.Execute(command, output);
		return output.ToString();
	}
}
