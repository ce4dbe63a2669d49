/*
 * Plays sounds loaded from local mp3 files through one AudioSource. PlayGallarelSound starts a
 * coroutine that loads the file with WWW, stops whatever is playing and, if a clip came back,
 * plays it with the requested looping. PlayRespectiveSound only stops the current sound.
 */
using System;
using System.Collections;
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	public AudioSource audioSource;

	private SoundController ()
	{
		Instance = this;
	}

	public void StopSound()
	{
		this.audioSource.Stop();
	}

	private IEnumerator DownloadRespectiveSound(string folderName, string soundName, Action<AudioClip> result)
	{
		string soundPath = string.Format("file://{0}{1}.mp3", folderName, soundName);
		Debug.Log("soundPath :" + soundPath);
		WWW www = new WWW(soundPath);
		yield return www;
		AudioClip ac = null;
		// On a load error the callback gets null, and PlaySound then stops the old sound without
		// starting another.
		if (www.isDone && www.error == null)
		{
			ac = www.audioClip;
		}
		www.Dispose();
		www = null;
		result(ac);
	}

	private IEnumerator PlaySound(string folderName, string name, bool loop)
	{
		AudioClip myClip = null;
		yield return base.StartCoroutine(this.DownloadRespectiveSound(folderName, name, delegate(AudioClip Value)
		{
			myClip = Value;
		}));
		if (this.audioSource.isPlaying)
		{
			this.audioSource.Stop();
		}
		if (myClip)
		{
			Debug.Log("Clip Name: " + myClip.name);
			this.audioSource.clip = myClip;
			this.audioSource.Play();
			this.audioSource.loop = loop;
		}
	}

	public void PlayRespectiveSound(string animalName, string animation)
	{
		if (this.audioSource.isPlaying)
		{
			this.audioSource.Stop();
		}
	}

	public void PlayGallarelSound(string fName, string soundName, bool isLoop)
	{
		base.StartCoroutine(this.PlaySound(fName, soundName, isLoop));
	}
}
