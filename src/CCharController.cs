/*
 * Plays per-order character actions and transforms for scene objects. Each step item keeps a table
 * from trigger count to CharTrans, and every value in it is a string as entered. PlayItem looks up
 * the entry for a trigger and starts the named animator action with its voice clip. For
 * translation, rotation and scaling it then snaps the object to the from value and tweens it to
 * the to value when a positive duration is given. StopAction clears the animator flag once the
 * action's duration has passed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CCharController : MonoBehaviour
{

	[Serializable]
	public class V3Str
	{
		public V3Str()
		{
			x = string.Empty;
			y = string.Empty;
			z = string.Empty;
		}

		public string	x {get; set;}
		public string 	y {get; set;}
		public string 	z {get; set;}	

		/// <summary>
		/// A component that does not parse, including the default empty string, is logged and the
		/// exception is rethrown to the caller.
		/// </summary>
		public Vector3 ToVector3()
		{
			Vector3 ret;
			try {
				float xf = float.Parse(x);
				float yf = float.Parse(y);
				float zf = float.Parse(z);
				ret = new Vector3(xf, yf, zf);
			} catch (Exception e) {
				Debug.LogError(e);
				throw e;
			}

			return ret;
		}
	}

	[Serializable]
	public class TransStr
	{
		public TransStr()
		{
			duration = string.Empty;
			expanded = false;
			f = new V3Str();
			t = new V3Str();
		}

		public string 	duration {get; set;}
		public bool 	expanded {get; set;}

		public V3Str    f {get; set;}
		public V3Str 	t {get; set;}			
	}

	[Serializable]
	public class CharTrans
	{
		public CharTrans()
		{
			action = string.Empty;
			action_duration = string.Empty;
			translation = new TransStr();
			rotation = new TransStr();
			scaling = new TransStr();
		}

		public string	action {get; set;}
		public string 	action_duration {get; set;}
		public TransStr translation {get; set;}	
		public TransStr	rotation {get; set;}	
		public TransStr	scaling {get; set;}	
	}

	static public CCharController	Instance;
	public bool						ShowEditCharWindow;
	public bool						ShowActionListWindow;

	private Rect					wndRect = new Rect(0, 100, 250, 300);
	private Rect					actionWndRect = new Rect(0, 0, 0, 0);
	private Vector2					scrollPos = Vector2.zero;
	private Vector2					actionScrollPos = Vector2.zero;
	private GUIController 			gc;
	private CCharController.CharTrans	target_ct;
	private string					current_action = string.Empty;
	private Animator 				animator;
	public Dictionary<int, bool> 	expanded_table;
	/// <summary>
	/// Each PlayItem call replaces this with the current item's own dictionary, not a copy, so
	/// changes made through it reach the item.
	/// </summary>
	public Dictionary<int, CCharController.CharTrans>	data_table;
	private string					mOrderno = "0";

	private bool laststate;

	private	CCharController() {
		Instance = this;
	}
	
	private void Start() {
		ShowEditCharWindow = false;
		ShowActionListWindow = false;
		gc = GUIController.Instance;
		animator = gc.GetAnimator();
	}

	private void Update() {
	}


	private void StopCurrentAction()
	{
		gc.GetAnimator().SetBool(current_action, false);
	}

	private void ResetTables() {
		expanded_table.Clear ();
		data_table.Clear ();
	}
	
	/// <summary>
	/// A wait of zero or less becomes 0.5 seconds before the flag is cleared.
	/// </summary>
	private IEnumerator StopAction(Animator animator, string action, float waitTime) {
		if (waitTime <= 0) {
			waitTime = 0.5f; // default wait time.
		}
	    yield return new WaitForSeconds(waitTime);
	    animator.SetBool(action, false);
	}

	// trigger character according to the receipe
	public void PlayItem( int triggerCount, CObject obj )
	{
		Debug.Log("ID: " + obj.Id);
		Vector3 f, t;
		// The item is found by the object's Id in the current step. A missing table is replaced
		// with an empty one stored on the item, so the lookup below fails, is logged, and the
		// method returns.
		CItem item = GUIController.Instance.GetCurrentStep().FindItem(obj.Id);
		data_table = item.DataTable;
		if( data_table == null )
		{
			Debug.LogError( "CurrentProject.data_table is NULL. Character wont' play any animation." );
			item.DataTable = new Dictionary<int, CCharController.CharTrans>();
			data_table = item.DataTable;
		}
		
		CCharController.CharTrans ct = null;
		try {
			ct = data_table[triggerCount];
		} catch ( KeyNotFoundException ex ) {
			Debug.LogException( ex );
		}
		
		Debug.Log( string.Format("Ord: {0} - action: {1}", triggerCount, ((ct != null) ? ct.action : "ct is NULL")) );
		if (ct == null) {
			return;
		}

		Animator animator = obj.gameObject.GetComponent<Animator>();
		
		// An empty action or None plays no animation. Otherwise the asset's animator controller
		// and voice clip for that action are loaded before the Perform flag is set.
		if( !string.IsNullOrEmpty(ct.action) && ct.action != "None" )
		{
			AudioClip action_audio_clip = AssetManager.GetObjectAssets().GetVoiceForAction( item.AssetId, ct.action );
			animator.runtimeAnimatorController = AssetManager.GetObjectAssets().GetAnimatorController( item.AssetId, ct.action );

		    AudioManager.PlayOneShot (action_audio_clip);
			
			animator.SetBool( "Perform", true );
			current_action = "Perform";
			
			float awt = 1f;
			// If action_duration does not parse, TryParse sets awt to 0, and StopAction then falls
			// back to its 0.5 second default.
			float.TryParse(ct.action_duration, out awt);
			Debug.Log("STOPPING ACTION AFTER: " + awt);
			StartCoroutine(StopAction(animator, current_action, awt));
		}
		
		float tduration = 0;
		// An unparsable duration is logged and stays 0, which keeps the snap to the from value but
		// skips the tween.
		if( ct.translation.duration.Length > 0 ) {
			try {
				tduration = float.Parse( ct.translation.duration );
			} catch( Exception e ) {
				Debug.LogError(e);
			}
		}
		
		try {		
			// Convert to Vector3
			f = ct.translation.f.ToVector3();
			// Both vectors are parsed before the transform changes, so a bad from or to value
			// leaves the position untouched. For example, from (0,1,0), to (0,3,0) and duration 2
			// set the position to (0,1,0) and then move it to (0,3,0) over 2 seconds.
			t = ct.translation.t.ToVector3();
			
			// set init position
			obj.gameObject.transform.localPosition = f;
			
			if( tduration > 0 ) {
				iTween.MoveTo( obj.gameObject, iTween.Hash("position", t, "time", tduration, "islocal", true, "easetype", iTween.EaseType.linear));
			}
		} catch( Exception e ) {
			Debug.LogError(e);
		}
		
		// Rotation
		float rduration = 0;
		if( ct.rotation.duration.Length > 0 ) {
			try {
				rduration = float.Parse( ct.rotation.duration );
			} catch( Exception e ) {
				Debug.LogError(e);
			}
		}

		try {
			// Convert to Vector3
			f = ct.rotation.f.ToVector3();
			t = ct.rotation.t.ToVector3();
			
			// set init rotation
			obj.gameObject.transform.localRotation  = Quaternion.Euler(f);
			
			if( rduration > 0 ) {
				iTween.RotateTo( obj.gameObject, iTween.Hash("rotation", t, "time", rduration, "islocal", true, "easetype", iTween.EaseType.linear));
			}
		} catch( Exception e ) {
			Debug.LogError(e);
		}

		// Scaling
		float sduration = 0;
		if( ct.scaling.duration.Length > 0 ) {
			try {
				sduration = float.Parse( ct.scaling.duration );
			} catch( Exception e ) {
				Debug.LogError(e);
			}
		}
		
		try {
			// Convert to Vector3
			f = ct.scaling.f.ToVector3();
			t = ct.scaling.t.ToVector3();
			
			// set init scaling
			obj.gameObject.transform.localScale  = f;
			
			if( sduration > 0 ) {
				iTween.ScaleTo( obj.gameObject, iTween.Hash("scale", t, "time", sduration, "easetype", iTween.EaseType.linear));
			}
		} catch( Exception e ) {
			Debug.LogError(e);
		}		
	}
}
