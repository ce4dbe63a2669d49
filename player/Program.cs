// The start: registers one builder a scene, then runs the stand-in player on the scene named on the command line.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>Each builder creates what its scene holds, as far as the scripts look it up or are handed it.</summary>
	public static void RegisterScenes()
	{
		Player.Register("AR_Animals", ARAnimalsScene.Build);
		Player.Register("Gallarel3DScene", GallarelScene.Build);
		Player.Register("AnnotationScene", ARAnimalsScene.BuildAnnotation);
		Player.Register("ExperimentLauncher", ExperimentLauncherScene.Build);
	}

	public static int Main(string[] args)
	{
		RegisterScenes();
		return Player.Run(args.Length > 0 ? args[0] : string.Empty, Console.In, Console.Out);
	}
}
