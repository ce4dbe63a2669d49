/*
 * Opens a separate inspection view: OnAnalyze clones a transform, places it far to one side,
 * points a new camera at it, and adds rotate and zoom controls. While analyzing, a Back button
 * destroys the clone and camera and notifies the AppManager object. The analyzing flag blocks a
 * second analysis and stays set for one second after Back.
 */
using UnityEngine;

public class CAnalyze : MonoBehaviour
{
    public static CAnalyze Instance = null;

    private CAnalyze()
    {
        Instance = this;
    }
    private GameObject appManager;

    private Transform target;
    private GameObject anacam;
    public bool analyzing = false;

    void Start()
    {
        appManager = GameObject.Find("/AppManager");
    }

    void OnGUI()
    {
        if (analyzing)
        {
            int BTN_WIDTH = 80;
            int BTN_HEIGHT = 50;
            if (GUI.Button(new Rect((Screen.width - BTN_WIDTH) / 2, Screen.height - BTN_HEIGHT, BTN_WIDTH, BTN_HEIGHT), "Back"))
            {
                OnClickBack();
            }

        }
    }

    public void OnClickBack()
    {
        Destroy(target.gameObject);
        Destroy(anacam);

        GameObject.Find("/AppManager").SendMessage("OnFinishedAnalyze");

        Invoke("TurnoffAnalyzingFlag", 1.0f);
    }

    void TurnoffAnalyzingFlag()
    {
        Debug.Log("CAnalyze.TurnoffAnalyzingFlag ()");
        analyzing = false;
    }


    public void OnAnalyze(Transform t)
    {
        if (analyzing)
        {
            return;
        }

        Debug.Log("CAnalyze.OnAnalyze ()");
        analyzing = true;
        target = Instantiate(t) as Transform;

        // x = 2000 places the clone away from the main scene; the camera at (2000, 4, -20) sits 4
        // units above and 20 units behind it.
        target.localPosition = new Vector3(2000, 0, 0);

        anacam = new GameObject("ANACAM");
        anacam.transform.localPosition = new Vector3(2000, 4, -20);

        Camera cam = anacam.AddComponent<Camera>();
        anacam.AddComponent<Skybox>();
        // Gives the new camera to the SkyboxOptions on /AppAnalyze.
        SkyboxOptions s = GameObject.Find("/AppAnalyze").GetComponent<SkyboxOptions>();
        s.cam = cam;

        cam.transform.LookAt(target);
        target.gameObject.AddComponent<MouseRotate>();
        MouseZoom mouse_zoom = target.gameObject.AddComponent<MouseZoom>();
        mouse_zoom.cam = cam;
    }
}
