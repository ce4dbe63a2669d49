/*
 * Holds an animation's JSON text and an existence flag, and records the Unity components created
 * while it is applied so that UndoAnimation can destroy them. Only the flag and the JSON are
 * serialized; after deserializing or copying, the component list starts empty and IsApplied is
 * false.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Collections.Generic;

public class CAnimation
{
	public bool IsApplied = false;
	private bool mExists;
	private string mAnimationJson;
	private List<UnityEngine.Object> _components;

	public CAnimation(string json)
	{
		mAnimationJson = json;
		mExists = true;
		IsApplied = false;
		_components = new List<UnityEngine.Object>();
	}

	public CAnimation()
	{
		mAnimationJson = string.Empty;
		mExists = IsApplied = false;
		_components = new List<UnityEngine.Object>();
	}

	public CAnimation (SerializationInfo info, StreamingContext context)
	{
		IsApplied = false;
		mExists = info.GetBoolean("mExists");
		mAnimationJson = info.GetString("mAnimationJson");
		_components = new List<UnityEngine.Object>();
	}
	
	public bool Exists {
		get {
			return (mExists);
		}
		set {
			mExists = value;
		}
	}
	
	public string Animationjson {
		get {
			return mAnimationJson;
		}
		// Assigning JSON marks the animation as existing, even when the text is empty.
		set {
			mAnimationJson = value;
			mExists = true;
		}
	}
	
	public void GetObjectData (SerializationInfo info, StreamingContext context)
	{
		info.AddValue ("mExists", mExists, typeof(bool));
		info.AddValue ("mAnimationJson", mAnimationJson, typeof(string));
	}
	
	/// <summary>
	/// The copy always has Exists true and an empty component list, whatever the flag on the
	/// source.
	/// </summary>
	public CAnimation Copy ()
	{
		return new CAnimation (Animationjson);
	}

	public void AddComponent (UnityEngine.Component pComponent)
	{
		if (_components == null) {
			Debug.LogError(string.Format("_components list is null while trying to add component {0}", pComponent.GetType().Name));
			_components = new List<UnityEngine.Object>();
		}
		if (pComponent != null)
		{
			_components.Add (pComponent);
		}
	}

	public void UndoAnimation ()
	{
		if (_components == null)
		{
			Debug.LogError("_components was null while UndoAnimation()");
			_components = new List<UnityEngine.Object>();
		}

		MegaModifyObject mgo = null;
		// The last MegaModifyObject found is held back and destroyed after the other objects. An
		// exception from any single destruction is logged, and the loop goes on.
		foreach (UnityEngine.Object obj in _components)
		{
			if (obj.GetType().Name == "MegaModifyObject")
			{
				mgo = (MegaModifyObject)obj;
			}
			else
			{
				try {
					UnityEngine.Object.DestroyImmediate(obj);
				} catch (Exception e) {
					Debug.LogError(e);
				}
			}
		}
		if (mgo != null) {
			try {
				UnityEngine.Object.DestroyImmediate (mgo);
			} catch (Exception e) {
				Debug.LogError(e);
			}
		}
		_components.Clear ();
		IsApplied = false;
	}

	/// <summary>
	/// A null reference converts to false; any other instance converts to its Exists value.
	/// </summary>
	public static implicit operator bool (CAnimation pObject)
	{
		bool result = false;

		if (pObject != null)
		{
			result = pObject.mExists;
		}

		return (result);
	}
}
