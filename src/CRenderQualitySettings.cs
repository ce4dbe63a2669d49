/*
 * Stores the render quality name in PlayerPrefs, defaulting to "Good". The setting is valid only
 * when the name is neither null nor empty.
 */
using UnityEngine;

public class CRenderQualitySettings : CSettingsBase
{
	public string RenderQuality;

	public override void LoadSettings()
	{
		RenderQuality = PlayerPrefs.GetString(Constants.KEY_SETTINGS_RENDERQUALITY, "Good");
	}

	public override void SaveSettings()
	{
		PlayerPrefs.SetString(Constants.KEY_SETTINGS_RENDERQUALITY, RenderQuality);
		PlayerPrefs.Save();
	}

	public override bool IsSettingsValid()
	{
		return string.IsNullOrEmpty(RenderQuality) ? false : true;
	}
}
