/*
 * Keeps one process-wide table of CObject entries, keyed by integer ids handed out in sequence.
 * Instance finds or creates the single manager component. Each Instantiate overload builds a
 * CObject from a prefab, a JSON string or an experiment record, stores it under the next id and
 * returns that id. Other code then fetches, rebuilds, releases or scans entries by id, for example
 * to find objects whose Animator has a humanoid avatar. FlushObjects destroys every entry, empties
 * the table and restarts numbering, so the first id after a flush is 0.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable
public sealed class IOManager : MonoBehaviour
{
	#region Members
	private static IOManager _instance;
	/// <summary>
	/// Last id handed out, shared by all overloads; -1 means none yet, so the first Instantiate
	/// returns 0.
	/// </summary>
	private static int _id = -1;
	private Dictionary<int, CObject> _objects;
	#endregion
	
	#region Constructors
	private IOManager(){}
	#endregion
	
	#region Public Methods
	/// <summary>
	/// Reuses a manager already in the scene. Otherwise it creates one that survives scene loads.
	/// Either runs Initialize to get its empty table.
	/// </summary>
	public static IOManager Instance {
		get {
			if(_instance == null) {
				//Find object by type
				_instance = FindObjectOfType(typeof(IOManager)) as IOManager;
				
				if(!_instance) {
					var obj = new GameObject();
					obj.name = "__IOManager";
					_instance = obj.AddComponent<IOManager>();
					_id = -1;
					
					DontDestroyOnLoad(obj);
					
				}
				// Runs whenever the cached reference was empty, including when an existing manager
				// was found, so that manager's table is replaced by an empty one.
				_instance.Initialize();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Preinit IOManager ; to ensure that this singleton instance is registered properly before actual usage.
	/// </summary>
	/// <returns>false if _instance is null, otherwise true</returns>
	public static bool Init()
	{
	    // Reading Instance is what finds or creates the manager and its table.
	    IOManager dummy = IOManager.Instance;
	    return dummy != null;
	}

	private void Initialize()
	{
		_objects = new Dictionary<int, CObject>();
	}
	
	public void OnApplicationQuit()
	{
		// Clearing the static reference means a later Instance call builds a fresh manager with an
		// empty table.
		Destroy(_instance);
		_instance = null;
	}
    
    private bool CheckForCharacter(CObject obj)
    {
        bool result = false;
        Animator anim =
        obj.gameObject.GetComponent<Animator> ();
        result = anim != null && anim.avatar != null && anim.avatar.isHuman;
        return result;
    }

	//Actual Methods--------------------------------
	public static int Instantiate(string pId, Transform prefab, EnumObjectType pObjectType)
	{
		var i = IOManager.Instance;
		// Increments _id first and uses the new value as both the CObject id and the table key.
		// After ids 0 and 1, this call stores and returns 2.
		var obj = new CObject(_id = _id + 1, prefab, pObjectType);
		i.Add(_id, obj);
		return _id;
	}
	
	public static int Instantiate(string pId, string json, EnumObjectType pObjectType)
	{
        var i = IOManager.Instance;
        var obj = new CObject(_id = _id + 1, json, pObjectType);
		i.Add(_id, obj);
		return _id;
	}

    public static int Instantiate(string pId, _JExperiment pExperiment, EnumObjectType pObjectType)
    {
        var i = IOManager.Instance;
        // This overload passes pId into the CObject as well as the numeric id.
        var obj = new CObject(pId, _id = _id + 1, pExperiment, pObjectType);
        i.Add(_id, obj);
        return _id;
    }

    /// <summary>
    /// Only COMMONOBJECT and TEXT entries are rebuilt, and other types are returned untouched. An
    /// unknown id returns null.
    /// </summary>
    public static CObject ReInstantiate(int id)
    {
        CObject result = GetInstantiatedObject(id);
        if(result != null)
        {
            switch(result.ObjectType)
            {
                case EnumObjectType.COMMONOBJECT:
                    result.Instantiate();
                    break;
                case EnumObjectType.TEXT:
                    result.InstantiateWithJson();
                    break;
            }
        }

        return result;
    }
	
	/// <summary>
	/// A missing key is logged and yields null instead of propagating the exception.
	/// </summary>
	public static CObject GetInstantiatedObject(int id)
	{
		CObject result = null;
		try
		{
			result = Instance._objects[id];
		}
		catch(KeyNotFoundException)
		{
			Debug.LogError(string.Format("KeyNotFoundException RAISED !. Key: {0} not found in the _objects dictionary.", id.ToString()));
			return null;
		}
		return result;
	}
	
	public static CObject ReleaseObject(int id)
	{	
		CObject result = GetInstantiatedObject(id);
		if (result != null)
		{
			result.Release();
		}
        return result;
	}

	public static void FlushObjects()
	{
		var mngr = IOManager.Instance;
		// Destroy only reads the table, so enumerating the keys is not disturbed. Entries are
		// removed by the Clear after the loop.
		foreach(int key in mngr._objects.Keys)
		{
			mngr.Destroy(key);
		}
		
		mngr._objects.Clear();
		
		// Numbering restarts, so the next Instantiate returns 0.
		_id = -1;
	}

    /// <summary>
    /// Stops at the first object with a humanoid avatar; an empty table gives false.
    /// </summary>
    public static bool CharacterExists()
    {
        bool result = false;
        foreach(CObject obj in IOManager.Instance._objects.Values)
        {
            result = IOManager.Instance.CheckForCharacter(obj);
            if (result)
                break;
        }
        return result;
    }

    public static CObject[] GetCharacters()
    {
        List<CObject> result = new List<CObject>();
        foreach (CObject obj in IOManager.Instance._objects.Values)
        {
            if (IOManager.Instance.CheckForCharacter(obj))
            {
                result.Add(obj);
            }
        }
        return result.ToArray();
    }
	#endregion
	
	#region Private Methods
	private void Add(int pId, CObject obj)
	{
		// Dictionary.Add throws ArgumentException if the id is already present.
		_objects.Add(pId, obj);
	}
	
	private void Destroy(int pId)
	{
		CObject obj = GetInstantiatedObject(pId);
		if (obj)
		{
			obj.Destroy();
		}	
	}

	#endregion
}
#pragma warning restore
