using UnityEngine;

/// <summary>
/// Draws the watermark over the screen while a capture is taken.
/// </summary>
public class CWaterMarkController : MonoBehaviour
{
	public static CWaterMarkController Instance;

	public Texture2D texWaterMark;

	bool showWaterMark = false;

	private CWaterMarkController()
	{
		Instance = this;
	}

	public void EnableWaterMark(bool enable)
	{
		showWaterMark = enable;
	}

	void OnGUI()
	{
		if (showWaterMark) {
			CTools.VirtualScreenScale();
			GUI.DrawTexture(new Rect(1620, 980, 280, 80), texWaterMark);
		}
	}
}
