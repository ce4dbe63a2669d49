/*
 * Measures frames per second over each interval of frequency seconds and shows the rounded figure
 * on the attached GUIText, looping in a coroutine started once in Start.
 */
using System.Collections;
using UnityEngine;
[RequireComponent(typeof(GUIText))]
public class FPSCounter : MonoBehaviour {

	public float frequency = 0.5f;

	public int FramesPerSec { get; protected set; }

	void Start () {
		StartCoroutine(FPS());
	}

	private IEnumerator FPS() {
		for(;;){
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			// Real time ignores timeScale; for example, 30 frames over 0.5 seconds gives 60.
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			FramesPerSec = Mathf.RoundToInt(frameCount/timeSpan);
            gameObject.guiText.text = FramesPerSec.ToString() + " fps";
		}
	}
}
