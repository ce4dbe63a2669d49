/*
 * Holds the loading screen's progress image and text and exposes this component through a static
 * Instance set in its constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingProgressController : MonoBehaviour
{
    public static LoadingProgressController Instance;

    public Image progressImage;
	public Text progressText;

    private LoadingProgressController()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
	}

}
