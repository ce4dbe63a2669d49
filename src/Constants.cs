/// <summary>
/// PlayerPrefs keys, URLs and names shared by the apps. The content key and IV are the app's own and
/// not part of these scripts: they hold none, and without them decrypting fails.
/// </summary>
public static class Constants
{
	public const string KEY_USERID = "userid";
	public const string DEVICE_OWNER_NAME = "device_owner_name";
	public const string KEY_EMAIL = "email";
	public const string SCHOOL_NAME = "school_name";
	public const string DEVICE_LOCATION = "device_location";

	public const string KEY_FIRST_RUN = "first_run";
	public const string KEY_MARKER_CHOICE = "marker_choice";
	public const string KEY_SBS_HELP_DONT_SHOWAGAIN = "sbs_help_dont_show_again";
	public const string KEY_LAST_LATITUDE = "last_latitude";
	public const string KEY_LAST_LONGITUDE = "last_longitude";
	public const string KEY_CAPTURE_PATH = "capture_path";

	public const string KEY_SETTINGS_AUTODEPTH = "settings_autodepth";
	public const string KEY_SETTINGS_DEPTH_SLIDERVALUE = "settings_depth_slidervalue";
	public const string KEY_SETTINGS_RENDERQUALITY = "settings_renderquality";

	public const string KEY_CAPTURE_SETTINGS_RESWIDTH = "capture_settings_reswidth";
	public const string KEY_CAPTURE_SETTINGS_RESHEIGHT = "capture_settings_resheight";
	public const string KEY_CAPTURE_SETTINGS_FRAMERATE = "capture_settings_framerate";
	public const string KEY_CAPTURE_SETTINGS_ISREALTIME = "capture_settings_isrealtime";
	public const string KEY_CAPTURE_SETTINGS_VIDEOCODECINDEX = "capture_settings_videocodecindex";
	public const string KEY_CAPTURE_SETTINGS_VIDEOCODECNAME = "capture_settings_videocodecname";
	public const string KEY_CAPTURE_SETTINGS_ISRECORDAUDIO = "capture_settings_isrecordaudio";
	public const string KEY_CAPTURE_SETTINGS_AUDIOSOURCEINDEX = "capture_settings_audiosourceindex";
	public const string KEY_CAPTURE_SETTINGS_AUDIOSOURCENAME = "capture_settings_audiosourcename";
	public const string KEY_CAPTURE_SETTINGS_AUDIOCODECINDEX = "capture_settings_audiocodecindex";
	public const string KEY_CAPTURE_SETTINGS_AUDIOCODECNAME = "capture_settings_audiocodecname";

	public const string CURRENT_LANGUAGE = "en";
	public const string LANGUAGE_RESOURCE_FILE_EXT = ".json";

	// The launcher app's Java class, asked through JNI for the model, content folder and board.
	public const string DDE_CLASS = "com.dde.launcher.DDEBridge";

	// The viewer's GUI handler, a child of its camera.
	public const string GUIHANDLER_HEIRARCHICAL_PATH = "/Main Camera/GUIHandler";

	public const string URL_UPLOAD_IMAGE = "http://server.example/digi/upload_image.php";
	public const string URL_FACEBOOK_SMARTUR3D = "http://server.example/digi/facebook.php";

	public static byte[] miftha = new byte[0];
	public static byte[] tawla = new byte[0];
}
