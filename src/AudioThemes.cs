/*
 * Maps sound cues to AudioClips taken from one of several themed sets. Each setlist entry is a
 * GameObject whose children are named after EnumAudioType values. load_theme rebuilds sound_dict
 * from the chosen set's children, and GetAudioClip reads the clip of the mapped child. Number keys
 * 1–9, on the keypad or the top row, pick a set index in Update. LateUpdate then schedules a
 * delayed switch, and Start requires at least one set and loads set 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioThemes : MonoBehaviour {
	public static AudioThemes Instance;

	#region Audio Types

	public enum EnumAudioType {
		Analyze,
		Analyze_u,
		Explode,
		Explode_u,
		Glassy,
		Glassy_u,
		Hide,
		Hide_u,
		Peel,
		Peel_u,
		Title,
		Title_u,
		Reset,
		COUNT
	};
	#endregion

	private Dictionary<EnumAudioType, GameObject> sound_dict;
	private int selected_index;

	private int current_index;

	public List<GameObject> setlist = new List<GameObject>();

	private AudioThemes() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		if(setlist.Count < 1) {
			throw new System.ArgumentException("No audio set(s) assigned in AudioThemes class.");
		}

		LoadTheme(0);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Keypad1)) {
			selected_index = 0;
		} else if (Input.GetKeyUp (KeyCode.Keypad2)) {
			selected_index = 1;
		} else if (Input.GetKeyUp (KeyCode.Keypad3)) {
			selected_index = 2;
		} else if (Input.GetKeyUp (KeyCode.Keypad4)) {
			selected_index = 3;
		} else if (Input.GetKeyUp (KeyCode.Keypad5)) {
			selected_index = 4;
		} else if (Input.GetKeyUp (KeyCode.Keypad6)) {
			selected_index = 5;
		} else if (Input.GetKeyUp (KeyCode.Keypad7)) {
			selected_index = 6;
		} else if (Input.GetKeyUp (KeyCode.Keypad8)) {
			selected_index = 7;
		} else if (Input.GetKeyUp (KeyCode.Keypad9)) {
			selected_index = 8;
		} else if (Input.GetKeyUp (KeyCode.Alpha1)) {
			selected_index = 0;
		} else if (Input.GetKeyUp (KeyCode.Alpha2)) {
			selected_index = 1;
		} else if (Input.GetKeyUp (KeyCode.Alpha3)) {
			selected_index = 2;
		} else if (Input.GetKeyUp (KeyCode.Alpha4)) {
			selected_index = 3;
		} else if (Input.GetKeyUp (KeyCode.Alpha5)) {
			selected_index = 4;
		} else if (Input.GetKeyUp (KeyCode.Alpha6)) {
			selected_index = 5;
		} else if (Input.GetKeyUp (KeyCode.Alpha7)) {
			selected_index = 6;
		} else if (Input.GetKeyUp (KeyCode.Alpha8)) {
			selected_index = 7;
		} else if (Input.GetKeyUp (KeyCode.Alpha9)) {
			selected_index = 8;
		}
	}

	void LateUpdate() {
		// While the indices differ, an Invoke is queued on every frame until the delayed load
		// runs. load_selected_theme rechecks them, so only the first queued call loads and the
		// rest return.
		if (selected_index != current_index) {
			Invoke ("load_selected_theme", 0.25f);
		}
	}


	void load_selected_theme() {
		if (selected_index != current_index) {
			// current_index is taken even when load_theme rejects the index. With three sets, key
			// 9 gives 8, so current_index becomes 8 and the previous set's sounds stay in
			// sound_dict.
			current_index = selected_index;
			load_theme(current_index);
		}
	}

	#region public functions

	public static void LoadTheme(int index) {
		AudioThemes.Instance.load_theme (index);
	}

	private void load_theme(int index) {
		// Out-of-range indices return early, leaving sound_dict as it was.
		if (index < 0) {
			return;
		}

		if (index >= setlist.Count) {
			return;
		}

		current_index = index;

		GameObject setobj = setlist[index];
		sound_dict = new Dictionary<EnumAudioType, GameObject> ();

		// Walks every cue up to COUNT. A missing child is logged and skipped, so that cue has no
		// dictionary entry.
		for (int i = 0; i < (int)EnumAudioType.COUNT; i++) {
			EnumAudioType type = (EnumAudioType)i;
			Transform tf = setobj.transform.FindChild(type.ToString());
			if(tf == null) {
				Debug.LogError("Failed to find child with name: " + type.ToString());
				continue;
			}
			GameObject go = tf.gameObject;
			sound_dict.Add(type, go);
		}
	}

	public static AudioClip GetAudioClip(EnumAudioType pAudioType) {
		return AudioThemes.Instance.get_audio_clip (pAudioType);
	}

	#endregion

	#region internal functions

	/// <summary>
	/// A cue without an entry, or a call before any theme is loaded, throws inside the try. The
	/// exception is logged and null is returned, so callers must handle a null clip.
	/// </summary>
	private AudioClip get_audio_clip(EnumAudioType pAudioType) {
		AudioClip clip = null;

		try {
			//retrieve the game object containing the sound mapped for the enumeration value
			GameObject audioObj = sound_dict[pAudioType];

			clip = audioObj.audio.clip;
		} catch (System.Exception e) {
			Debug.LogException(e);
		}


		return clip;
	}

	#endregion
}
