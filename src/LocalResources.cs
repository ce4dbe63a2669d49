/*
 * Caches localized titles and descriptions per model, read from one JSON file per model and
 * language. LoadModelResources parses that file into a CLocalObject and stores it under the model
 * id. Title lookups load a model on first request, while description lookups only read what is
 * already cached. Child lookups that miss fall back to a wildcard key derived from the child key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using fastJSON;
using UnityEngine;


public class CLocalResources
{
    public string language;
    public Dictionary<string, CLocalObject> objects;
    bool inited = false;
    bool dumped = false;

    public void Init()
    {
        if (!inited)
        {
            inited = true;
            if (string.IsNullOrEmpty(language))
                language = "en";
            objects = new Dictionary<string, CLocalObject>();
        }
    }

    public void LoadModelResources(string model_id)
    {
        // For model "heart" and language "en" this reads ContentDir + "heart-en" + the resource
        // file extension.
        string resfilepath = GUIController.Instance.ContentDir + model_id + "-" + language + Constants.LANGUAGE_RESOURCE_FILE_EXT;
        CLocalObject lo = null;
        byte[] gaffal = null;

        try
        {
            string json = File.ReadAllText(resfilepath);
            lo = JSON.Instance.ToObject<CLocalObject>(json);
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
            // A failed read or parse still stores a placeholder whose title is the error message,
            // so the file is not retried and GetRootTitle returns that message.
            lo = new CLocalObject();
            lo.title = ex.Message;
        }

        if (this.objects == null) this.objects = new Dictionary<string, CLocalObject>();
        this.objects[model_id] = lo;
    }

    public string GetRootTitle(string thumbname)
    {
        string title = "N/A";
        if (!inited)
        {
            Init();
        }

        if (!objects.ContainsKey(thumbname))
            LoadModelResources(thumbname);

        try
        {
            CLocalObject lo = objects[thumbname];
            title = lo.title;
        }
        catch (System.Exception ex)
        {
            title = "Exception for: " + thumbname;
            CTools.Log(ex.Message);
        }
        return title;
    }

    public string GetChildTitle(string thumbname, string childkey)
    {
        string title = "N/A";
        // Unlike GetRootTitle this does not call Init, so objects must already exist.
        if (!objects.ContainsKey(thumbname))
            LoadModelResources(thumbname);
        try
        {
            CLocalObject lo = objects[thumbname];
            CLocalChild child = lo.childs[childkey];
            title = child.title;
        }
        catch (System.Exception ex)
        {
            CLocalChild child = GetChildTitleWildcard(thumbname, childkey);
            if (child != null)
            {
                title = child.title;
            }
            else
            {
                title = "Exception: \"" + thumbname + "\"-\"" + childkey + "\" - " + ex.Message;
                CTools.Log(title);
            }
        }
        return title;
    }

    CLocalChild GetChildTitleWildcard(string thumbname, string childkey)
    {
        CLocalChild child = null;
        try
        {
            int index = childkey.LastIndexOf("_");
            // For "bone_12" the key becomes "bone_*". A key with no underscore gives index -1,
            // Substring throws, and null is returned after logging.
            string sWildChildKey = childkey.Substring(0, index) + "_*";
            CLocalObject lo = objects[thumbname];
            child = lo.childs[sWildChildKey];
        }
        catch (System.Exception ex)
        {
            CTools.Log(ex.Message);
        }
        return child;
    }

    public string GetChildDesc(string thumbname, string childkey)
    {
        string desc = "N/A";
        try
        {
            // No load is attempted here; a model not yet fetched by a title lookup fails here and
            // in the wildcard path, ending in an error string.
            CLocalObject lo = objects[thumbname];
            CLocalChild child = lo.childs[childkey];
            desc = child.desc;
        }
        catch (System.Exception ex)
        {
            CLocalChild child = GetChildDescWildcard(thumbname, childkey);
            if (child != null)
            {
                desc = child.desc;
            }
            else
            {
                desc = "Exception: " + ex.Message;
                CTools.Log(ex.Message);
            }
        }
        return desc;
    }


    CLocalChild GetChildDescWildcard(string thumbname, string childkey)
    {
        CLocalChild child = null;
        try
        {
            int index = childkey.LastIndexOf("_");
            string sWildChildKey = childkey.Substring(0, index) + "_*";
            CLocalObject lo = objects[thumbname];
            child = lo.childs[sWildChildKey];
        }
        catch (System.Exception ex)
        {
            CTools.Log(ex.Message);
        }
        return child;
    }
}

public class CLocalObject
{
    public string title;
    /// <summary>
    /// Maps child keys, including wildcard keys ending in "_*", to their texts. On a placeholder
    /// object it is null, so every child lookup falls through to an error string.
    /// </summary>
    public Dictionary<string, CLocalChild> childs;
}

public class CLocalChild
{
    public string title;
    public string desc;
}
