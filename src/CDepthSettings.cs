/*
 * Keeps the automatic-depth flag and the depth slider value in PlayerPrefs, defaulting to on and
 * 0.12 when nothing is saved. The flag is stored as 1 or 0, and any values count as valid.
 */
using UnityEngine;

public class CDepthSettings : CSettingsBase
{
	public bool AutoDepth;
	public float DepthSliderValue;

	public override void LoadSettings()
	{
		AutoDepth = PlayerPrefs.GetInt(Constants.KEY_SETTINGS_AUTODEPTH, 1) == 1;
		DepthSliderValue = PlayerPrefs.GetFloat(Constants.KEY_SETTINGS_DEPTH_SLIDERVALUE, 0.12f);
	}

	public override void SaveSettings()
	{
		PlayerPrefs.SetInt(Constants.KEY_SETTINGS_AUTODEPTH, AutoDepth ? 1 : 0);
		PlayerPrefs.SetFloat(Constants.KEY_SETTINGS_DEPTH_SLIDERVALUE, DepthSliderValue);
		PlayerPrefs.Save();
	}

	public override bool IsSettingsValid()
	{
		return true;
	}
}
