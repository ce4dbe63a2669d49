/*
 * Keeps a catalog of animation entries grouped by asset type, plus a cache of clip text by clip
 * name. ProcessBundle reads a bundle's JSON main asset into a _JAnimAsset and adds it to the list
 * for its asset_type. The lookup methods search those lists by title and load the named TextAsset
 * from the bundle stored in the inherited _assetBundleTable under the entry's bundlePath. Clip
 * text is handled separately: DownloadClipData copies it from GUIController.ProjectAssetBundle
 * into _clipsTable, and GetClipData reads it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class AnimationAssets : Assets {

	/// <summary>
	/// Maps each asset type to its list. The three lists are the same objects as the fields below,
	/// so adding through either one reaches both.
	/// </summary>
	protected Hashtable _animsTable;
	public AnimationAssets() {
		AssetFolder = "Animations";

		_clipsTable = new Dictionary< string, string >();

		_animsTable = new Hashtable();
		_entryAssetList = new List< CAnimationAssetHelper > ();
		_commonAssetList = new List< CAnimationAssetHelper > ();
		_exitAssetList = new List< CAnimationAssetHelper > ();
		_animsTable.Add(EnumAssetType.ENTRY, _entryAssetList);
		_animsTable.Add(EnumAssetType.COMMON, _commonAssetList);
		_animsTable.Add(EnumAssetType.EXIT, _exitAssetList);
	}

	/// <summary>
	/// Titles come back in insertion order. pAnimationType must be one of the three types
	/// registered in the constructor, otherwise the list is null.
	/// </summary>
	public string[] GetAnimationList ( EnumAssetType pAnimationType ) {
		List< string > list = new List< string > ();
		List< CAnimationAssetHelper > alist = _animsTable[pAnimationType] as List< CAnimationAssetHelper >;
		foreach (CAnimationAssetHelper h in alist) {
			list.Add(h.assetInfo.title);
		}
		return list.ToArray ();
	}

	/// <summary>
	/// Returns the text of the first entry whose title matches, and string.Empty when none does.
	/// The entry's bundle must already be in _assetBundleTable under bundlePath, because the
	/// Dictionary indexer throws on a missing key.
	/// </summary>
	public string GetAnimationData ( EnumAssetType pAnimationType, string pTitle ) {

		string data = string.Empty;

		List< CAnimationAssetHelper > alist = _animsTable[pAnimationType] as List< CAnimationAssetHelper >;
		foreach (CAnimationAssetHelper h in alist) {
			if ( h.assetInfo.title == pTitle ) {
				// Find the asset bundle holding the animation
				AssetBundle ab = _assetBundleTable[h.bundlePath];
				TextAsset ta = (TextAsset) ab.Load ( h.assetInfo.asset_name, typeof(TextAsset) );
				data = ta.text;
				break;
			}
		}
		return data;
	}

	public string GetAnimationData( string pTitle ) {
		string data = string.Empty;
		// Tries asset types 0, 1 and 2 in order and stops at the first non-empty text. A title
		// filed under more than one type therefore resolves to the lowest type value.
		for (int animasstype = 0; animasstype < 3; ++animasstype) {
			EnumAssetType eat = (EnumAssetType)animasstype;
			data = GetAnimationData ( eat, pTitle );
			if ( data != string.Empty && data.Length > 0 )
				break;
		}
		return data;
	}

	protected List< CAnimationAssetHelper > _entryAssetList;
	protected List< CAnimationAssetHelper > _commonAssetList;
	protected List< CAnimationAssetHelper > _exitAssetList;
	/// <summary>
	/// Maps clip name to clip text and is filled only by DownloadClipData.
	/// </summary>
	protected Dictionary < string, string > _clipsTable;

	public string GetClipData ( string pBundlename, string pClipname ) {
		Debug.Log( string.Format ( "GetClipData ({0},{1})", pBundlename, pClipname ) );
		string clipdata = string.Empty;


		// The lookup keys on pClipname alone. Until DownloadClipData has cached that clip, the
		// result is string.Empty.
		if ( _clipsTable.ContainsKey( pClipname ) ) {
			clipdata = _clipsTable[pClipname];
		}

		Debug.Log ( string.Format ( "Returning Clipdata: {0}", clipdata ) );

		return clipdata;
	}

	public override IEnumerator FindObject (string pId) {
		yield return null;
	}

	public override IEnumerator LoadAssets () {
		yield return null;
	}

	public IEnumerator DownloadClipData ( CAnimationStyle pAnimStyle ) {

		// Skips empty names and clips already cached, so each clip is loaded at most once and Add
		// never sees a duplicate key.
		if ( ! string.IsNullOrEmpty ( pAnimStyle.ClipName ) && ! _clipsTable.ContainsKey ( pAnimStyle.ClipName ) ) {
			string clipname = pAnimStyle.ClipName;
			if ( ! string.IsNullOrEmpty ( clipname ) ) {
				// When the load fails nothing is cached, so a later call tries again.
				TextAsset clipdata = GUIController.ProjectAssetBundle.Load( clipname, typeof(TextAsset) ) as TextAsset;
				if ( clipdata != null ) {
					_clipsTable.Add( pAnimStyle.ClipName, clipdata.text );
				}
				else {
					Debug.LogError ( string.Format ( "Failed to load clip-data from ProjectAssetBundle for clipname \"{0}\"", clipname ) );
				}
			}
		}

		yield return null;
	}

	protected void LoadAssetBundle ( string bundlepath ) {
	}

	protected void ProcessBundle ( string bundlepath, AssetBundle ab ) {
		TextAsset ta = ab.mainAsset as TextAsset;
		if ( !ta ) {
			Debug.LogError ( string.Format ( "ERROR: AssetBundle {0} doesn't contain mainAsset", ab.name ) );
			return; 
		}
		// asset_type from the JSON chooses the list. It must be one of the three types added in
		// the constructor, otherwise the lookup gives null and the Add on it throws.
		_JAnimAsset jAnimAsset = JsonReader.Deserialize < _JAnimAsset > ( ta.text );

		// Add the animation
		CAnimationAssetHelper animassethelper = new CAnimationAssetHelper ( bundlepath, jAnimAsset );
		List< CAnimationAssetHelper > animlist = _animsTable [ jAnimAsset.asset_type ] as List< CAnimationAssetHelper >;
		animlist.Add ( animassethelper );
		_animsTable [ jAnimAsset.asset_type ] = animlist;
	}

}
