// Stand-in for the TTF Text plug-in (ComputerDreams): the component holds the font, size, extrusion, bevel and UV settings it is
// given and the text; no glyph mesh is built. With updateObjectName its object is named after the text.
using UnityEngine;

public class TTFTextStyle
{
	public bool useDifferentFontIdForEachFontEngine;
}

public class TTFText : MonoBehaviour
{
	public enum TokenModeEnum { Text, Lines, Words, Characters }
	public enum ExtrusionModeEnum { None, Simple, Bevel, FreeHand, Pipe }
	public enum UVTypeEnum { Box, Vertex, Spherical }

	public TokenModeEnum TokenMode;
	public bool AutoRebuild, SplitSides, NormalizeUV, updateObjectName;
	public string FontId = string.Empty, Text = string.Empty;
	public float Size = 1, ExtrusionDepth, BevelForce, BevelDepth, Gamma = 1;
	public ExtrusionModeEnum ExtrusionMode;
	public int NbDiv = 1;
	public float[] ExtrusionSteps = new float[0];
	public UVTypeEnum UvType;
	public Vector3 UvScaling = Vector3.one;
	public TTFTextStyle InitTextStyle = new TTFTextStyle();

	// The font engine that each platform prefers.
	internal readonly System.Collections.Generic.Dictionary<RuntimePlatform, int> preferedEngines = new System.Collections.Generic.Dictionary<RuntimePlatform, int>();

	public void SetPreferedEngine(RuntimePlatform platform, int engine) { preferedEngines[platform] = engine; }

	void LateUpdate()
	{
		if (updateObjectName) gameObject.name = Text;
	}
}
