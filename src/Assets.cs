/*
 * Base class for the asset catalogs. Subclasses set AssetFolder, and the helpers build URLs under
 * CTools.GetDomain() + "3dassets/" + AssetFolder and download bundles into _assetBundleTable keyed
 * by URL. Subclasses supply LoadAssets and FindObject, and report a search result through
 * ObjectInfo.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public abstract class Assets : YieldInstruction {

	public abstract IEnumerator LoadAssets();

	/// <summary>
	/// Maps URL to loaded bundle and is shared by the subclasses, so a bundle already here needn't
	/// be downloaded again.
	/// </summary>
	protected Dictionary < string, AssetBundle > _assetBundleTable;

	public abstract IEnumerator FindObject ( string pId );

	public Assets () {
		_assetBundleTable = new Dictionary< string, AssetBundle >();
	}

	public CObjectInfo ObjectInfo { get; set; }
	protected string AssetFolder { get; set; }

	protected string[] GetAssetBundleList () {
		string[] bundlelist = null;
		// Any failure, such as a missing directory, is logged and turns into an empty array rather
		// than null.
		try {
			bundlelist = System.IO.Directory.GetFiles ( GetAssetsFullPath () );
		}
		catch ( Exception ex ) {
			Debug.LogError( ex );
			List< string > nobundles = new List< string >();
			bundlelist = nobundles.ToArray();
		}
		return bundlelist;
	}

	protected string GetAssetsFullPath () {
		string url = CTools.GetDomain () + "3dassets/" + AssetFolder;
		return url;
	}

	protected string MakeAssetURL ( string assetId ) {
		// Example: AssetFolder "Animations" and id "walk" give the domain followed by
		// "3dassets/Animations/walk.unity3d".
		string url = GetAssetsFullPath () + "/" + assetId + ".unity3d";
		return url;
	}

	protected string MakeAssetURL ( string assetId, string extension ) {
		string url = GetAssetsFullPath () + "/" + assetId + extension;
		return url;
	}

	protected string GetCategoriesFile () {
		string url = GetAssetsFullPath () + "/Categories.bytes";
		return url;
	}

	protected IEnumerator LoadBundleAsync ( string pURL ) {

		Debug.Log ( "Loading Bundle: " + pURL );
		
		CStatusManager.Show ();
		CStatusManager.SetStatus ( string.Format ( "Loading assetbundle {0}...", pURL ) );
		DateTime start_time = DateTime.Now;
		
		// The version is fixed at 1, so once a URL is in Unity's cache the cached bundle is
		// reused.
		WWW www = WWW.LoadFromCacheOrDownload( pURL, 1 );
		yield return www;
		
		CStatusManager.Done ( pURL, start_time );



		if ( string.IsNullOrEmpty ( www.error ) ) {
			if ( www.assetBundle ) {
				AssetBundle ab = www.assetBundle;
				// Add throws if the URL is already present, so callers must check ContainsKey
				// before starting this coroutine.
				_assetBundleTable.Add ( pURL, ab );
			}
		}
		else {
			// On error nothing is stored, and callers find the URL missing from the table.
			CStatusManager.SetStatus ( www.error );
		}
		www.Dispose ();
		www = null;

		yield return null;
	}

	protected WWW DownloadLocal ( string file ) {
		WWW www = new WWW( "file://" + file );
		return www;
	}

}
