/*
 * Each tool button first checks the lock, then either sends a message by name to the main
 * controller's object, calls it directly, or sets its active action, and then shows that gesture's
 * hint. Main reads GUIController's main controller on every use, so it follows whatever controller
 * is assigned there.
 */
using UnityEngine;

/// <summary>
/// Takes the viewer's tool buttons to the main controller, and shows the gesture hint of the mode
/// chosen.
/// </summary>
public class TTGUIHandler : MonoBehaviour
{
	CMainController Main { get { return GUIController.Instance.mainController; } }

	// A locked model's tools show the product screen and act on nothing.
	bool Locked() { return GUIController.Instance.ShowProductIfLocked(); }

	void OnClick_BB_Peel()
	{
		if (Locked()) return;
		// SendMessage calls a method of this name on every component of the main controller's
		// object; a renamed handler leaves the button doing nothing but logging an error.
		Main.SendMessage("OnPeel");
		HelpPanelController.Instance.ShowTouchDragHelp(HelpPanelController.TAG_PEELING);
	}

	void OnClick_BB_Peel_undo()
	{
		if (Locked()) return;
		Main.UndoPeel();
	}

	void OnClick_BB_Glassy()
	{
		if (Locked()) return;
		Main.SendMessage("OnGlassy");
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_GLASSY);
	}

	void OnClick_BB_Glassy_undo()
	{
		if (Locked()) return;
		AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Glassy_u));
		// This restores every see-through part at once, not just the last one made glassy.
		GUIController.Instance.MakeAllOpaque();
	}

	void OnClick_BB_Explode()
	{
		if (Locked()) return;
		Main.SendMessage("OnExplode");
	}

	void OnClick_BB_Implode()
	{
		if (Locked()) return;
		Main.SendMessage("OnImplode");
	}

	void OnClick_BB_Hide()
	{
		if (Locked()) return;
		Main.SendMessage("OnHide");
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_HIDE);
	}

	void OnClick_BB_Unhide()
	{
		if (Locked()) return;
		Main.SendMessage("OnUnhide");
	}

	void OnClick_BB_Highlight()
	{
		if (Locked()) return;
		// Unlike the message-sent tools, highlight only sets the main controller's active action.
		Main.activeAction = CMainController.ActionMode.HIGHLIGHT;
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_HIGHLIGHT);
	}

	void OnClick_BB_Highlight_undo()
	{
		if (Locked()) return;
		CBoundingBoxController.ClearAllBoundingBoxes();
	}

	void OnClick_BB_Analyze()
	{
		if (Locked()) return;
		Main.activeAction = CMainController.ActionMode.ANALYZE;
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_ANALYZE);
	}

	void OnClick_BB_Reset()
	{
		if (Locked()) return;
		Main.SendMessage("OnReset");
	}

	void OnClick_BB_ClearTitles()
	{
		if (Locked()) return;
		Main.ClearTitles();
	}

	void OnClick_SuggestUs()
	{
		// Sent by name because GUIController's handler is private; this is the one button with no
		// lock check.
		GUIController.Instance.SendMessage("OnClicked_SuggestUs");
	}
}
