/*
 * Shows a text field with image OK and Cancel buttons while allowEditText is true, and on OK
 * rebuilds a 3D text object on the cake held in parent. Start creates an empty text object,
 * centres a 340 by 150 window on the virtual screen and builds the button styles from the skin's
 * "BtnStyle". ChangePersonName destroys the object found by the "TextObject" tag, then makes a new
 * one under parent, with material and position chosen from the cake's name and font size chosen by
 * text length. personName persists across frames, so the field keeps what was typed.
 */
using UnityEngine;
using System.Linq;

public class EditCakeText : MonoBehaviour
{
    /// <summary>
    /// Assigned in the constructor, so it refers to the most recently constructed component.
    /// </summary>
    public static EditCakeText Instance;
    public bool allowEditText = false;
    public GameObject parent;
    public GUISkin skin;
    /// <summary>
    /// Every created object gets the "TextObject" tag, which is how ChangePersonName finds the old
    /// one to remove.
    /// </summary>
    GameObject textObject = null;
    float screenwidth;
    float screenheight;
    public Texture2D texOk;
    public Texture2D texOkActive;
    public Texture2D texCancel;
    public Texture2D texCancelActive;
    GUIStyle styleOk;
    GUIStyle styleCancel;
    string personName = string.Empty;

    /// <summary>
    /// Used only by gui_window; gui_add_msg lays out in rect_wnd instead.
    /// </summary>
    Rect rect_area = new Rect(10, 10, 320, 130);
    Rect rect_wnd;

    public Material[] texMat = new Material[0];

    private EditCakeText()
    {
        EditCakeText.Instance = this;
    }
	
	void Start()
	{
        textObject = FlyingText.GetObject(string.Empty, null, null, 0.2f, 0.03f, 4, new Vector3(0.105f, 3.7f, -0.4987f), Quaternion.Euler(new Vector3(90, 0, 0)));
        textObject.tag = "TextObject";
        textObject.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
        textObject.transform.localPosition = new Vector3(0.105f, 3.7f, -0.4987f);
        textObject.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

        screenwidth = CTools.GetVirtualScreenWidth();
        screenheight = CTools.GetVirtualScreenHeight();

        // For example, a 1024 by 768 virtual screen gives x = (1024 - 340) / 2 = 342 and y = (768
        // - 150) / 2 = 309.
        rect_wnd = new Rect((screenwidth - 340.0f) / 2.0f, (screenheight - 150.0f) / 2.0f, 340.0f, 150.0f);

        styleOk = GetMyStyle(texOk, texOkActive);
        styleCancel = GetMyStyle(texCancel, texCancelActive);
	}

    private GUIStyle GetPlainStyle()
    {
        // Copying the skin style means the backgrounds set in GetMyStyle change only this copy,
        // not the shared skin.
        GUIStyle style = new GUIStyle(skin.GetStyle("BtnStyle"));
        return style;
    }

    private GUIStyle GetMyStyle(Texture2D normaltex, Texture2D activetex)
    {
        GUIStyle style = GetPlainStyle();
        style.normal.background = normaltex;
        style.active.background = activetex;
        return style;
    }

    private void CreateTextObj(Material mat, float fontSize, Vector3 Pos)
    {
        textObject = FlyingText.GetObject(string.Empty, mat, mat, fontSize, 0.03f, 4, Pos, Quaternion.Euler(new Vector3(90, 0, 0)));
        textObject.tag = "TextObject";
        // Parenting before setting localPosition makes Pos relative to the cake.
        textObject.transform.parent = parent.transform;
        textObject.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
        textObject.transform.localPosition = Pos;
        textObject.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
    }

    private Material GetMaterial(GameObject cake)
    {
        // Checks run in order and the first matching substring wins; a name matching none falls
        // back to texMat[0], and texMat needs at least four entries for the later branches.
        if (cake.name.Contains("01")) return texMat[0];

        if (cake.name.Contains("02")) return texMat[1];

        if (cake.name.Contains("03")) return texMat[2];

        if (cake.name.Contains("04")) return texMat[3];

        return texMat[0];
    }

