using UnityEngine;

/// <summary>
/// Takes the viewer's tool buttons to the main controller, and shows the gesture hint of the mode
/// chosen.
/// </summary>
public class TTGUIHandler : MonoBehaviour
{
	CMainController Main { get { return GUIController.Instance.mainController; } }

	void OnClick_BB_Peel()
	{
		Main.SendMessage("OnPeel");
		HelpPanelController.Instance.ShowTouchDragHelp(HelpPanelController.TAG_PEELING);
	}

	void OnClick_BB_Peel_undo()
	{
		Main.UndoPeel();
	}

	void OnClick_BB_Glassy()
	{
		Main.SendMessage("OnGlassy");
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_GLASSY);
	}

	void OnClick_BB_Glassy_undo()
	{
		AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Glassy_u));
		GUIController.Instance.MakeAllOpaque();
	}

	void OnClick_BB_Explode()
	{
		Main.SendMessage("OnExplode");
	}

	void OnClick_BB_Implode()
	{
		Main.SendMessage("OnImplode");
	}

	void OnClick_BB_Hide()
	{
		Main.SendMessage("OnHide");
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_HIDE);
	}

	void OnClick_BB_Unhide()
	{
		Main.SendMessage("OnUnhide");
	}

	void OnClick_BB_Highlight()
	{
		Main.activeAction = CMainController.ActionMode.HIGHLIGHT;
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_HIGHLIGHT);
	}

	void OnClick_BB_Highlight_undo()
	{
		CBoundingBoxController.ClearAllBoundingBoxes();
	}

	void OnClick_BB_Analyze()
	{
		Main.activeAction = CMainController.ActionMode.ANALYZE;
		HelpPanelController.Instance.ShowTouchHelp(HelpPanelController.TAG_ANALYZE);
	}

	void OnClick_BB_Reset()
	{
		Main.SendMessage("OnReset");
	}

	void OnClick_BB_ClearTitles()
	{
		Main.ClearTitles();
	}

	void OnClick_SuggestUs()
	{
		GUIController.Instance.SendMessage("OnClicked_SuggestUs");
	}
}
