using UnityEngine;

/// <summary>
/// Analyze mode: a tapped part is handed to the AppManager to be looked at on its own; going back
/// to the main view ends that look.
/// </summary>
public class CAnalyzing : MonoBehaviour {

    public bool isInAnalyzingMode = false;

    void OnEnable()
    {
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }

    void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        if (isInAnalyzingMode || GUIController.Instance.IsInDrawingMode || fingerIndex != FingerGestures.LEFT_MOUSE_BUTTON)
        {
            return;
        }

        GameObject target = CTools.GetHitObject(fingerPos);
        GameObject appManager = GameObject.Find("/AppManager");
        if (target != null && appManager != null)
        {
            isInAnalyzingMode = true;
            HelpPanelController.Instance.OnCompleteTouch(HelpPanelController.TAG_ANALYZE);
            AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Analyze));
            appManager.SendMessage("OnAnalyze", target.transform);
        }
    }

    public void goBackToMainView()
    {
        GameObject appAnalyze = GameObject.Find("/AppAnalyze");
        if (appAnalyze != null)
        {
            appAnalyze.SendMessage("OnClickBack");
        }
        AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Analyze_u));
        isInAnalyzingMode = false;
    }
}
