/*
 * Destroys the GameObject it sits on once its AudioSource stops playing, once the GUIController's
 * current step differs from the step recorded at Start or Activate, or once Duration seconds have
 * passed when Duration is positive. While active, each Update starts one coroutine per enabled
 * check. Each check runs straight to its single yield, so in effect every check is polled once per
 * frame. Deactivate pauses the checks, and Activate records the step and time again.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour
{


    public float Duration;
    public bool m_active;
    private float m_start_time;
    public bool StepSensitive = true;

    public int m_currentstep = -1;

    void Start()
    {
        // Start overwrites inspector values, so step tracking is on and expiry is off until other
        // code changes them after Start.
        StepSensitive = true;
        Duration = 0;
        m_currentstep = GUIController.Instance.mCurrentStep;
        m_start_time = Time.time;
        m_active = true;
    }

    void Update()
    {
        if (m_active)
        {
            // Without an audio component this check does nothing; with one that is not playing,
            // the object is destroyed on that frame.
            StartCoroutine(DestroyIfAudioStopped());
            if (StepSensitive)
                StartCoroutine(DestroyIfStepChanged());
            if (Duration > 0)
                StartCoroutine(DestroyIfExpired());
        }
    }

    public void Activate()
    {
        m_currentstep = GUIController.Instance.mCurrentStep;
        m_start_time = Time.time;
        m_active = true;
    }

    public void Deactivate()
    {
        m_active = false;
    }

    IEnumerator DestroyIfAudioStopped()
    {
        if (audio != null)
            if (!audio.isPlaying)
                Destroy(gameObject);
        yield return null;
    }

    IEnumerator DestroyIfStepChanged()
    {
        if (GUIController.Instance.mCurrentStep != m_currentstep)
        {
            if (audio != null)
                if (audio.isPlaying)
                    audio.Stop();
            Destroy(gameObject);
        }
        yield return null;
    }

    IEnumerator DestroyIfExpired()
    {
        // With a start time of 10 s and a Duration of 3, the object is destroyed on the first
        // frame where Time.time is 13 or later.
        if ((m_start_time + Duration) <= Time.time)
        {
            if (audio != null)
                if (audio.isPlaying)
                    audio.Stop();
            Destroy(gameObject);
        }
        yield return null;
    }
}
