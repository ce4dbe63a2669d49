/*
 * Tracks a single highlighted object through its CHighlight component, behind a lazily created
 * singleton. Instance first looks for an existing HighlightManager in the scene and otherwise
 * builds a "__Manager" GameObject that survives scene loads to host one. Highlight keeps the last
 * object in a static field. A null argument turns that object off, and passing the same object
 * again also turns it off. Passing a different object turns the previous one off before applying
 * the requested state to the new one.
 */
using UnityEngine;

public class HighlightManager : MonoBehaviour
{
    private static HighlightManager _instance;
    public static HighlightManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(HighlightManager)) as HighlightManager;
                if(!_instance)
                {
                    container = new GameObject();
                    container.name = "__Manager";
                    _instance = container.AddComponent<HighlightManager>();
                    DontDestroyOnLoad(container);
                    _instance.Initialize();
                }
            }
            return _instance;
        }
    }

    public static bool CanHighlight;

    private HighlightManager()
    {
    }

    void Awake()
    {
        // Resolving Instance here caches a manager when none is cached yet, so FindObjectOfType
        // can return this already-awake component.
        Init();
    }

    public static bool Init()
    {
        HighlightManager mgr = Instance;
        return (mgr != null);
    }

    void Initialize()
    {
    }

    static GameObject container;
    public void OnApplicationQuit()
    {
        Destroy(_instance);
        _instance = null;
    }

    static GameObject lastHighlightedObject;
    public static void Highlight(GameObject obj, bool highlight)
    {
        CHighlight formerHighlightScript;
        if (obj == null)
        {
            if (lastHighlightedObject != null)
            {
                formerHighlightScript = lastHighlightedObject.GetComponent<CHighlight>();
                if (formerHighlightScript != null)
                    formerHighlightScript.HighlightAlways(false);
            }
            lastHighlightedObject = null;
            return;
        }
        CHighlight highlightScript = obj.GetComponent<CHighlight>();
        // Objects without a CHighlight are ignored, and the previously tracked object keeps its
        // state.
        if (highlightScript != null)
        {
            if (lastHighlightedObject != null)
            {
                // A repeat call on the current object toggles it off whatever the highlight
                // argument says. For example, Highlight(a, true) twice leaves a unhighlighted and
                // nothing tracked.
                if (lastHighlightedObject == obj)
                {
                    lastHighlightedObject = null;
                    highlightScript.HighlightAlways(false);
                    lastHighlightedObject = null;
                    return;
                }
                else
                {
                    // SendMessage reaches a HighlightAlways method on any component of the
                    // previous object.
                    lastHighlightedObject.SendMessage("HighlightAlways", false);
                }
            }
            lastHighlightedObject = obj;
            highlightScript.HighlightAlways(highlight);
        }
    }

}
