/*
 * Caches audio clips by name: DownloadAudio copies a clip from the shared project asset bundle
 * into _loadedClips, and GetClip serves only from that cache, so a clip must be downloaded before
 * it is asked for. The JSON types list sounds grouped as common, entry and exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class SoundAssets : Assets
{
    protected Dictionary<string, AudioClip> _loadedClips;

    public SoundAssets() : base()
    {
        AssetFolder = "Sounds";
        _loadedClips = new Dictionary<string, AudioClip>();
    }
    public AudioClip GetClip(string pClipName)
    {
        Debug.Log(string.Format("GetClip ({0})", pClipName));

        AudioClip clip = null;
        if (_loadedClips.ContainsKey(pClipName))
        {
            clip = _loadedClips[pClipName];
        }
        else
        {
            Debug.LogError(string.Format("Sound clip {0} was not found. It should have been downloaded before.", pClipName));
        }

        return clip;
    }

    public IEnumerator DownloadAudio(string clipname)
    {

        // Names already cached are skipped, and a clip missing from the bundle is never cached, so
        // GetClip later logs an error and returns null for it.
        if (!_loadedClips.ContainsKey(clipname))
        {

            AudioClip clip = (AudioClip)GUIController.ProjectAssetBundle.Load(clipname, typeof(AudioClip));

            if (clip != null)
            {
                _loadedClips.Add(clipname, clip);
            }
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
}

[JsonOptIn]
public class _JSoundBundle
{
	[JsonMember]
	public _JSoundAsset[] common;
	[JsonMember]
	public _JSoundAsset[] entry;
	[JsonMember]
	public _JSoundAsset[] exit;
}

[JsonOptIn]
public class _JSoundAsset
{
	[JsonMember]
	public string asset_name;
    [JsonMember]
    public string title;
}
