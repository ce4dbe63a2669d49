/*
 * Supplies materials in three ways. One loads a material by name from the shared project asset
 * bundle. Another downloads a bundle per material and caches its main asset in _materialTable. The
 * third reads bundles whose main text asset describes a material in JSON. LoadAssetBundle loads
 * such a bundle into the inherited _assetBundleTable and turns its description into a
 * CMaterialHelper in matlist; GetMaterial(CMaterialHelper) later loads the named material from
 * that same bundle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

public class MaterialAssets : Assets
{
    private Dictionary<string, Material> _materialTable;
    private List<CMaterialHelper> matlist;

    public MaterialAssets() : base()
    {
        AssetFolder = "Materials";
        _materialTable = new Dictionary<string, Material>();
        matlist = new List<CMaterialHelper>();
    }

    /// <summary>
    /// Returns null, after logging an error, when the project bundle has no Material by this name.
    /// </summary>
    public Material GetMaterial(string pMaterialName)
    {
        Debug.Log(string.Format("GetMaterial ({0})", pMaterialName));

        Material mat = GUIController.ProjectAssetBundle.Load(pMaterialName, typeof(Material)) as Material;
        if (mat == null)
        {
            Debug.LogError(string.Format("FAILED TO LOAD MATERIAL \"{0}\" FROM PROJECT ASSETBUNDLE",pMaterialName));
        }

        return mat;
    }

    /// <summary>
    /// A name already cached is skipped. Otherwise the bundle is fetched through Unity's cache with
    /// version 1, and the time taken is reported to the status manager. The bundle's main asset is
    /// then stored, cast to Material; a main asset of any other type throws at that cast.
    /// </summary>
    public IEnumerator DownloadMaterial(string matname)
    {
        if (!_materialTable.ContainsKey(matname))
        {
            string mat_url = MakeAssetURL(matname);
            CStatusManager.SetStatus("    Dependency material " + mat_url);

            DateTime start_time = DateTime.Now;
            WWW mat_loader = WWW.LoadFromCacheOrDownload(mat_url, 1);
            yield return mat_loader;

            CStatusManager.Done(mat_url, start_time);

            AssetBundle ab = mat_loader.assetBundle;
            Material mat = (Material)ab.mainAsset;

            _materialTable.Add(matname, mat);

            mat_loader.Dispose();
            mat_loader = null;
        }

        yield return null;
    }

    public override IEnumerator FindObject(string pId)
    {
        yield return null;
    }
    public override IEnumerator LoadAssets()
    {
        yield return null;
    }

    /// <summary>
    /// Paths already loaded are skipped. The indexer after LoadBundleAsync throws
    /// KeyNotFoundException if the bundle was not stored, and only bundles with a main asset are
    /// added to matlist.
    /// </summary>
    protected IEnumerator LoadAssetBundle(string bundlepath)
    {
        if (!_assetBundleTable.ContainsKey(bundlepath))
        {
            yield return IOManager.Instance.StartCoroutine(LoadBundleAsync(bundlepath));
            AssetBundle ab = _assetBundleTable[bundlepath];
            if (ab)
            {
                if (ab.mainAsset != null)
                {
                    ProcessAssetBundle(ab,bundlepath);
                }

            }
            else
            {
                Debug.LogError(string.Format("AssetBundle is NULL after loading {0}",bundlepath));
            }
        }

        yield return null;
    }

    public CMaterialHelper[] GetSelectableMaterialData()
    {
        return matlist.ToArray();
    }

    /// <summary>
    /// Finds the bundle by the helper's path, so LoadAssetBundle must have run for that path.
    /// Returns null when the bundle entry is null or holds no such material.
    /// </summary>
    public Material GetMaterial(CMaterialHelper pMaterialHelper)
    {
        Material materialObject = null;

        AssetBundle ab = _assetBundleTable[pMaterialHelper.mBundlepath];
        if (ab != null)
        {
            materialObject = ab.Load(pMaterialHelper.mMatBundleinfo.material, typeof(Material)) as Material;
        }

        return materialObject;
    }


    /// <summary>
    /// The main asset must be a TextAsset holding _JMatBundleinfo JSON; the helper's thumbnail is
    /// left null.
    /// </summary>
    private void ProcessAssetBundle(AssetBundle pAssetBundle, string pBundlepath)
    {
        TextAsset ta = pAssetBundle.mainAsset as TextAsset;
        _JMatBundleinfo materialObject = JsonReader.Deserialize<_JMatBundleinfo>(ta.text);

        matlist.Add(new CMaterialHelper(pBundlepath, null, materialObject));

    }
}

public class CMaterialHelper
{
    public string mBundlepath;
    public Texture2D mThumbnail;
    public _JMatBundleinfo mMatBundleinfo;

    public CMaterialHelper(string pBundlepath, Texture2D pThumbnail, _JMatBundleinfo pMatBundleinfo)
    {
        mBundlepath = pBundlepath;
        mThumbnail = pThumbnail;
        mMatBundleinfo = pMatBundleinfo;
    }
}

[JsonOptIn]
public class _JMatBundleinfo
{
	[JsonMember]
	public string id;
	[JsonMember]
	public string texture;

	[JsonMember]
	public string material;
}
