/*
 * While enabled, listens for taps and hides the tapped object, picked by laser when toggle_ovr is
 * set and by screen position otherwise. Each hidden object is pushed onto CStore.HidingData.
 */
using UnityEngine;

public class CHiding : MonoBehaviour {
	private GameObject target;
	private Vector3 orig_scale;
	private bool hide_active;

	void OnEnable(){
		FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
		HighlightManager.CanHighlight = true;
	}

	void OnDisable(){
		FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
		HighlightManager.CanHighlight = false;
	}

	void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos){
		// Set for the whole shrink tween, so the target field stays fixed until OnScaleComplete
		// reads it.
		if(hide_active) return;
		if(GUIController.Instance.IsInDrawingMode) return;

		if(fingerIndex != FingerGestures.LEFT_MOUSE_BUTTON) return;
		
		if(GUIController.Instance.mainController.toggle_ovr){
			target = CTools.GetLaserHitObject();
		}else{
			target = CTools.GetHitObject(fingerPos);
		}

		if(target != null){
			Hide(target);
		}
	}

	private void Hide(GameObject target){
		// In SBS mode, children of SBS-GUI are never hidden.
		if(GUIController.Instance.selectedMode == GUIController.EnumSelectionMode.SBSMode && 
		   target.transform.parent != null && target.transform.parent.gameObject.name == "SBS-GUI") 
			return;

		hide_active = true;
		
		HelpPanelController.Instance.OnCompleteTouch("tag_hide");
		AudioManager.PlayOneShot( AudioThemes.GetAudioClip(AudioThemes.EnumAudioType.Hide));
		
		Debug.Log("Hiding: " + target.name);
		CStore.HidingData.Push(target);
		// Kept so OnScaleComplete can undo the zero scale, leaving the object inactive at its
		// normal size.
		orig_scale = target.transform.localScale;

		if(CTools.ActivityTweensEnabled()){
			iTween.ScaleTo(target, iTween.Hash(
				"scale", Vector3.zero,
				"time", 0.4f,
				"easetype", iTween.EaseType.easeInBack,
				"oncomplete", "OnScaleComplete",
				"oncompletetarget", gameObject));
		} else {
			target.SetActive(false);
			hide_active = false;
		}

	}

	private void OnScaleComplete(){
		this.target.transform.localScale = orig_scale;
		this.target.SetActive(false);
		hide_active = false;
	}
}
