/*
 * Looks up skybox materials by id in the shared project asset bundle and returns the result
 * through the inherited ObjectInfo; the other types describe skybox bundle entries and an
 * id-to-bundle mapping in JSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class SkyboxAssets : Assets
{

    _JMapping mapping;

    public SkyboxAssets() : base()
    {
        AssetFolder = "Skyboxes";
    }

    public override IEnumerator FindObject(string pId)
    {
        ObjectInfo = null;
        CObjectInfo oi = null;

        Material mat = GUIController.ProjectAssetBundle.Load(pId, typeof(Material)) as Material;

        if (mat == null)
        {
            Debug.LogError(string.Format("FAILED TO LOAD SKYBOX MATERIAL \"{0}\" FROM PROJECT ASSETBUNDLE", pId));
        }

            // The CObjectInfo is built even when the load failed, so ObjectInfo is set to a
            // non-null value here, though it may wrap a null material.
            oi = new CObjectInfo(mat, EnumObjectType.COMMONOBJECT);

        ObjectInfo = oi;

        yield return null;
    }

    public override IEnumerator LoadAssets()
    {
        yield return null;
    }
}

public class CSkyboxHelper
{
    public string mBundlepath;
    public Texture2D mThumbnail;
    public _JSkyboxBundleinfo mSkyboxBundleinfo;

    public CSkyboxHelper(string pBundlepath, Texture2D pThumbnail, _JSkyboxBundleinfo pSkyboxBundleinfo)
    {
        mBundlepath = pBundlepath;
        mThumbnail = pThumbnail;
        mSkyboxBundleinfo = pSkyboxBundleinfo;
    }
}

[JsonOptIn]
public class _JSkyboxBundleinfo
{
    [JsonMember]
    public string id;

    [JsonMember]
    public string thumbnail;

    [JsonMember]
    public string material;
}

[JsonOptIn]
public class _JMapping
{
    [JsonMember]
    public _JMappingInfo[] mapping;

}

/// <summary>
/// Pairs a skybox id with the name of the bundle that holds it.
/// </summary>
[JsonOptIn]
public class _JMappingInfo
{
    [JsonMember]
    public string id;

    [JsonMember]
    public string bundle_name;

}
