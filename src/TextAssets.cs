/*
 * Serves text styles from two sources: FindObject loads a TextAsset by id from the shared project
 * asset bundle, and PrepareTexturesTable indexes style bundles held in the inherited
 * _assetBundleTable. Each style bundle's main text asset lists its styles in JSON; each entry
 * becomes a CTextAssetHelper keyed by id in _styleTable and by thumbnail name in _texturesTable.
 * GetTextStyle maps a thumbnail name back to the style's id and the text of its style asset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx;
using JsonFx.Json;


public class TextAssets : Assets
{

    protected Hashtable _texturesTable;
    protected Dictionary<string, CTextAssetHelper> _styleTable;

    public TextAssets()
        : base()
    {
        AssetFolder = "TextStyles";
        _styleTable = new Dictionary<string, CTextAssetHelper>();
        _texturesTable = new Hashtable();
    }

    /// <summary>
    /// Overwrites pId with the style id. An unknown thumbnail gives a null helper and the next line
    /// throws, as does a style name that is not a TextAsset.
    /// </summary>
    public string GetTextStyle(ref string pId, string pTextureName)
    {
        CTextAssetHelper helper = (CTextAssetHelper)_texturesTable[pTextureName];

        AssetBundle ab = _assetBundleTable[helper.bundlePath];

        pId = helper.Id;

        return (ab.Load(helper.styleName, typeof(TextAsset)) as TextAsset).text;
    }
    public override IEnumerator FindObject(string pId)
    {
        CObjectInfo oi = null;
        ObjectInfo = oi;

        TextAsset ta = GUIController.ProjectAssetBundle.Load(pId, typeof(TextAsset)) as TextAsset;

        if (ta != null)
        {
            oi = new CObjectInfo(ta, EnumObjectType.TEXT);
        }

        ObjectInfo = oi;

        yield return null;
    }

    public override IEnumerator LoadAssets()
    {
        yield return null;
    }

    protected IEnumerator LoadAssetBundle(string bundlepath)
    {
        if (!_assetBundleTable.ContainsKey(bundlepath))
        {
            yield return IOManager.Instance.StartCoroutine(LoadBundleAsync(bundlepath));
        }

        yield return null;
    }

    protected void PrepareTexturesTable()
    {
        _JTextStyleBundle infos;

        // Running this again over the same bundles throws on duplicate ids in _styleTable; when
        // two styles share a thumbnail, the later one wins in _texturesTable.
        foreach (string pathname in _assetBundleTable.Keys)
        {
            AssetBundle ab = _assetBundleTable[pathname];

            TextAsset ta = ab.mainAsset as TextAsset;

            infos = JsonReader.Deserialize<_JTextStyleBundle>(ta.text);
            foreach (_JTextStyleAsset info in infos.text_styles)
            {
                _styleTable.Add(info.id, new CTextAssetHelper(pathname, info.id, info.style));
                _texturesTable[info.thumbnail] = _styleTable[info.id];
            }
        }
    }
}

public class CTextAssetHelper
{
    public string bundlePath;
    public string Id;
    public string styleName;

    public CTextAssetHelper(string pBundlePath, string pId, string pStyleName)
    {
        bundlePath = pBundlePath;
        Id = pId;
        styleName = pStyleName;
    }
}

[JsonOptIn]
public class _JTextStyleBundle
{
    [JsonMember]
    public _JTextStyleAsset[] text_styles;

}

[JsonOptIn]
public class _JTextStyleAsset
{
    [JsonMember]
    public string id;
    [JsonMember]
    public string thumbnail;
    [JsonMember]
    public string style;
}
