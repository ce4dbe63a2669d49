using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A run of Gallarel3DScene against the web back end's stand-in.</summary>
public abstract class GalleryRun : PlayerRun
{
	protected readonly ServerFixture server;

	protected GalleryRun(ServerFixture server)
	{
		this.server = server;
		ServerFixture.UseProxy(server.Proxy);
		Environment.SetEnvironmentVariable("UNITY_ACCOUNTS", "asha@school.example");
		Environment.SetEnvironmentVariable("UNITY_LOCATION", null);
	}

	/// <summary>Starts the gallery after its first run, and waits for the home screen.</summary>
	protected void StartGallery()
	{
		// A new process starts with no model open and tweens on; the tests share one.
		GUIController.ProjectAssetBundle = null;
		CTools.SetActivityTweensEnabled(true);
		Player.Start(string.Empty);
		PlayerPrefs.SetInt(Constants.KEY_FIRST_RUN, 1);
		Run("quit");
		Player.Start("Gallarel3DScene");
		Run("wait 3");
	}

	protected static void WaitUntil(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++) Run("frames 3");
		Assert.True(condition());
	}

	protected static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	protected static string[] ModelTitles()
	{
		return GameObject.Find("/MenuCanvas/ModelsPanel/ModelsScrollView/Content").GetComponentsInChildren<Text>(false)
			.Where(t => t.name == "TextTitle").Select(t => t.text).ToArray();
	}

	/// <summary>The caption lines that the titles tool keeps drawing.</summary>
	protected static int CaptionLines()
	{
		return ((System.Collections.IList)typeof(DrawVectorLine).GetField("vLines", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.GetValue(DrawVectorLine.Instance)).Count;
	}

	protected static void OpenSubject(int n)
	{
		Run("button /HomeCanvas/BtnGallery", "wait 1", "button /MenuCanvas/SubjectsPanel/Content/SubjectButton(Clone)[" + n + "]", "wait 1");
	}

}
