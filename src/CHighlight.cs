using UnityEngine;

/// <summary>
/// Tints a part while it is highlighted, and gives it its own colours back after.
/// </summary>
public class CHighlight : MonoBehaviour
{
	public Color highlightColor = new Color(1f, 0.8f, 0.2f);

	private Color[] normalColors;

	public void HighlightAlways(bool highlight)
	{
		Material[] materials = renderer.materials;
		if (highlight && normalColors == null) {
			normalColors = new Color[materials.Length];
			for (int i = 0; i < materials.Length; i++) {
				normalColors[i] = materials[i].color;
				materials[i].color = highlightColor;
			}
		} else if (!highlight && normalColors != null) {
			for (int i = 0; i < materials.Length; i++) {
				materials[i].color = normalColors[i];
			}
			normalColors = null;
		}
	}
}
