using System;
using System.IO;
using UnityEngine;

/// <summary>A run of the AR science viewer, started by the launcher stand-in on the shipped content.</summary>
public abstract class ARRun : PlayerRun
{
	protected static readonly string Content = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/DDEHost/content/"));

	/// <summary>Starts the viewer with the launcher naming this model, board and physics flag.</summary>
	protected void StartViewer(string model = "Heart", int board = 1, int physics = 0, string content = null)
	{
		string host = Path.Combine(DataFolder, "dde.json");
		Directory.CreateDirectory(DataFolder);
		File.WriteAllText(host, "{\"getModelToLoad\":\"" + model + "\",\"getContentPath\":\"" + (content ?? Content) + "\",\"getBoardId\":" + board
			+ ",\"getMarkerInfo\":\"Heart marker, page 112\",\"isCBSEPhysics\":" + physics + ",\"getStudentId\":2002}");
		Environment.SetEnvironmentVariable("DDE_HOST", host);
		Player.Start("AR_Animals");
		Run("frames 5");
	}

}
