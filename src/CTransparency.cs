using UnityEngine;

/// <summary>
/// Tap-to-see-through mode, the twin of COpacity: keeps a tapped part's own materials in
/// CStore.MaterialData and gives it glassy copies of them.
/// </summary>
public class CTransparency : MonoBehaviour {

    // The alpha of a glassy part.
    private const float GLASSY_ALPHA = 0.3f;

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
        if (GUIController.Instance.IsInDrawingMode)
        {
            return;
        }

        if (fingerIndex != 0) {
            return;
        }

        GameObject target = null;
        if (GUIController.Instance.mainController.toggle_ovr) {
            target = CTools.GetLaserHitObject ();
        } else {
            target = CTools.GetHitObject(fingerPos);
        }
        if (target != null && target.renderer != null) {
            MakeTransparent (target);
        }
    }

    void MakeTransparent(GameObject target)
    {
        // A part already see-through keeps the materials saved the first time.
        if (CStore.MaterialData.ContainsKey(target)) {
            return;
        }
        HelpPanelController.Instance.OnCompleteTouch(HelpPanelController.TAG_GLASSY);
        AudioManager.PlayOneShot(AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Glassy));

        Material[] ownMaterials = target.renderer.materials;
        Material[] glassyMaterials = new Material[ownMaterials.Length];
        for (int i = 0; i < ownMaterials.Length; i++) {
            glassyMaterials[i] = (Material)Instantiate(ownMaterials[i]);
            Color c = glassyMaterials[i].color;
            c.a = GLASSY_ALPHA;
            glassyMaterials[i].color = c;
        }
        CStore.MaterialData[target] = ownMaterials;
        target.renderer.materials = glassyMaterials;
    }
}
