// Stand-in for the ScreenshotManager gallery plug-in: saves a blank PNG of the screen's size to $UNITY_DATA/gallery/ALBUM/ and says where.
using System;
using System.Collections;
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class ScreenshotManager
{
	public static event Action<string> ScreenshotFinishedSaving;

	public static IEnumerator Save(string fileName, string albumName, bool callback)
	{
		yield return new WaitForEndOfFrame();
		string folder = Path.Combine(Application.dataFolder, "gallery", albumName);
		Directory.CreateDirectory(folder);
		string path = Path.GetFullPath(Path.Combine(folder, fileName + "_" + Time.frameCount + ".png"));
		using (FileStream stream = File.Create(path))
			new ImageWriter().WritePng(new byte[Screen.width * Screen.height * 3], Screen.width, Screen.height, ColorComponents.RedGreenBlue, stream);
		if (callback && ScreenshotFinishedSaving != null) ScreenshotFinishedSaving(path);
	}
}
