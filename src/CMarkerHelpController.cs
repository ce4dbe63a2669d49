using UnityEngine;

/// <summary>
/// Tells the user which marker to point the camera at, as the launcher describes it: shown while
/// no marker is found in AR mode, and on demand through the help button.
/// </summary>
public class CMarkerHelpController : MonoBehaviour
{
	public static CMarkerHelpController Instance;

	string markerInfo = string.Empty;
	bool showInfo = false;
	bool showHelp = false;
	bool showHelpButton = false;

	private CMarkerHelpController()
	{
		Instance = this;
	}

	public void SetMarkerInfo(string info)
	{
		markerInfo = info;
	}

	public void Show()
	{
		showInfo = true;
	}

	public void Hide()
	{
		showInfo = false;
	}

	public void ShowHelpButton()
	{
		showHelpButton = true;
	}

	/// <summary>
	/// Closes the help: the Help button's second press, and a presentation as it starts.
	/// </summary>
	public void OnClick_BtnHelp()
	{
		showHelp = false;
	}

	void OnGUI()
	{
		// While a capture hides the GUI, the marker help is not drawn either.
		if (!Settings.Instance.ShowGUI) {
			return;
		}
		CTools.VirtualScreenScale();
		if (showInfo || showHelp) {
			GUI.Label(new Rect(460, 400, 1000, 120), markerInfo);
		}
		if (showHelpButton && GUI.Button(new Rect(1780, 20, 120, 74), "Help")) {
			if (showHelp) {
				OnClick_BtnHelp();
			} else {
				showHelp = true;
			}
		}
	}
}
