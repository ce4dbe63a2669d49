/*
 * Checks the CSettings singleton and capture settings against a started player. The first test
 * changes values, saves them, quits and starts a second run that must read them back. The second
 * registers a scene that places its own CSettings, and the third compares capture settings before
 * and after a first save.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : PlayerRun
{
	[Fact]
	public void SettingsAndUserProfileSurviveARestart()
	{
		Player.Start(string.Empty);
		// Asking for Instance twice must give one object, and that first use must leave a
		// __Settings object in the scene that holds the defaults asserted below.
		CSettings settings = CSettings.Instance;
		Assert.Same(settings, CSettings.Instance);
		Assert.NotNull(GameObject.Find("__Settings"));
		Assert.True(settings.depthSettings.AutoDepth);
		Assert.Equal(0.12f, settings.depthSettings.DepthSliderValue);
		Assert.Equal("Good", settings.renderQualitySettings.RenderQuality);
		Assert.True(settings.IsDepthSettingsOK && settings.IsRenderQualitySettingsOK && settings.IsCommonSettingsOK);

		settings.depthSettings.AutoDepth = false;
		settings.depthSettings.DepthSliderValue = 0.5f;
		settings.renderQualitySettings.RenderQuality = "Fast";
		settings.SaveSettings();
		CSettings.SetUserData(new CUserData("u7", "Asha", "asha@school.example", "Hill School", "Pune"));
		// Quitting ends this run, so the values read after the next Player.Start can only come
		// from what SaveSettings and SetUserData stored.
		Run("quit");

		Player.Start(string.Empty);
		settings = CSettings.Instance;
		CUserData user = CSettings.GetUserData();
		Assert.False(settings.depthSettings.AutoDepth);
		Assert.Equal(0.5f, settings.depthSettings.DepthSliderValue);
		Assert.Equal("Fast", settings.renderQualitySettings.RenderQuality);
		Assert.Equal(new[] { "u7", "Asha", "asha@school.example", "Hill School", "Pune" },
			new[] { user.userid, user.name, user.email, user.schoolName, user.location });
		Run("quit");
	}

	[Fact]
	public void AnInstanceFoundInTheSceneIsNotInitialized()
	{
		// The registered scene adds its own CSettings before any Instance call, and the asserts
		// expect that component to be returned as it stands, with its OK flags false and an empty
		// user email.
		Player.Register("WithSettings", () => new GameObject("Placed").AddComponent<CSettings>());
		Player.Start("WithSettings");

		Assert.Equal("Placed", CSettings.Instance.name);
		Assert.False(CSettings.Instance.IsDepthSettingsOK);
		Assert.Equal(string.Empty, CSettings.GetUserData().email);
		Run("quit");
	}

	[Fact]
	public void CaptureSettingsNeverSavedAreNotValid()
	{
		Player.Start(string.Empty);
		// A new CCaptureSettings loaded before anything was saved has a width of 1280 but is not
		// valid. After a codec and an audio source are saved, a second instance loads as valid.
		var capture = new CCaptureSettings();
		capture.LoadSettings();
		Assert.Equal(1280, capture.ResolutionWidth);
		Assert.False(capture.IsSettingsValid());

		capture.VideoCodecName = "H264";
		capture.AudioSourceName = "Mic";
		capture.SaveSettings();
		capture = new CCaptureSettings();
		capture.LoadSettings();
		Assert.True(capture.IsSettingsValid());
		Run("quit");
	}
}
