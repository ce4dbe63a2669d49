/*
 * A settings implementation with nothing to load or save, which always reports itself valid.
 */
using UnityEngine;

public class CCommonSettings : CSettingsBase
{

    public override void LoadSettings() {
    }

    public override void SaveSettings() {
    }

    public override bool IsSettingsValid() {
        return true;
    }

}
