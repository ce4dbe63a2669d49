/*
 * A camera-side MonoBehaviour that exposes itself through a static Instance, loads button icons
 * and tooltips on Start, and saves the camera's local pose when enabled. PlayClip is a coroutine
 * that toggles an order's audio on and off. It stops any clip in progress, and if the order
 * differs from the one last played, it loads the audio file and plays it through an iTween stab on
 * this object. OnEndStab, called by iTween when the stab finishes, clears the playing state so the
 * next request starts fresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCamController : MonoBehaviour
{
	/// <summary>
	/// Set in the constructor, so it points at the most recently constructed controller.
	/// </summary>
	public static CCamController			Instance;

	public GUISkin							skin;

	public TBDragOrbit						orbiter;

	private CCamPos							bakpos;
	public  Vector3							bakPos;
	public  Quaternion						bakRot;
	public	bool							showButton = false;
	public	bool							previewing = false;
	private Texture2D						audiobtntitle;
	private Texture2D						icon_no_audio;
	private Texture2D						icon_play_pause;
	private Texture2D						icon_read_pos;
	private Texture2D						icon_delete;
	private GUIContent						pos_read_content;
	private GUIContent						readpos_content;
	private GUIContent						deletepos_content;
	private GUIStyle						newbuttonstyle;
	
	private bool							easewnd_show = false;
	private int								easekey = 0;
	private int								easekey_index = 0;
	private Rect							wndRect = new Rect(0.0f, 0.0f, 330.0f, 300);
	private Vector3							scrollPos = Vector2.zero;
	private List<CCamPos>					positions = new List<CCamPos>();
	private CCamPos							lastpos = new CCamPos();
	private	string							btn_title = "FreeCam";
	private	string							previewbtn_title = "Preview";
	private Vector2							easewnd_scrollpos = Vector2.zero;
	private Rect							easewnd_rect = new Rect(0.0f, 0.0f, 150, 200);
	
	public	string							m_OrdTitle = "Ord";
	public	float							m_OrdWidth = 40.0f;
	public	float							m_OrdSpace = 20.0f;
	public	string							m_DurationTitle = "Duration";
	public	float							m_DurationWidth = 40.0f;
	public	float							m_DurationSpace = 20.0f;
	public	string							m_AudioTitle = "Audio";
	public	float							m_AudioWidth = 40.0f;
	public	float							m_AudioSpace = 20.0f;
	public	string							m_CamPosTitle = "Cam.Pos";
	public	float							m_CamPosWidth = 40.0f;

	public	float							m_OrdFieldSpace = 10.0f;
	public	float							m_DurationFieldWidth = 30.0f;
	public	float							m_DurationFieldSpace = 10.0f;
	public	float							m_AudioButtonSpace = 10.0f;

	private string							SoundFilePath = "d:/test1.ogg";
	private AudioClip						clip;
	private	bool							clip_playing = false;
	private int								playing_orderno = -1;

	private CCamController()
	{
		Instance = this;
	}
	
	private void Start()	
	{
		orbiter = GetComponent<TBDragOrbit>();
		// Requires skin to be assigned; the copied button style places icons to the left of the
		// text.
		newbuttonstyle = new GUIStyle (skin.GetStyle ("button"));
		newbuttonstyle.imagePosition = ImagePosition.ImageLeft;

		icon_no_audio = Resources.Load("Textures/GUIButtons/no_audio_15", typeof(Texture2D)) as Texture2D;
		icon_play_pause = Resources.Load("Textures/GUIButtons/play_pause_15", typeof(Texture2D)) as Texture2D; 
		icon_read_pos = Resources.Load("Textures/GUIButtons/check_mark", typeof(Texture2D)) as Texture2D;
		icon_delete = Resources.Load("Textures/GUIButtons/delete_15", typeof(Texture2D)) as Texture2D;

		pos_read_content = new GUIContent(" Read", icon_read_pos, "Record current position/rotation of camera");		
		readpos_content = new GUIContent("Read Pos", "Click this button to record current position/rotation of camera");		
		deletepos_content = new GUIContent(string.Empty, icon_delete, "Clear recorded position/rotation of camera");		
	}

	private void OnEnable()
	{
		// The local pose is saved again each time the component is enabled.
		bakpos  = new CCamPos (transform.localPosition, transform.localRotation);
	}
	
	private void OnGUI() {
	}

	// Play Audio Clip
	private IEnumerator PlayClip(COrder order, int index)
	{
		// stop playing if current clip is already playing
		if (clip_playing)
		{
			iTween.Stop("stab");
			audio.Stop ();
			clip_playing = false;
		}

		// Requesting the order that is already playing skips loading and resets playing_orderno to
		// -1, so that call only stops the sound.
		if (order.OrderNo != playing_orderno)
		{
			// An index of -1 selects the order's single AudioFilePath; any other index picks an
			// entry from AudioFilePathList.
			string url = "file://" + ((index == -1)? order.AudioFilePath : order.AudioFilePathList[index]);
			WWW www = new WWW (url);
			
			// Wait until the file download is complete
			yield return www;
			// A failed download ends the coroutine with nothing playing.
			if (www.error != null) yield break;
			clip = www.audioClip;
			
			// Wait until clip loading is complete
			while(!clip.isReadyToPlay) {
				yield return clip;
			}
			
			// OnEndStab is named as the completion callback on this object, and it resets
			// clip_playing and playing_orderno.
			iTween.Stab(gameObject, iTween.Hash("audioclip", clip, "audiosource", gameObject.audio, "oncomplete", "OnEndStab", "oncompletetarget", gameObject));
			clip_playing = true;
			playing_orderno = order.OrderNo;
		}
		else
		{
			playing_orderno = -1;
			yield return null;
		}
	}

	private void OnEndStab()
	{
		clip_playing = false;
		playing_orderno = -1;
	}
}
