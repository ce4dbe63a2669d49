/*
 * Static helpers shared across a Unity app: virtual-screen GUI scaling, model and language bundle
 * URL and path building, license/config file reading and writing, device ids, camera lookup and
 * raycast picking, Unity-type serialization and small logging and hashing utilities. Most members
 * are independent, but several share static state: the last raycast hit, the cached main camera
 * with its refetch flag, and the selection and tween flags. The config routines form a chain:
 * GetBasePath feeds GetConfigFilePath, which ConfigExists, GetConfigContents, GenerateConfig and
 * GetLicenseType all use. They are coroutines that hand their results back through callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using fastJSON;

public class CTools {
    /// <summary>
    /// Reference resolution that GUI code lays out against; VirtualScreenScale maps it onto the
    /// real screen.
    /// </summary>
    public static Vector2 VirtualScreenSize = new Vector2(1920f, 1080f);

    private static bool activityTweensEnabled = true;

    private static bool _refetchCamera = true;

    /// <summary>
    /// Shared by GetHitObject and GetLastRaycastHit. Each call of GetHitObject that reaches the
    /// raycast overwrites it.
    /// </summary>
    static RaycastHit lastHit = new RaycastHit();

    public static void VirtualScreenScale() {
        // Scales GUI drawing so coordinates in the 1920x1080 virtual space fill the real screen.
        // For example, on a 960x540 screen both factors are 0.5, so a GUI rect at x=1920 lands on
        // the right edge.
        GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / VirtualScreenSize.x, Screen.height / VirtualScreenSize.y, 1f));
    }

    public static void VirtualScreenScale(float width, float height) {
        GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / width, Screen.height / height, 1f));
    }

    public static float GetVirtualScreenWidth() {
        return VirtualScreenSize.x;
    }

    public static float GetVirtualScreenHeight() {
        return VirtualScreenSize.y;
    }

    public static void FreezeDragOrbit(GameObject target, bool flag) {
        // Does nothing if the target has no TBDragOrbit component.
        TBDragOrbit orbit = target.GetComponent<TBDragOrbit>();
        if(orbit) {
            orbit.Freeze(flag);
        }
    }

    // Bits & pieces to construct various URLs
    public static string GetURL(JModelInfo modelInfo, string whatToDownload) {
	  	string URL = string.Empty;
		// "ar" and any unrecognised key fall back to the 1k path. There is no 2k case here.
		switch (whatToDownload) {
			case "hd":
				URL = modelInfo.model_path_hd;
				break;
			case "1k":
				URL = modelInfo.model_path_1k;
				break;
			case "4k":
				URL = modelInfo.model_path_4k;
				break;
			case "ar":
				URL = modelInfo.model_path_1k;
				break;
			default:
				URL = modelInfo.model_path_1k;
				break;
		}
		return URL;
	}
	
	public static string GetTubURL(JModelInfo modelInfo, string whatToDownload) {
	  	string URL = string.Empty;
		// Unlike GetURL, "hd" and unknown keys leave URL empty, and an empty result is returned
		// without conversion.
		switch (whatToDownload) {
			case "1k":
				URL = modelInfo.model_path_1k;
				break;
			case "4k":
				URL = modelInfo.model_path_4k;
				break;
			case "ar":
				URL = modelInfo.model_path_ar;
				break;
			default:
				break;
		}
		if (!string.IsNullOrEmpty(URL)) {
			URL = MakeTubURL(URL);
		}
		
		return URL;
	}
	
	public static string MakeTubURL(string asseturl) {
		// Swaps the final ".unity3d" extension for ".tub", so "a/b/model.unity3d" becomes
		// "a/b/model.tub". Anything after ".unity3d" is dropped. If ".unity3d" is absent,
		// LastIndexOf gives -1 and Substring throws ArgumentOutOfRangeException.
		return (asseturl.Substring(0, asseturl.LastIndexOf(".unity3d")) + ".tub");
	}

    // URL path to language resource bundle file
    public static string GetLangResourceURL (JModelInfo modelInfo, string lang_id) {
		string langURL = modelInfo.thumb_path;
		// Builds the path from the thumbnail path by cutting at its last dot and appending the
		// language id and extension. For example, "x/thumb.png" with "fr" becomes "x/thumb-fr"
		// plus LANGUAGE_RESOURCE_FILE_EXT. A path with no dot makes Substring throw.
		langURL = langURL.Substring(0, langURL.LastIndexOf(".")) + "-" + lang_id + Constants.LANGUAGE_RESOURCE_FILE_EXT;
        
        return langURL;
    }


	// Internet Connection
    public static bool IsInternetConnected () {
        System.Net.WebClient objWebClient = null;
        System.IO.Stream objStream = null;
        bool flag = false;
        try
        {
            objWebClient = new System.Net.WebClient();
            // Any exception, such as a DNS or connection failure, is caught and yields false. A
            // true result only means response headers arrived from this one fixed host.
            objStream = objWebClient.OpenRead("http://www.google.com");
            flag = objWebClient.ResponseHeaders != null;
        }
        catch (Exception)
        {
            flag = false;
        }
        finally
        {
            // Runs on both success and failure, so the client and the stream are released even
            // after an exception.
            if (objWebClient != null)
            {
                objWebClient.Dispose();
            }
            if (objStream != null)
            {
                objStream.Dispose();
            }
        }
        return flag;
    }
    

	// Activity Tween
    public static bool ActivityTweensEnabled() {
        return activityTweensEnabled;
    }

    public static void SetActivityTweensEnabled(bool flag) {
        activityTweensEnabled = flag;
    }


	// Logging
    public static void LogTime(string label) {
        // Uses LogWarning rather than Log so the timing line stands out in the console.
        Debug.LogWarning(DateTime.Now.ToLongTimeString() + " - " + label);
    }


  	// Camera 
    public static void SetCullingMask(Camera camera, string[] layers){
        // An empty array leaves the camera's current mask untouched instead of clearing it to
        // nothing.
        if(layers.Length < 1) {
            return;
        }
        
        int mask = 0;
        
        foreach (string layer in layers)
        {
            // Each named layer sets its bit. For example, layers 0 and 5 give mask 1 | 32 = 33.
            int newLayer = 1 << LayerMask.NameToLayer(layer);
            mask |= newLayer;
        }
    
        camera.cullingMask = mask;
    }


    public static Coroutine StartCoroutine(IEnumerator routine) {
        // Lets static code run coroutines by borrowing the Coroutiner singleton's MonoBehaviour.
        return Coroutiner.Instance.StartCoroutine(routine);
    }
    
    
    public static bool ModelExists(string subject, string modelType, string model_id, string resolution){
    	// Paths are joined with backslashes and take the form base + subject\type\resolution_id.
    	string modelPath = GUIController.Instance.SUBJECTS_BASEPATH + subject + @"\" + modelType + @"\" + resolution + "_" + model_id;
    	bool result = true;
    	
    	// Only "HD" models skip the .tub check. Every type needs the .unity3d file.
    	if (modelType != "HD") {
			if (!System.IO.File.Exists(modelPath + ".tub")) {
				result = false;
			}
		}
		
    	if (!System.IO.File.Exists(modelPath + ".unity3d")) {
			result = false;
		}
    	
    	return result;
    }
    
    
    // License, Config & Logging related
    public static int IntVersion(string strVersion) {
		// Strips the dots and parses the rest, so "1.2.3" becomes 123. Any non-digit left over
		// makes Convert.ToInt32 throw FormatException.
		string version = strVersion.Replace(".", string.Empty);
		int numVersion = System.Convert.ToInt32(version);
		return numVersion;
    }
    
    public static string GetBasePath () {
		// Keeps everything before the last "/Subjects/" in the subjects path. If that segment is
		// missing, LastIndexOf returns -1 and Substring throws.
		string basePath = GUIController.Instance.SUBJECTS_BASEPATH.Substring(0, GUIController.Instance.SUBJECTS_BASEPATH.LastIndexOf("/Subjects/"));
		return basePath;
	}
    
    public static string GetConfigFilePath () {
		string filepath = GetBasePath() + "/config.dat";
		return filepath;
    }

    public static IEnumerator ConfigExists (Action<bool> existence) {
		string filepath = GetConfigFilePath();
		// The callback fires before the single yield, so callers have the answer as soon as the
		// coroutine starts.
		existence(System.IO.File.Exists(filepath));
		yield return null;
    }
    
    public static IEnumerator GetConfigContents (Action<string> contents) {
		string filepath = GetConfigFilePath();

		byte[] rawbytes = System.IO.File.ReadAllBytes(filepath);
		byte[] maftooh = null;
		// Waits for the Kootneethi.Iftah coroutine on GUIController to fill maftooh before
		// converting. There is no null guard here, unlike GetLicenseType.
		yield return GUIController.Instance.StartCoroutine(Kootneethi.Iftah(rawbytes, value => maftooh = value));
		string maftoohstr = ByteArrayToString(maftooh);
		contents(maftoohstr);
    }

    public static IEnumerator GenerateConfig (string licjson) {
		string filepath = GetConfigFilePath();

		byte[] bytes = StringToByteArray(licjson);
		byte[] mugaffal = null;
		// The file is written only after Kootneethi.Gaffal has produced its output. A failure
		// inside that coroutine is not caught here.
		yield return GUIController.Instance.StartCoroutine(Kootneethi.Gaffal(bytes, value => mugaffal = value));
		System.IO.File.WriteAllBytes(filepath, mugaffal);
		yield return null;
    }
    

    /// <summary>
    /// 0 -- Invalid, Error detected
    /// 1 -- Unlimited
    /// 2 -- Expiry Type
    /// 3 -- Limited Downloads left
    /// </summary>
    /// <returns>The license type.</returns>
    public static IEnumerator GetLicenseType (Action<int> lictype) {
		string filepath = GetConfigFilePath();
		if (!System.IO.File.Exists(filepath)) {
			// A missing config file reports 0 at once without reading anything.
			lictype(0); // Invalid
			yield break;
		}
		
		byte[] rawbytes = System.IO.File.ReadAllBytes(filepath);
		byte[] maftooh = null;
		yield return StartCoroutine(Kootneethi.Iftah(rawbytes, value => maftooh = value));
		// A null result becomes an empty string so that parsing, not the conversion, is what
		// fails.
		string maftoohstr = maftooh == null ? string.Empty : ByteArrayToString(maftooh);
		
		JLic lic = null;
		int lt = 0;
		try {
			// Parse errors, and a null lic giving a NullReferenceException, are caught and logged.
			// The callback then still receives 0.
			lic = fastJSON.JSON.Instance.ToObject<JLic>(maftoohstr);
			lt = lic.lictype;
		} catch(Exception e) {
			Debug.LogException(e);
		}
		lictype(lt);
    }
		
		
    // Convert Strings to Byte Array
    public static byte[] StringToByteArray(string pString) {
        // ASCII encoding replaces any non-ASCII character with '?', so licence JSON must stay
        // within 7-bit ASCII to round-trip with ByteArrayToString.
        var encoding = new ASCIIEncoding();
        var byteArray = encoding.GetBytes(pString);

        return byteArray;
    }
    //Convert Byte Array to String
    public static string ByteArrayToString(byte[] byteArray) {
        var encoding = new ASCIIEncoding();		
        var stringValue = encoding.GetString(byteArray);

        return stringValue;
    }
    
    
    // Forgiving unique id routines
    private static string GetMacId () {
		return NetworkInfo.GetMacAddress();
    }

    public static string GetUniqueId () {
		// Estimate 1
		string uid = SystemInfo.deviceUniqueIdentifier;
		// Falls back in order: the Unity device id, then the MAC address, then a generated id. A
		// later step runs only when the earlier result is null or empty.
		if (string.IsNullOrEmpty(uid)) {
			// Estimate 2
			uid = GetMacId();
			if (string.IsNullOrEmpty(uid)) {
				// Estimate 3
				uid = MakeUniqueId();
			}
		}
		return uid;
    }
    
    public static string MakeUniqueId () {
		string uid = string.Empty;
		// Combines the machine name with the logged-in username, then returns it passed through
		// CSimpleAES.EncryptToString rather than as plain text.
		uid = System.Environment.MachineName + "-" + GUIController.Instance.loggingUsername;
		CSimpleAES saes = new CSimpleAES();
		string encryptedUID = saes.EncryptToString(uid);
		return encryptedUID;
    }

    public static bool DoesModelExistForVersion (string model, string version) {
		return DoesModelExistForVersion(model, version, true);
	}
    						
    public static bool DoesModelExistForVersion (string model, string version, bool check_opengl) {
		bool rv = false;
		
		string basePath = string.Empty;
		string destPath =  basePath;
		string modelPath  = string.Empty;
		string hdModelPath = destPath + modelPath;
		string texturebundle = hdModelPath + ".tub";
		string modelbundle   = hdModelPath + ".unity3d";
		rv = System.IO.File.Exists(texturebundle) && System.IO.File.Exists(modelbundle);

		// With check_opengl set, the "high" version is reported as unavailable whenever
		// GUIController says it runs on OpenGL, whatever the file checks found.
		if (check_opengl && GUIController.Instance.IsRunningInOpenGL && version == "high") {
			rv = false;
		}

		Debug.Log (string.Format ("----------DoesModelExistForVersion ({0}, {1}, {2}): RESULT: {3}", model, version, check_opengl, rv));
		
		return rv;
		
	}
	
	

	public static string GetPathComponentForVersion (string version) {
		// "1K" is also the result for any version string other than the three listed.
		string rc = "1K";
		switch (version) {
			case "low" :
				rc = "1K";
				break;
			
			case "medium" :
				rc = "2K";
				break;
				
			case "high" :
				rc = "4K";
				break;
		}
		
		return rc;
	}

    public static void SetQualitySetting (string qualityName) {
    }

    public static GameObject GetLaserHitObject () {
        return null;
    }

    // NOTE: screenPos: Y=0 is at the bottom and not top of the screen!!!
    public static GameObject GetHitObject(Vector2 screenPos) {
        GameObject hit = null;
        Camera camera = GetActiveCamera();

        if (camera == null) {
            return null;
        }

        Ray ray = camera.ScreenPointToRay(screenPos);
        // Debug.DrawRay shows only in the Scene view, for 2 seconds, and is 200 units long no
        // matter how far the real cast goes.
        Debug.DrawRay(ray.origin, ray.direction * 200, Color.magenta, 2f);

		// Picking reaches 145 units in normal mode. In ARPLAYER mode the range grows to 9000 so
		// distant AR content can be hit.
		float rayLength = 145f;
		if (GUIController.Instance.opMode == OperationMode.ARPLAYER) {
			rayLength = 9000f;
		}

        if (Physics.Raycast(ray, out lastHit, rayLength)) {
            hit = lastHit.collider.gameObject;
        }

        return hit;
    }

    public static RaycastHit GetLastRaycastHit() {
        return lastHit;
    }
    
    public static bool RefetchCamera {
    	get {
    		return _refetchCamera;
    	}
    	set {
    		_refetchCamera = value;
    	}
    }

	
    public static Camera GetMainCamera () {
        // While _refetchCamera is true, every call searches again. The flag starts true, and this
        // method clears it only on the child-search path when a camera is found, so otherwise
        // callers must set RefetchCamera to false to keep the cache.
        if ((maincam == null) || _refetchCamera) {
            // Searches in order: a root object named "Main Camera", then the MainCamera tag, then
            // any Camera in the scene.
            GameObject mainCamera = GameObject.Find("/Main Camera");
            if (mainCamera == null) {
                mainCamera = GameObject.FindWithTag("MainCamera");
            }

            if (mainCamera == null) {
                Camera anyCamera = (Camera) Camera.FindObjectOfType(typeof(Camera));
                if (anyCamera != null) {
                    mainCamera = anyCamera.gameObject;
                }
            }

            if (mainCamera != null) {
                maincam = mainCamera.GetComponent<Camera>();
                if (maincam == null) {
                    LogError("FAILED TO GET \"Camera\" COMPONENT FROM OBJECT \"Main Camera\"");
                    // If the found object has no Camera itself, its children are searched. When it
                    // has no children, maincam stays null and the next call searches again.
                    if (mainCamera.transform.childCount > 0) {
                        maincam = mainCamera.GetComponentInChildren<Camera>();
                        if (maincam == null) {
                            LogError("FAILED TO GET \"Camera\" COMPONENT IN CHILDREN TOO!");
                        }
                        _refetchCamera = (maincam == null);
                    }
                }
            }
        }
        return maincam;
    }

    public static Camera GetActiveCamera() {
        // Prefers the enabled main camera, then the enabled AR camera. It returns null when
        // neither is enabled, and GetHitObject then picks nothing.
        Camera camera = GUIController.Instance.mainCamera;
        if (camera != null && camera.enabled) {
            return camera;
        }

        camera = GUIController.Instance.ARCamera;
        if (camera != null && camera.enabled) {
            return camera;
        }

        return null;
    }

    public static Camera maincam = null;

    public static string GetDomain() {
        return "http://models.example/";
    }
    
    public static void EmptyAnimationStateArray(GameObject go) {
        if (!go.animation) {
            return;
        }
        
        // Saves these three settings because the replacement component starts at defaults. Its
        // clips and states are not carried over.
        WrapMode animationWrap = go.animation.wrapMode;
        bool play = go.animation.playAutomatically;
        bool animatePhysics = go.animation.animatePhysics;
        
        // DestroyImmediate, not Destroy, removes the old component at once, before the new one is
        // added in the same call.
        UnityEngine.Object.DestroyImmediate(go.GetComponent(typeof(Animation)));
        
        Animation newAnimation = (Animation) go.AddComponent(typeof(Animation));
        newAnimation.wrapMode = animationWrap;
        newAnimation.playAutomatically = play;
        newAnimation.animatePhysics = animatePhysics;
    }
    

    //Serialization Related

    public static string ColorSerializer(object data) {
        Color clr = (Color) data;
        // Writes the fields joined by '#', for example "1#0.5#0#1". Formatting uses the current
        // culture, so the deserializer must run under a matching culture.
        return string.Format("{0}#{1}#{2}#{3}", clr.r, clr.g, clr.b, clr.a);
    }
    
    public static object ColorDeserializer(string data) {
        // Expects at least four '#' parts. Fewer throws IndexOutOfRangeException, and a non-number
        // throws FormatException.
        string[] parts = data.Split(new char[] { '#' });
        Color clr = new Color(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]), float.Parse(parts[3]));
        
        return clr;
    }
    
    public static string Vector2Serializer(object data) {
        Vector2 v = (Vector2) data;
        // For example, (2, 3.5) becomes "2#3.5". Vector2Deserializer splits on '#' and reads the
        // same two parts back.
        return string.Format("{0}#{1}", v.x, v.y);
    }
    
    public static object Vector2Deserializer(string data) {
        string[] parts = data.Split(new char[] { '#' });
        Vector2 v = new Vector2(float.Parse(parts[0]), float.Parse(parts[1]));
        
        return v;
    }
    
    public static string Vector3Serializer(object data) {
        Vector3 v = (Vector3) data;
        // Same '#'-joined scheme with three parts, for example (1, 2.5, 0) becomes "1#2.5#0".
        return string.Format("{0}#{1}#{2}", v.x, v.y, v.z);
    }

    public static object Vector3Deserializer(string data) {
        string[] parts = data.Split(new char[] { '#' });
        Vector3 v = new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));

        return v;
    }

    public static string QuaternionSerializer(object data) {
        Quaternion q = (Quaternion) data;
        // Written in x, y, z, w order, and QuaternionDeserializer passes them back to the
        // constructor in that same order.
        return string.Format("{0}#{1}#{2}#{3}", q.x, q.y, q.z, q.w);
    }

    public static object QuaternionDeserializer(string data) {
        string[] parts = data.Split(new char[] { '#' });
        Quaternion q = new Quaternion(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]), float.Parse(parts[3]));

        return q;
    }

    public static void AddVector3(SerializationInfo info, StreamingContext context, string pName, Vector3 v) {
        // Stores each component under its own key, such as "pos_X", "pos_Y" and "pos_Z" for pName
        // "pos". GetVector3 must be called with the same pName to read them back.
        info.AddValue(pName + "_X", v.x, typeof(float));
        info.AddValue(pName + "_Y", v.y, typeof(float));
        info.AddValue(pName + "_Z", v.z, typeof(float));
    }

    public static void AddVector2(SerializationInfo info, StreamingContext context, string pName, Vector2 v) {
        info.AddValue(pName + "_X", v.x, typeof(float));
        info.AddValue(pName + "_Y", v.y, typeof(float));
    }

    public static void AddQuaternion(SerializationInfo info, StreamingContext context, string pName, Quaternion q) {
        info.AddValue(pName + "_X", q.x, typeof(float));
        info.AddValue(pName + "_Y", q.y, typeof(float));
        info.AddValue(pName + "_Z", q.z, typeof(float));
        info.AddValue(pName + "_W", q.w, typeof(float));
    }

    public static void AddUnityColor(SerializationInfo info, StreamingContext context, string pName, Color clr) {
        // Uses _R/_G/_B/_A suffixes, which GetUnityColor reads back with the same names.
        info.AddValue(pName + "_R", clr.r, typeof(float));
        info.AddValue(pName + "_G", clr.g, typeof(float));
        info.AddValue(pName + "_B", clr.b, typeof(float));
        info.AddValue(pName + "_A", clr.a, typeof(float));
    }

    public static Vector3 GetVector3(SerializationInfo info, StreamingContext context, string pName) {

        Vector3 v;
        try {
            // A missing key makes SerializationInfo.GetValue throw, and the exception is passed on
            // to the caller.
            v = new Vector3(
                (float)info.GetValue(pName + "_X", typeof(float)),
                (float)info.GetValue(pName + "_Y", typeof(float)),
                (float)info.GetValue(pName + "_Z", typeof(float))
            );
        }
        catch (Exception e) {
            throw e;
        }

        return v;
    }

    public static Vector2 GetVector2(SerializationInfo info, StreamingContext context, string pName) {
        Vector2 v;
        try {
            v = new Vector2(
                (float)info.GetValue(pName + "_X", typeof(float)),
                (float)info.GetValue(pName + "_Y", typeof(float))
                );
        }
        catch (Exception e) {
            throw e;
        }

        return v;
    }

    public static Quaternion GetQuaternion(SerializationInfo info, StreamingContext context, string pName) {

        Quaternion q;
        try {
            q = new Quaternion(
                (float)info.GetValue(pName + "_X", typeof(float)),
                (float)info.GetValue(pName + "_Y", typeof(float)),
                (float)info.GetValue(pName + "_Z", typeof(float)),
                (float)info.GetValue(pName + "_W", typeof(float))
                );
        }
        catch (Exception e) {
            throw e;
        }

        return q;
    }

    public static Color GetUnityColor(SerializationInfo info, StreamingContext context, string pName) {

        Color clr;
        try {
            clr = new Color(
                (float)info.GetValue(pName + "_R", typeof(float)),
                (float)info.GetValue(pName + "_G", typeof(float)),
                (float)info.GetValue(pName + "_B", typeof(float)),
                (float)info.GetValue(pName + "_A", typeof(float))
                );
        }
        catch (Exception e) {
            throw e;
        }

        return clr;
    }

	public static bool WebcamConnected () {
		WebCamDevice[] inputDevices = WebCamTexture.devices;
		
		// True if Unity reports at least one webcam device. It says nothing about whether that
		// camera can actually be opened.
		return (inputDevices.Length > 0);
	}

	public static GameObject GetBaseObject(string name) {
		return GameObject.Find(name);
	}
    
    private static bool _objectSelectionFrozen = false;
    
    public static void FreezeSelection(bool flag) {
        // Only sets the flag. Selection code has to check IsSelectionEnabled itself.
        _objectSelectionFrozen = flag;
    }
    
    public static bool IsSelectionEnabled() {
        return (!_objectSelectionFrozen);
    }
	
    public static void Log(string pLogStr) {
        // Prefixes the message with the game time since startup in M:SS form, taken from
        // TimeString.
        string newLogStr = string.Format("{0} - {1}", TimeString(Time.time), pLogStr);
        Debug.Log(newLogStr);
    }
    
    public static void LogError(string errorMsg) {
        Debug.LogError(errorMsg);
    }

    public static void LogException(Exception e) {
        Debug.LogException(e);
    }
    
	public static string TimeString(float input) {
 
		/* calculate how many minutes have passed */
		int minutes = Mathf.FloorToInt(input/60);
 
		// For example, 125.7 seconds gives minutes 2 and seconds 5, which formats as "2:05".
		// Minutes are not capped at 59.
		int seconds = Mathf.FloorToInt(input - minutes * 60);
 
		/* return as string M:SS */
		string tyme = string.Format("{0:0}:{1:00}",minutes,seconds);
 
		return tyme;
    }
    
    public static Vector3 GetWorldPos(Vector2 screenPos) {
        Ray wRay = Camera.main.ScreenPointToRay(screenPos);

        // Finds where the ray meets the z = 0 plane. For example, origin z -10 and direction z 0.5
        // give distance 20. A ray parallel to the plane (direction z of 0) divides by zero.
        float distance = -wRay.origin.z / wRay.direction.z;

        return wRay.GetPoint(distance);
    }
    
    public static string GetDeviceID() {
		return SystemInfo.deviceUniqueIdentifier;
	}

    public static string MD5(string strToEncrypt) {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        // Hashes the UTF-8 bytes, so non-ASCII input is hashed differently from its ASCII-encoded
        // form.
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++) {
            // Each byte becomes two lowercase hex digits, so the 16-byte digest yields 32
            // characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }

}
