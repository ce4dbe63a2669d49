/*
 * Pairs an animation entry's parsed description with the URL of the bundle it came from, and
 * converts to true when non-null.
 */
using UnityEngine;

public class CAnimationAssetHelper {
	public string bundlePath;
	public _JAnimAsset assetInfo;
	public CAnimationAssetHelper ( string bundlepath, _JAnimAsset assetinfo ) {
		bundlePath = bundlepath;
		assetInfo = assetinfo;
	}

	public static implicit operator bool ( CAnimationAssetHelper pAnimationAssetHelper ) {
		return !( pAnimationAssetHelper == null );
	}
}
