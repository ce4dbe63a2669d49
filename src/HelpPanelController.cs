/*
 * Shows one-time touch and drag hints for six tagged features and keeps which ones are done in
 * PlayerPrefs, where 1 means done. Flags are loaded in Start and written back in OnDestroy. A show
 * call turns on its hint button only for an unfinished tag and remembers that tag, so the close
 * button can mark it complete. When all six were done at start, every method returns early and
 * nothing is written.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HelpPanelController : MonoBehaviour
{
    public const string TAG_PEELING = "tag_peeling";
    public const string TAG_TITLE = "tag_title";
    public const string TAG_GLASSY = "tag_glassy";
    public const string TAG_HIDE = "tag_hide";
    public const string TAG_HIGHLIGHT = "tag_highlight";
    public const string TAG_ANALYZE = "tag_analyze";
    public static HelpPanelController Instance;

    public Button btnTouchDrag;
    public Button btnTouch;

    private Dictionary<string, bool> flags;
    private bool allDone;
    private string activeDragHelp;
    private string activeTapHelp;

    private HelpPanelController ()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        flags = new Dictionary<string, bool> ();
        flags.Add (TAG_PEELING, IsCompleted (TAG_PEELING));
        flags.Add (TAG_TITLE, IsCompleted (TAG_TITLE));
        flags.Add (TAG_GLASSY, IsCompleted (TAG_GLASSY));
        flags.Add (TAG_HIDE, IsCompleted (TAG_HIDE));
        flags.Add (TAG_HIGHLIGHT, IsCompleted (TAG_HIGHLIGHT));
        flags.Add (TAG_ANALYZE, IsCompleted (TAG_ANALYZE));
    
        // allDone is computed only here, so finishing the last hint during a session does not set
        // it.
        allDone = true;
        foreach (KeyValuePair<string,bool> kv in flags) {
            if (!kv.Value) {
                allDone = false;
                break;
            }
        }
    }

    void OnDestroy()
    {
        PersistFlags ();
    }

    void PersistFlags ()
    {
        if (allDone) {
            return;
        }
        foreach (KeyValuePair<string,bool> kv in flags) {
            PlayerPrefs.SetInt (kv.Key, kv.Value == false ? 0 : 1);
        }
    }

    bool IsCompleted (string key)
    {
        // A missing key yields -1, so a tag never stored counts as unfinished.
        int val = PlayerPrefs.GetInt (key, -1);
        return val == 1;
    }

    /// <summary>
    /// key must be one of the six tag constants; any other string throws from the dictionary
    /// lookup.
    /// </summary>
    public void ShowTouchDragHelp (string key)
    {
        if (allDone) {
            return;
        }

        if (flags [key] == false) {
            activeDragHelp = key;
            btnTouchDrag.gameObject.SetActive (true);
        }
    }

    public void OnCompleteTouchDrag (string key)
    {
        if (allDone) {
            return;
        }
        flags [key] = true;
        btnTouchDrag.gameObject.SetActive (false);
        activeDragHelp = string.Empty;
    }

    public void ShowTouchHelp (string key)
    {
        if (allDone) {
            return;
        }

        if (flags [key] == false) {
            btnTouch.gameObject.SetActive (true);
            activeTapHelp = key;
        }
    }

    public void OnCompleteTouch (string key)
    {
        if (allDone) {
            return;
        } 
        flags [key] = true;
        btnTouch.gameObject.SetActive (false);
        activeTapHelp = string.Empty;
    }

    /// <summary>
    /// Completes whichever hints are active and clears their keys, so a second click does nothing.
    /// </summary>
    public void OnClick_Btn_Close ()
    {
        if (!string.IsNullOrEmpty (activeDragHelp)) {
            OnCompleteTouchDrag (activeDragHelp);
        }

        if (!string.IsNullOrEmpty (activeTapHelp)) {
            OnCompleteTouch (activeTapHelp);
        }
    }
}
