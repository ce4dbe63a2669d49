using UnityEngine;

/// <summary>
/// The viewer's hub on "Main Camera": its cameras, its mode and the paths the tools read.
/// </summary>
public class GUIController : MonoBehaviour
{
	public static GUIController Instance;

	public Camera mainCamera;
	public Camera ARCamera;
	public OperationMode opMode = OperationMode.VIEWER;
	public bool IsRunningInOpenGL = false;
	public string loggingUsername = string.Empty;
	public string SUBJECTS_BASEPATH = string.Empty;

	private GUIController()
	{
		Instance = this;
	}

	void Awake()
	{
		SUBJECTS_BASEPATH = Application.persistentDataPath + "/Subjects/";
	}
}