    private Vector3 GetTextPosition()
    {
        // Order decides names holding several keys, e.g. "chocolate_orange" gets the chocolate
        // position.
        if (parent.name.Contains("chocolate")) return new Vector3(0.105f, 1.38f, -0.687f);

        if (parent.name.Contains("pista")) return new Vector3(0.105f, 1.65f, -0.987f);

        if (parent.name.Contains("blueberry")) return new Vector3(0.038f, 1.8f, -0.871272f);

        if (parent.name.Contains("strawberry")) return new Vector3(-0.111f, 2.24f, -0.9486f);

        if (parent.name.Contains("vanilla")) return new Vector3(0.105f, 0.737f, -0.777f);

        if (parent.name.Contains("orange")) return new Vector3(-0.009f, 0.685f, -0.98f);

        if (parent.name.Contains("doll")) return new Vector3(0.105f, 3.69f, -0.44f);

        return new Vector3(0.105f, 2.24f, -0.987f);
    }
	
	void ChangePersonName(string name)
	{
        // Only one tagged object is found and destroyed per call, and Destroy takes effect at the
        // end of the frame.
        GameObject tmpObj = GameObject.FindGameObjectWithTag("TextObject");
        if (tmpObj)
        {
            Debug.Log("text name:" + tmpObj.name);
            Destroy(tmpObj);
        }

        textObject = null;

        Material mat = GetMaterial(parent);
        Vector3 TextPos = GetTextPosition();

        // Up to 8 characters use size 0.18; "Happy Birthday" (14 characters) gets 0.12.
        if (name.Length < 9)
        {
            CreateTextObj(mat, 0.18f, TextPos);
        }
        else
        {
            CreateTextObj(mat, 0.12f, TextPos);
        }
        
        // The object is built with an empty string, so the text is applied afterwards.
        FlyingText.UpdateObject(textObject, name);
	}
	
	void OnGUI()
	{
		// OnGUI runs several times per frame; returning early hides the window completely.
		if(allowEditText == false){
			return;
		}
		GUI.skin = skin;
        CTools.VirtualScreenScale();
        gui_add_msg();
	}

    void gui_add_msg()
    {
        GUILayout.BeginArea(rect_wnd, string.Empty, "WindowStyle");
        GUILayout.BeginVertical();

        GUILayout.Space(20);

        personName = GUILayout.TextField(personName);

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Sizing the button to its texture keeps the image at its own dimensions.
        if (GUILayout.Button(string.Empty, styleCancel, GUILayout.Width(texCancel.width), GUILayout.Height(texCancel.height)))
        {
            allowEditText = false;
        }
        GUILayout.Space(20);
        if (GUILayout.Button(string.Empty, styleOk, GUILayout.Width(texOk.width), GUILayout.Height(texOk.height)))
        {
            // Clearing the flag hides the window from the next OnGUI call, while personName keeps
            // the typed text for the next edit.
            allowEditText = false;
            ChangePersonName(personName);
        }
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.Space(20);

        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

	void gui_window(int wndId)
	{
        GUILayout.BeginArea(rect_area, string.Empty, "WindowStyle");
        GUILayout.BeginVertical();

        GUILayout.Space(30);

        personName = GUILayout.TextField(personName);

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(string.Empty, styleOk))
        {
            allowEditText = false;
            ChangePersonName(personName);
        }
        GUILayout.Space(20);
        if (GUILayout.Button(string.Empty, styleCancel))
        {
            allowEditText = false;
        }
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.Space(20);

        GUILayout.EndVertical();
        GUILayout.EndArea();

        // With no rect, dragging anywhere in the window moves it when this runs as a GUI.Window
        // callback.
        GUI.DragWindow();
	}

}
