using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// A 3D text style as the text style assets hold it in JSON: materials by name, font, extrusion,
/// texture mapping and the MegaFiers modifiers to add.
/// </summary>
public class CTextStyle
{
	public static class FontEngine
	{
		public const int Unity = 0;
	}

	public class CExtrusion
	{
		public TTFText.ExtrusionModeEnum ExtrusionMode;
		public float ExtrusionDepth;
		public float BevelForce;
		public int Steps = 1;
		public float BevelDepthPercentage;
	}

	public class CTextureMapping
	{
		public bool SplitSides;
		public TTFText.UVTypeEnum UVMapping;
		public bool Normalize;
		public Vector3 UVScaling = Vector3.one;
	}

	public string[] MaterialNames = new string[0];
	public Material[] Materials = new Material[0];
	public string FontName = string.Empty;
	public int FontSize = 1;
	public CExtrusion Extrusion = new CExtrusion();
	public CTextureMapping TextureMapping = new CTextureMapping();
	public bool HasModifyObject;
	public CModifier[] ModifierArray = new CModifier[0];

	/// <summary>
	/// Vectors are objects with x, y and z; the materials come from the material library by name.
	/// </summary>
	public static CTextStyle Parse(string json)
	{
		JsonReaderSettings settings = new JsonReaderSettings();
		settings.AddTypeConverter(new VectorConverter());
		CTextStyle style = new JsonReader(json, settings).Deserialize<CTextStyle>();
		style.Materials = MakeTTF.Instance.GetMaterialsNamed(style.MaterialNames);
		return style;
	}
}

/// <summary>
/// One MegaFiers modifier of a text style: its component name, the values every modifier has, and
/// its own field values as text with their type.
/// </summary>
public class CModifier
{
	public class CCommonValues
	{
		public int Order;
		public Vector3 Offset;
		public Vector3 gizmoPos;
		public Vector3 gizmoRot;
		public Vector3 gizmoScale = Vector3.one;
	}

	public class CModifierValue
	{
		public string FieldName;
		public string Type;
		public string Value;

		/// <summary>
		/// The value as its type: float, int, bool or a Vector3 written "x,y,z"; anything else stays
		/// text.
		/// </summary>
		public object GetAppropriateValue()
		{
			System.Globalization.CultureInfo c = System.Globalization.CultureInfo.InvariantCulture;
			switch (Type) {
				case "float": return float.Parse(Value, c);
				case "int": return int.Parse(Value, c);
				case "bool": return bool.Parse(Value);
				case "Vector3":
					string[] p = Value.Split(',');
					return new Vector3(float.Parse(p[0], c), float.Parse(p[1], c), float.Parse(p[2], c));
				default: return Value;
			}
		}
	}

	public string ModifierName;
	public CCommonValues CommonValues = new CCommonValues();
	public CModifierValue[] ModifierValuesArray = new CModifierValue[0];
}
