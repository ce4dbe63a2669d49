/*
 * Runs a shutter-and-satellite sequence. It watches the shutter's Animation, and once that clip
 * has played and stopped, it tweens the mangalyaan object up to local y 5. When the tween
 * completes, iTween calls PlayMarsAnim, which starts the satellite opening clip and plays the
 * shutter clip backwards. A coroutine then hides the shutter's three geometry children after one
 * clip length. The isAnimationStarted and firstTime flags make the move run once per cycle, and a
 * replay request from the shared Settings instance resets everything for another run.
 */
using System.Collections;
using UnityEngine;

public class AnimationSwitcher : MonoBehaviour
{
	public GameObject shutter;

	public GameObject mangalyaan;

	/// <summary>
	/// Set once the move has started. It stops the reversed shutter clip, which also sets
	/// isAnimationStarted, from starting a second move until a replay clears it.
	/// </summary>
	private bool firstTime;

	private bool isAnimationStarted;

	private bool isStartClosing;

	private Vector3 mangalyaanOrgPos = Vector3.zero;

	private void Start()
	{
		// The satellite is put back at this local position on replay. It replaces the Vector3.zero
		// the field starts with.
		this.mangalyaanOrgPos = new Vector3(0f, -17f, 0.167f);
	}

	private void Update()
	{
		if (this.shutter.GetComponent<Animation>().isPlaying)
		{
			this.isAnimationStarted = true;
		}
		if (!this.shutter.GetComponent<Animation>().isPlaying && this.isAnimationStarted)
		{
			this.MoveMars();
		}
		// Replay restores the wall, rewinds the shutter, closes the orbiter and hides the titles.
		// It then clears the flags so the reset runs once per request and the move waits for the
		// shutter again.
		if (Settings.Instance.isReplay)
		{
			this.ToggleShutterState(true);
			Debug.Log("Reset");
			this.shutter.animation["wall_breaking_rig_v02_03_6x6_02"].speed = 1f;
			this.shutter.animation["wall_breaking_rig_v02_03_6x6_02"].time = 0f;
			this.mangalyaan.animation.Play("satellite_opening_anim_close", AnimationPlayMode.Mix);
			this.mangalyaan.transform.localPosition = this.mangalyaanOrgPos;
			Settings.Instance.showText = false;
			Settings.Instance.isReplay = false;
			this.firstTime = false;
			this.isAnimationStarted = false;
		}
	}

	private void MoveMars()
	{
		if (!this.firstTime)
		{
			this.isAnimationStarted = false;
			this.firstTime = true;
			// Only y changes, in local space. The oncomplete callback is sent by name to this
			// object, so PlayMarsAnim must keep its name.
			iTween.MoveTo(this.mangalyaan, iTween.Hash(
				"y", 5,
				"islocal", true,
				"easetype", "Linear",
				"oncomplete", "PlayMarsAnim",
				"oncompletetarget", base.gameObject));
		}
	}

	private void PlayMarsAnim()
	{
		Debug.Log("anim finished");
		this.mangalyaan.GetComponent<Animation>().Play("satellite_opening_anim");
		PlayShutterCloseAnimation();
	}

	private void PlayShutterCloseAnimation()
	{
		base.StartCoroutine(this.HideShutter());
		// Speed -1 with time set to the clip length plays the wall clip from its end back to its
		// start.
		this.shutter.animation["wall_breaking_rig_v02_03_6x6_02"].speed = -1f;
		this.shutter.animation["wall_breaking_rig_v02_03_6x6_02"].time = this.shutter.animation["wall_breaking_rig_v02_03_6x6_02"].length;
		this.shutter.animation.Play("wall_breaking_rig_v02_03_6x6_02");
	}

	private IEnumerator HideShutter()
	{
		// Waits one clip length, the time the reversed play takes at speed magnitude 1, before
		// hiding the pieces.
		yield return new WaitForSeconds(this.shutter.animation["wall_breaking_rig_v02_03_6x6_02"].length);
		this.ToggleShutterState(false);
	}

	private void ToggleShutterState(bool flag)
	{
		this.shutter.transform.FindChild("geo").gameObject.SetActive(flag);
		this.shutter.transform.FindChild("lft_brick_geo").gameObject.SetActive(flag);
		this.shutter.transform.FindChild("rgt_brick_geo").gameObject.SetActive(flag);
	}
}
