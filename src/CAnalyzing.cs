using UnityEngine;

/// <summary>
/// Analyze mode: a tapped part is handed to the AppManager to be looked at on its own; going back
/// to the main view ends that look.
/// </summary>
public class CAnalyzing : MonoBehaviour {

    // True while CAnalyze shows a part on its own.
    public bool isInAnalyzingMode
    {
        get { return CAnalyze.Instance != null && CAnalyze.Instance.analyzing; }
    }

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
        if (target != null)
        {
            HelpPanelController.Instance.OnCompleteTouch(HelpPanelController.TAG_ANALYZE);
            AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Analyze));
            GameObject.Find("/AppManager").SendMessage("OnAnalyze", target.transform);
        }
    }

    public void goBackToMainView()
    {
        if (isInAnalyzingMode)
        {
            AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Analyze_u));
            CAnalyze.Instance.OnClickBack();
        }
    }
}
