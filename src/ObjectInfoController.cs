/*
 * Shows a title and a function label for a selected object. The text comes from the "satinfo" JSON
 * text asset in Resources, keyed by the part of the object name before its first underscore.
 */
using UnityEngine;
using LitJson;

public class ObjectInfoController : MonoBehaviour
{
    public static ObjectInfoController Instance = null;

    public bool showInfo = false;

    public GUISkin skin;
    string title = string.Empty;
    string desc = string.Empty;

    JsonData jd;

    ObjectInfoController()
    {
        ObjectInfoController.Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        TextAsset content = (TextAsset)Resources.Load("satinfo", typeof(TextAsset));
        jd = JsonMapper.ToObject(content.text);
    }


    public void SetLabelData(string objName)
    {
        string[] split = objName.Split("_"[0]);
        string key_name = split[0];
        try
        {
            // For "Earth_2" the key is "Earth", giving "Earth : " plus its title. A missing key,
            // or data not yet loaded by Start, ends in the catch and clears both labels.
            title = key_name + " : " + jd[key_name]["title"].ToString();
            desc = "Function : " + jd[key_name]["desc"].ToString();
        }
        catch
        {
            title = string.Empty;
            desc = string.Empty;
        }
    }

    void OnGUI()
    {
        if (!Settings.Instance.ShowGUI || showInfo == false) //Not show if "no GUI" is set to Yes.
            return;

        GUI.skin = skin;

        CTools.VirtualScreenScale();

        // Labels start at (width - 500) / 2 and span width / 2 + 200; with a virtual width of 1280
        // that gives x 390 and width 840.
        GUI.Label(new Rect((CTools.GetVirtualScreenWidth() - 500) / 2, 5, CTools.GetVirtualScreenWidth() / 2 + 200, 40), title);
        GUI.Label(new Rect((CTools.GetVirtualScreenWidth() - 500) / 2, 45, CTools.GetVirtualScreenWidth() / 2 + 200, 40), desc);
    }
}
