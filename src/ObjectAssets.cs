/*
 * Resolves object prefabs, per-action animator controllers and voice clips from the shared project
 * asset bundle. Action data comes from a TextAsset named ActionInfo, parsed into _actionInfo on
 * first need and reused after that. Actions are matched by title alone, so the asset id passed
 * with them does not change the result. FindObject sets the inherited ObjectInfo to a description
 * of the prefab, or to null when there is none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class ObjectAssets : Assets
{
    private _JActionInfo _actionInfo;
    private Dictionary<string, AssetBundle> _actionTable;
    private Dictionary<string, _JObjectAsset> _loadedObjects;

    public ObjectAssets() : base()
    {
        AssetFolder = "Objects";
        _actionTable = new Dictionary<string, AssetBundle>();
        _loadedObjects = new Dictionary<string, _JObjectAsset>();
        _actionInfo = null;
    }

    /// <summary>
    /// Returns null when the bundle is missing, the action is unknown, or the action names no
    /// voice.
    /// </summary>
    public AudioClip GetVoiceForAction(string pAssetId, string action)
    {
        Debug.Log(string.Format("GetVoiceForAction ({0}, {1})", pAssetId, action));

        AudioClip clip = null;

        AssetBundle ab = GUIController.ProjectAssetBundle;
        if (ab != null)
        {
            _JAction action_obj = GetActionObject(pAssetId, action);

            if (action_obj != null && !string.IsNullOrEmpty(action_obj.voice))
            {
                clip = ab.Load(action_obj.voice, typeof(AudioClip)) as AudioClip;
            } 

        }
        return clip;
    }

    /// <summary>
    /// Only makes sure the action info is parsed; nothing is loaded per asset or per action.
    /// </summary>
    public IEnumerator LoadActionBundle(string pAssetId, string pAction)
    {
        Debug.Log(string.Format("LoadActionBundle ({0}, {1})", pAssetId, pAction));

        if (_actionInfo == null)
        {
            LoadActionInfo();
        }

        yield return null;
    }

    private _JAction GetActionObject(string pAssetId, string pAction)
    {
        _JAction action = null;

        if (_actionInfo == null)
        {
            LoadActionInfo();
        }

        // Throws if ActionInfo could not be loaded, since _actionInfo then stays null. The first
        // title match wins, so a duplicate title hides the later ones.
        foreach (_JAction action_obj in _actionInfo.actions)
        {
            if (action_obj.title == pAction)
            {
                action = action_obj;
                break;
            }
        }

        return action;
    }

    /// <summary>
    /// Returns the controller named by the matched action, or null when the bundle or the action is
    /// missing or the bundle has no such controller.
    /// </summary>
    public RuntimeAnimatorController GetAnimatorController(string pAssetId, string action)
    {

        RuntimeAnimatorController controller = null;
        if (_actionInfo == null)
        {
            LoadActionInfo();
        }

        AssetBundle ab = GUIController.ProjectAssetBundle;

        if (ab != null)
        {
            _JAction action_object = GetActionObject(pAssetId,action);
            if (action_object != null)
            {
                controller = ab.Load(action_object.controller, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            }
        }


        return controller;
    }

    public override IEnumerator FindObject(string pId)
    {
        CObjectInfo objinfo = null;
        ObjectInfo = null;

        AssetBundle ab = GUIController.ProjectAssetBundle;
        GameObject prefab = null;
        EnumObjectType object_type = EnumObjectType.COMMONOBJECT;

        prefab = ab.Load(pId, typeof(GameObject)) as GameObject;
        
        if (prefab!=null)
        {
            // A direct child named FX_object marks the prefab as EXPLOSIVE; every other prefab
            // stays COMMONOBJECT.
            if (prefab.transform.FindChild("FX_object") != null)
            {
                object_type = EnumObjectType.EXPLOSIVE;
            }
            objinfo = new CObjectInfo(prefab, object_type);
        }
        
        ObjectInfo = objinfo;

        yield return null;

    }

    /// <summary>
    /// With no project bundle it returns quietly and _actionInfo stays null, so the load is tried
    /// again on the next call; a missing ActionInfo asset is logged as an error.
    /// </summary>
    private void LoadActionInfo()
    {
        AssetBundle ab = GUIController.ProjectAssetBundle;
        if (ab == null)
        {
            return;
        }

        TextAsset ta = null;

        ta = ab.Load("ActionInfo") as TextAsset;

        if (ta != null)
        {
            string json_str = ta.text;
            Debug.Log("ActionInfo contents: " + json_str);
            _actionInfo = JsonReader.Deserialize<_JActionInfo>(json_str);

        }
        else
        {
            Debug.LogError("FAILED TO FIND \"ActionInfo\" text asset in assetbundle!");
        }
    }

    public override IEnumerator LoadAssets()
    {
        yield return null;
    }
}

[JsonOptIn]
public class _JObjectAsset
{
	[JsonMember]
	public string title;
	[JsonMember]
	public string id;
	[JsonMember]
	public string asset_name;
	[JsonMember]
	public string categ_name;
	[JsonMember]
	public string categ_id;
	[JsonMember]
	public string thumbnail;
	[JsonMember]
	public string[] behaviors;
	[JsonMember]
	public _JActionInfo action_info;
	[JsonMember]
	public string bundlepath;
}

[JsonOptIn]
public class _JActionInfo
{
	[JsonMember]
	public _JAction[] actions;

}

/// <summary>
/// The title is the lookup key; controller and voice are asset names in the project bundle.
/// </summary>
[JsonOptIn]
public class _JAction
{
	[JsonMember]
	public string title;
	[JsonMember]
	public string controller;
	[JsonMember]
	public string voice;
}
