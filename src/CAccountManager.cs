/*
 * Provides a single account component holding a username and a permissions bitmask, and creates a
 * persistent GameObject when the scene has none. Start grants all five permission flags, and the
 * static helpers read or test the flags through Instance.
 */
using UnityEngine;

public class CAccountManager : MonoBehaviour {

	[System.FlagsAttribute]
	public enum EnumPermissions {
		NONE = 0,
		HD = 1,
		THREED = 2,
		AR = 4,
		SBS = 8,
		VIDCAPTURE = 16
	}


	private static CAccountManager _instance;
	public static CAccountManager Instance  {
		get {
			// Looks in the scene first. A new "__AccountManager" object is created, kept across
			// scene loads and initialized only when nothing is found.
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(CAccountManager)) as CAccountManager;
				if (!_instance) {
					GameObject obj = new GameObject ();
					obj.name = "__AccountManager";
					_instance = obj.AddComponent<CAccountManager>();
					DontDestroyOnLoad (obj);
					_instance.Initialize ();
				}
			}
			return _instance;
		}
	}

	public static bool Init() {
		CAccountManager _inst = Instance;
		return (_inst != null);
	}

	//instance variables
	public string username;
	public EnumPermissions permissions;
	private bool validated = false;


	#region initialization functions

	private CAccountManager() {}

	void Initialize()
	{
	}
	
	/// <summary>
	/// Clearing the static field makes the next Instance access search or create again.
	/// </summary>
	public void OnApplicationQuit()
	{
		Destroy (_instance);
		_instance = null;
	}

	#endregion


	#region unity lifecycle functions

	// Use this for initialization
	void Start () {
		username = "admin@accounts.example";
		// Five flags are then OR-ed in: 2|8|16|1|4 = 31, every defined bit.
		permissions = EnumPermissions.NONE;
		AddPermission (EnumPermissions.THREED);
		AddPermission (EnumPermissions.SBS);
		AddPermission (EnumPermissions.VIDCAPTURE);
		AddPermission (EnumPermissions.HD);
		AddPermission (EnumPermissions.AR);
	}
	
	#endregion

	#region Public Functions

	public static bool UserValidated() {
		return Instance.validated;
	}

	public static EnumPermissions GetPermissions() {
		return Instance.permissions;
	}

	public static bool HasPermission(EnumPermissions permission) {
		// Passes only when all requested bits are set. With permissions 10 (THREED|SBS), AR gives
		// 10&4 = 0, which is false. NONE always passes, since x&0 = 0.
		return ((Instance.permissions & permission) == permission);
	}

	#endregion


	#region Private Functions

	private void AddPermission(EnumPermissions permission) {
		permissions |= permission;
	}


	#endregion
}
