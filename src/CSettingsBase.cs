/*
 * Base for settings groups; each group loads, saves and validates its own values.
 */
using UnityEngine;

public abstract class CSettingsBase : YieldInstruction
{
	public abstract void LoadSettings();
	public abstract void SaveSettings();
	public abstract bool IsSettingsValid();
	
	protected CSettingsBase ()
	{
	}
}
