/*
 * Builds a 3D text GameObject from a JSON style description. GenerateTTF parses the JSON into a
 * CTextStyle and adds a mesh filter, renderer and TTFText component. It copies font, size,
 * extrusion, bevel and UV settings from the style, then adds every mesh modifier the style lists
 * and fills their fields by name through reflection. The font size applied and the text used are
 * reported back through ref parameters. Errors are logged rather than thrown, and whatever object
 * was built so far is returned. rebuildZs recomputes the normalized depth offsets of the extrusion
 * slices when the step count changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable
public class MakeTTF	: MonoBehaviour
{
    public static MakeTTF Instance;

    /// <summary>
    /// Instance points at the most recently constructed component.
    /// </summary>
    private MakeTTF()
    {
        Instance = this;
    }


    /// <summary>
    /// Returns null when json is null or empty. Otherwise it returns the object even if a later
    /// step threw, so the object may be only partly configured. pText and pFontSize are written
    /// only if their steps are reached.
    /// </summary>
    public GameObject GenerateTTF(string json, ref string pText, ref float pFontSize)
    {
        GameObject hello = null;
        MegaModifyObject modifyObject = null;
        try
        {
            if (json == null)
            {
                // Thrown into the catch below, which logs it and leaves hello null.
                throw new Exception("JSON parameter is NULL");
            }
            if (json.Length < 1)
            {
                throw new Exception("JSON parameter is empty");
            }
            //GameObject
            hello = new GameObject();
            hello.name = "TTF Hello";
            hello.transform.localPosition = new Vector3(0, 2, 0);

            //GameObject components
            hello.AddComponent<MeshFilter>();
            MeshRenderer meshRenderer = hello.AddComponent<MeshRenderer>();
            TTFText ttfText = hello.AddComponent<TTFText>();

            //Text mode
            ttfText.TokenMode = TTFText.TokenModeEnum.Text;
            ttfText.AutoRebuild = true;

            //Get data from Json
            CTextStyle style = GetStyle(json);

            //Material 
            meshRenderer.materials = style.Materials;

            //Use platform best precision
            ttfText.InitTextStyle.useDifferentFontIdForEachFontEngine = true;
            ttfText.SetPreferedEngine(RuntimePlatform.WindowsWebPlayer, CTextStyle.FontEngine.Unity);

            //Set fontname / size
            ttfText.FontId = style.FontName;
            ttfText.Size = style.FontSize;
            // Reports the size read back from the component after assignment.
            pFontSize = ttfText.Size;

            //Extrusion mode
            ttfText.ExtrusionMode = style.Extrusion.ExtrusionMode;
            ttfText.ExtrusionDepth = style.Extrusion.ExtrusionDepth;
            ttfText.BevelForce = style.Extrusion.BevelForce;

            //Extrusion steps
            if (ttfText.NbDiv != style.Extrusion.Steps)
            {
                ttfText.NbDiv = style.Extrusion.Steps;
                rebuildZs(ref ttfText);
            }

            //Extrusion bevel
            ttfText.BevelDepth = style.Extrusion.BevelDepthPercentage;

            //Texture/vertices exactly as the exercise assetbundle
            ttfText.SplitSides = style.TextureMapping.SplitSides;

            ttfText.UvType = style.TextureMapping.UVMapping;


            ttfText.NormalizeUV = style.TextureMapping.Normalize;
            ttfText.UvScaling = style.TextureMapping.UVScaling;

            //Text
            if(pText != null && pText.Length > 0)
            {
                ttfText.Text = pText;
            }
            else
            {
                ttfText.Text = "Gallarel";
                pText = "Gallarel";
            }

            //Change GameObject Name
            ttfText.updateObjectName = true;

            //Modifier
            if (style.HasModifyObject)
            {
                // Reuses a MegaModifyObject already on the object and adds one only when none is
                // found.
                modifyObject = hello.GetComponent<MegaModifyObject>();
                //If there is not any modifier then add one
                if (!modifyObject)
                {
                    modifyObject = hello.AddComponent<MegaModifyObject>();
                }


                foreach (CModifier m in style.ModifierArray)
                {
                    //Import modifier internal fields
                    MegaModifier modifier = hello.AddComponent(m.ModifierName) as MegaModifier;
                    modifier.Order = m.CommonValues.Order;
                    modifier.Offset = m.CommonValues.Offset;

                    //Gizmos
                    modifier.gizmoPos = m.CommonValues.gizmoPos;
                    modifier.gizmoRot = m.CommonValues.gizmoRot;
                    modifier.gizmoScale = m.CommonValues.gizmoScale;


                    Type type = modifier.GetType();
                    //Values
                    foreach (var v in m.ModifierValuesArray)
                    {
                        // GetField with only a name finds public instance fields. A name that is
                        // not found is logged and skipped, and the other values are still applied.
                        FieldInfo fieldInfo = type.GetField(v.FieldName);
                        if (fieldInfo != null)
                        {
                            // The value must be assignable to the field's type, or SetValue throws
                            // into the outer catch.
                            fieldInfo.SetValue(modifier, v.GetAppropriateValue());
                        }
                        else
                        {
                            Debug.LogError("Failed to get FieldInfo for " + v.FieldName);
                        }
                    }
                }
            }
        } // try
        catch (Exception ex)
        {
            Debug.Log(ex);
        } // catch
        finally
        {
        } // finally

        return hello;
    }

    //Get style from Json
    public CTextStyle GetStyle (string json)
	{
        return CTextStyle.Parse (json);
	}

	//Gets material from the available materials in the scene
	//Make sure that the material name that asset has is same with materialname 
	public Material[] GetMaterialsNamed (string[] matnames)
	{
		// Keeps only the materials found, in request order, so the result can be shorter than
		// matnames; the log line reports both counts.
		var result = new List<Material> ();

        foreach (var matname in matnames)
		{
			var m = AssetManager.GetMaterialAssets().GetMaterial(matname);
			if (m)
			{
				result.Add (m);
			}
		}

        Debug.Log(string.Format("req.len: {0,2:##}, got.len: {1,2:##}", matnames.Length, result.Count));
		return result.ToArray ();
	}

    //Calculates extrusion depth steps
    //Call this whenever steps changes
    private void rebuildZs(ref TTFText tm)
    {
        try
        {
            int stpz = tm.NbDiv;

            tm.ExtrusionSteps = new float[stpz];

            float realpos = 0;

            float val = 0;

            for (int i = 1; i < (stpz + 1); i++)
            {
                val = Mathf.Pow(Mathf.Sin(i * Mathf.PI / (stpz + 1)), tm.Gamma);
                tm.ExtrusionSteps[i - 1] = realpos;
                realpos += val;
            }

            realpos -= val;

            if (realpos != 0)
            {
                for (int i = 0; i < stpz; i++)
                {
                    tm.ExtrusionSteps[i] /= realpos;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Error:" + ex.ToString());
        }
    }
}
#pragma warning restore
