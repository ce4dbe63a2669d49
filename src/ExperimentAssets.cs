/*
 * Finds experiments by asset id across categories listed on the server. FindObject loads the
 * category names once and downloads each category's item list. On a match it stores that list as
 * the active category, loads the item's bundle if needed and parses its main TextAsset into a
 * _JExperiment, which is cached by asset id and returned through ObjectInfo. GetExperiment and
 * GetPrefab rely on that state, so FindObject must run first.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class ExperimentAssets : Assets {

	protected Hashtable _objectsTable;
	protected List< string > _categories;
	protected List< Texture2D > _thumbnails;
	protected string _activeCategory;
	/// <summary>
	/// Holds the item list of the category where FindObject last matched an id, and GetExperiment
	/// searches only this list.
	/// </summary>
	protected _JCategItem _activeCategItem;
	/// <summary>
	/// Maps asset id to CExperimentAssetHelper. It is filled by FindObject and GetExperiment, and
	/// existing entries are never replaced.
	/// </summary>
	protected Hashtable _objectAssetTable;

	public ExperimentAssets() {
		AssetFolder = "Experiments";
		_objectsTable = new Hashtable ();
		_categories = new List< string > ();
		_thumbnails = new List< Texture2D > ();
		_objectAssetTable = new Hashtable ();
	}

	public string[] GetCategories() {
		return _categories.ToArray();
	}
	
	public GameObject GetPrefab(string pAssetId, string pPrefabName) {

		GameObject go = null;
		AssetBundle ab = null;

		
		// An unknown id gives null from the Hashtable, so go stays null.
		CExperimentAssetHelper eah = (CExperimentAssetHelper)_objectAssetTable[pAssetId];
		if ( eah != null ) {
			
			if ( ! _assetBundleTable.ContainsKey ( eah.assetbundlepath ) ) {
				_assetBundleTable.Add ( eah.assetbundlepath, ab );
			}
			else {
				ab = _assetBundleTable[eah.assetbundlepath];
			}
			
			go = ab.Load( pPrefabName, typeof( GameObject ) ) as GameObject;
		}		
		return go;
	}

	/// <summary>
	/// Searches only _activeCategItem, which must be set first. pId becomes the matching item's
	/// assetid; returns null when no thumbnail matches or its bundle is not loaded yet.
	/// </summary>
	public _JExperiment GetExperiment ( ref string pId, string pThumbname ) {

		_JExperiment jexp = null;

		JsonReaderSettings jrs = new JsonReaderSettings();
		// Uses the same converter as FindObject, so both paths parse _JExperiment the same way.
		jrs.AddTypeConverter(new VectorConverter());

		AssetBundle ab = null;
		
		foreach ( _JItem item in _activeCategItem.items ) {
			if ( item.thumbnail == pThumbname ) {
				pId = item.assetid;
				// The extension is empty, so item.assetbundle is used as given.
				string bundlepath = MakeAssetURL ( item.assetbundle, string.Empty );
				if ( ! _assetBundleTable.ContainsKey ( bundlepath ) ) {
					return jexp; // not loaded yet: FindObject loads it
				}
				else {
					ab = _assetBundleTable[bundlepath];
				}
			
				JsonFx.Json.JsonReader reader = new JsonReader( ((TextAsset)ab.mainAsset).text, jrs );
				jexp = reader.Deserialize< _JExperiment >();
				// The first parse for an id is kept, and later parses don't overwrite it.
				if ( !_objectAssetTable.ContainsKey ( item.assetid ) ) {
					_objectAssetTable.Add ( item.assetid, new CExperimentAssetHelper ( bundlepath, jexp ) );
				}
				break;
			}
		}

		return jexp;
	}

	private IEnumerator LoadCategories () {
		string cat_url = GetCategoriesFile ();
		CStatusManager.SetStatus ( "LoadCategories()\nDependency: " + cat_url );
		DateTime start_time = DateTime.Now;
		
		
		// Fetches GetCategoriesFile(), which is Categories.bytes in the Experiments folder.
		WWW cat_loader = new WWW ( cat_url );
		yield return cat_loader;
		
		CStatusManager.Done ( cat_url, start_time );
		_JCategories jcats = JsonReader.Deserialize < _JCategories > ( cat_loader.text );
		
		foreach ( string cat in jcats.categories ) {
			_categories.Add ( cat );
			// Yielding lets the coroutine pause after each name is added.
			yield return cat;
		}
		
		cat_loader.Dispose ();
		cat_loader = null;
		
		yield return null;
	}

	public override IEnumerator FindObject(string pId) {
		
		CObjectInfo objinfo = null;
		ObjectInfo = null;
		
		AssetBundle ab = null;
		// Register converters for the JsonReader
		JsonReaderSettings jrs = new JsonReaderSettings();
		jrs.AddTypeConverter(new VectorConverter());
		
		// Categories are fetched only when none are held yet, so later searches reuse them.
		if ( GetCategories().Length < 1 )
			yield return AssetManager.Instance.StartCoroutine( LoadCategories() );
		
		foreach ( string cat in _categories ) {
			// Each category has its own item list at "<category>.bytes" under the Experiments
			// folder.
			string categ_fileurl = MakeAssetURL ( cat, ".bytes" );
			CStatusManager.SetStatus ( "ExperimentAssets.FindObject()\nDependency: " + categ_fileurl );
			DateTime start_time = DateTime.Now;
			
			WWW categ_www = new WWW ( categ_fileurl );			
			yield return categ_www;
			
			CStatusManager.Done ( categ_fileurl, start_time );
			
			_JCategItem categitem = JsonReader.Deserialize < _JCategItem > ( categ_www.text );
			categ_www.Dispose ();
			foreach ( _JItem item in categitem.items ) {
				if ( item.assetid == pId ) {
					// Set before the bundle loads, so it points at this category even if the load
					// fails.
					_activeCategItem = categitem;
					string bundlepath = MakeAssetURL ( item.assetbundle, string.Empty );

					// Skipping bundles already loaded keeps LoadBundleAsync from adding the same
					// URL twice.
					if ( ! _assetBundleTable.ContainsKey( bundlepath ) ) {
						yield return AssetManager.Instance.StartCoroutine ( LoadBundleAsync( bundlepath ) );
					}

					// A failed download leaves the URL out of the table. The exception is logged
					// and ab stays null, so the search moves on to later items.
					try {
						ab = _assetBundleTable[bundlepath];
					} catch ( KeyNotFoundException knfe ) {
						Debug.LogError ( knfe );
					}

					yield return ab;

					if ( ab != null ) {

						JsonFx.Json.JsonReader reader = new JsonReader( ((TextAsset)ab.mainAsset).text, jrs );
						_JExperiment jexp = reader.Deserialize< _JExperiment >();

						if ( !_objectAssetTable.ContainsKey ( item.assetid ) ) {
							_objectAssetTable.Add ( item.assetid, new CExperimentAssetHelper ( bundlepath, jexp ) );
						}

						objinfo = new CObjectInfo ( jexp, EnumObjectType.EXPERIMENT );
						ObjectInfo = objinfo;
						break;
					}
				}

			}

			// Stops scanning categories once an item has been parsed. If nothing matches,
			// ObjectInfo stays null through to the final yield.
			if ( ObjectInfo != null )
				break;

		}

		yield return ObjectInfo;
	}

	public string[] GetBehaviors ( string pPrefabName ) {
		string[] behaviors = new string[] {};
		return behaviors;
	}
	
	public override IEnumerator LoadAssets () {
		yield return null;
	}

}

/// <summary>
/// Pairs an experiment's bundle URL with its parsed data, stored per asset id.
/// </summary>
public class CExperimentAssetHelper {
	public string assetbundlepath;
	public _JExperiment jexperiment;
	public CExperimentAssetHelper ( string pBundlepath, _JExperiment pExperiment ) {
		assetbundlepath = pBundlepath;
		jexperiment = pExperiment;
	}
}
