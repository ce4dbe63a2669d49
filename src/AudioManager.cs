/*
 * Plays audio clips through AudioSource objects parented under one persistent container
 * GameObject, which the Instance getter finds or creates on first use. One-shot and looping calls
 * each create a child named after the clip, with its own source and an AutoDestroy component. Stop
 * finds a child by that name, and StopAll and SetVolume sweep every child source. A separate queue
 * plays clips one after another: Enqueue fills it, StartPlayingQueue raises a flag, and Update
 * builds a dedicated source that takes the next clip whenever it is idle. PlayLoop, StopAll and
 * SetVolume call Init when nothing exists yet; PlayOneShot and Stop use m_container as already
 * set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    #region Singleton

    private static AudioManager _instance = null;
    /// <summary>
    /// Looks for an AudioManager already in the scene first. If there is none, it creates a
    /// "__AudioManager" object, keeps it across scene loads and builds its queue. If one is found,
    /// that object's GameObject becomes the container.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;

                if (!_instance)
                {
                    m_container = new GameObject();
                    m_container.name = "__AudioManager";
                    _instance = m_container.AddComponent<AudioManager>();

                    DontDestroyOnLoad(m_container);
                    _instance.Initialize();
                }
                else
                {
                    m_container = _instance.gameObject;
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        Init();
    }

    private AudioManager() { }
    #endregion

    private static GameObject m_container;

    Queue<AudioClip> mQueue;
    bool start_playing_queue = false;
    AudioSource queuesource;

    /// <summary>
    /// Initialize replaces the queue with a new empty one, so any clips queued earlier are dropped.
    /// The result is true when a manager exists.
    /// </summary>
    public static bool Init()
    {
        AudioManager mgr = Instance;
        mgr.Initialize();

        return mgr != null;
    }

    void Initialize()
    {
        mQueue = new Queue<AudioClip>();
    }

    /// <summary>
    /// Clearing the static reference means the next Instance access searches for or creates a
    /// manager again.
    /// </summary>
    public void OnApplicationQuit()
    {
        Destroy(_instance);
        _instance = null;
    }

    /// <summary>
    /// Creates the queue if it is missing, or empties it otherwise; the start flag and any current
    /// queue source are left as they are.
    /// </summary>
    public void InitQueue()
    {
        if (mQueue == null)
        {
            mQueue = new Queue<AudioClip>();
        }
        if (mQueue.Count > 0)
        {
            mQueue.Clear();
        }
    }

    public void Enqueue(AudioClip clip)
    {
        mQueue.Enqueue(clip);
    }

    /// <summary>
    /// Only sets a flag; the source is built on the next Update.
    /// </summary>
    public void StartPlayingQueue()
    {
        start_playing_queue = true;
    }

    void Update()
    {
        if (start_playing_queue)
        {
            // The flag is cleared at once, so each StartPlayingQueue call builds exactly one
            // source.
            start_playing_queue = false;

            // Every StartPlayingQueue call makes a new source, and the previous one is destroyed.
            if (queuesource != null) Destroy(queuesource.gameObject);
            GameObject gameObject = new GameObject("queue-container");
            // Parenting under the container lets StopAll and SetVolume reach this source as well.
            gameObject.transform.parent = m_container.transform;

            AudioSource sound = gameObject.AddComponent<AudioSource>();
            sound.volume = 1;
            sound.minDistance = 500;
            sound.maxDistance = 1000;
            sound.spread = 180;
            sound.playOnAwake = false;

            queuesource = sound;
        }

        // For a queue of A then B: the new idle source plays A, then B once A ends; when B ends
        // the queue is empty, so the source is destroyed and Update stops checking until the next
        // StartPlayingQueue.
        if (queuesource != null && !queuesource.isPlaying)
        {
            if (mQueue.Count > 0)
            {
                AudioClip c;
                c = (AudioClip)mQueue.Dequeue();
                queuesource.clip = c;
                queuesource.Play();
            }
            else
            {
                Destroy(queuesource.gameObject);
                queuesource = null;
            }
        }
    }

    public static void PlayOneShot(AudioClip pClip)
    {
        PlayOneShot(pClip, 1.0f);
    }

    /// <summary>
    /// A null clip is ignored. The child takes the clip's name so that Stop can find it later.
    /// </summary>
    public static void PlayOneShot(AudioClip pClip, float pVolume)
    {

        if (pClip == null)
            return;


        GameObject gameObject = new GameObject(pClip.name);
        gameObject.transform.parent = m_container.transform;

        AudioSource sound = gameObject.AddComponent<AudioSource>();
        sound.volume = pVolume;
        sound.minDistance = 500;
        sound.maxDistance = 1000;
        sound.spread = 180;
        sound.playOnAwake = false;
        sound.clip = pClip;

        sound.Play();

        gameObject.AddComponent<AutoDestroy>().StepSensitive = true;

    }

    public static void PlayLoop(AudioClip pClip)
    {
        PlayLoop(pClip, 1.0f);
    }
    /// <summary>
    /// Sets loop so the clip repeats. Any exception, including one from a null clip at pClip.name,
    /// is logged and shown through the status manager.
    /// </summary>
    public static void PlayLoop(AudioClip pClip, float pVolume)
    {
        try
        {
            if (_instance == null)
            {
                Init();
            }

            GameObject gameObject = new GameObject(pClip.name);

            gameObject.transform.parent = m_container.transform;

            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.volume = pVolume;
            source.minDistance = 500;
            source.maxDistance = 1000;
            source.spread = 180;
            source.playOnAwake = false;
            source.clip = pClip;
            source.loop = true;
            source.Play();

            gameObject.AddComponent<AutoDestroy>().StepSensitive = true;

        }
        catch (Exception e)
        {
            Debug.LogException(e);
            CStatusManager.SetStatus(e.Message);
        }
    }

    /// <summary>
    /// Only the first direct child with the clip's name is affected. It is stopped and its
    /// GameObject destroyed only while it is playing.
    /// </summary>
    public static void Stop(AudioClip pClip)
    {
        GameObject sound = m_container.transform.FindChild(pClip.name) == null ? null : m_container.transform.FindChild(pClip.name).gameObject;

        if (sound != null)
        {
            if (sound.audio != null)
            {
                if (sound.audio.isPlaying)
                {
                    sound.audio.Stop();
                    Destroy(sound);
                }
            }
        }
    }

    public static void StopAll()
    {
        if (m_container == null)
        {
            Init();
        }

        // Sources are stopped but not destroyed. The queue source then reads as idle, so Update
        // moves on to the next queued clip.
        foreach (AudioSource sound in m_container.GetComponentsInChildren<AudioSource>())
        {
            if (sound.isPlaying)
            {
                sound.Stop();
            }
        }
    }

    /// <summary>
    /// Only sources playing at this moment change; sources created later use the volume passed to
    /// them.
    /// </summary>
    public static void SetVolume(float pVolume)
    {
        if (m_container == null)
        {
            Init();
        }

        foreach (AudioSource sound in m_container.GetComponentsInChildren<AudioSource>())
        {
            if (sound.isPlaying)
            {
                sound.volume = pVolume;
            }
        }

    }
}
