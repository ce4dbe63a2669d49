/*
 * Holds the current language and a CLocalResources cache behind a lazily created singleton that
 * persists across scenes, and exposes static lookups that forward to that cache. The first access
 * to Instance finds or creates the component and runs Initialize, which sets English once.
 * Switching language replaces the cache, so model texts have to be loaded again with
 * LoadModelResources.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using fastJSON;

public class LanguageManager : MonoBehaviour
{
    private bool inited;

    private static LanguageManager _instance;

    public string language = "en";
    public string defaultLanguage = "en";
    CLocalResources localresources;

    private LanguageManager()
    {
    }

    public static LanguageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LanguageManager)) as LanguageManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject("__LanguageManager");
                    _instance = obj.AddComponent<LanguageManager>();
                    DontDestroyOnLoad(obj);
                }
                // This also runs for an instance found in the scene; the inited flag keeps a
                // second call from resetting the language.
                _instance.Initialize();
            }
            return _instance;
        }
    }

    public static bool Init()
    {
        LanguageManager mgr = Instance;
        return (mgr != null);
    }

    public bool IsInitialized
    {
        get
        {
            return inited;
        }
    }

    void Initialize()
    {
        if (!inited)
        {
            inited = true;
			ChangeLanguage("en");
        }
    }

	// Use this for initialization
	void Start () {
	
	}

    IEnumerator LoadResources()
    {
        // inited stays false while the file is read and parsed across several frames, so
        // IsInitialized reports false until the cache is replaced.
        inited = false;
        string resfilepath = string.Empty;
        string restext = string.Empty;
        yield return null;
        restext = File.ReadAllText(resfilepath.Replace("/", "\\"));
        yield return null;
        localresources = JSON.Instance.ToObject<CLocalResources>(restext);
        yield return null;
        inited = true;
        yield return null;
    }

    public void OnApplicationQuit()
    {
        Destroy(_instance);
        _instance = null;
    }

    public void ChangeLanguage(string language)
    {
        this.language = language;
        // A fresh cache is built instead of editing the old one, which drops every model loaded
        // for the previous language; defaultLanguage is not consulted.
        this.localresources = new CLocalResources();
        localresources.language = language;
        localresources.Init();
    }

    public void LoadModelResources(string modelID)
    {
        localresources.LoadModelResources(modelID);
    }

    public static string GetRootTitle(string thumbname)
    {
        // These static wrappers go through Instance, so calling one also creates the manager if it
        // does not exist yet.
        return Instance.localresources.GetRootTitle(thumbname);
    }

    public static string GetChildTitle(string thumbname, string childkey)
    {
        return Instance.localresources.GetChildTitle(thumbname, childkey);
    }

    public static string GetChildDesc(string thumbname, string childkey)
    {
        return Instance.localresources.GetChildDesc(thumbname, childkey);
    }

}
