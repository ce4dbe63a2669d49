/*
 * Holds video and audio capture options in public fields and moves them to and from Unity's
 * PlayerPrefs store, with one key per field. LoadSettings fills every field from its key or from a
 * default. SaveSettings writes every field back and flushes the store. IsSettingsValid checks that
 * the names capture depends on are filled in. Booleans are stored as the integers 1 and 0.
 */
using UnityEngine;

public class CCaptureSettings : CSettingsBase
{
    public int ResolutionWidth = 0;
    public int ResolutionHeight = 0;
    public int FrameRate = 0;
    public bool IsRealtime = false;

    public int VideoCodecIndex = 0;
    public string VideoCodecName;

    public bool IsRecordAudio = false;
    public int AudioSourceIndex = 0;
    public string AudioSourceName;

    public int AudioCodecIndex = 0;
    public string AudioCodecName;

    public override void LoadSettings()
    {
        // Missing keys fall back to defaults: 1280 by 720 at 24 frames per second, realtime and
        // audio recording on, all indices 0, and names empty except the audio codec name.
        ResolutionWidth = PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_RESWIDTH, 1280);
        ResolutionHeight = PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_RESHEIGHT, 720);
        FrameRate = PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_FRAMERATE, 24);
        // A stored flag counts as true only when it is exactly 1, so any other stored integer
        // reads as false.
        IsRealtime = (PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_ISREALTIME, 1) == 1);

        VideoCodecIndex = PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_VIDEOCODECINDEX, 0);
        VideoCodecName = PlayerPrefs.GetString(Constants.KEY_CAPTURE_SETTINGS_VIDEOCODECNAME, string.Empty);

        IsRecordAudio = (PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_ISRECORDAUDIO, 1) == 1);
        AudioSourceIndex = PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_AUDIOSOURCEINDEX, 0);
        AudioSourceName = PlayerPrefs.GetString(Constants.KEY_CAPTURE_SETTINGS_AUDIOSOURCENAME, string.Empty);

        AudioCodecIndex = PlayerPrefs.GetInt(Constants.KEY_CAPTURE_SETTINGS_AUDIOCODECINDEX, 0);
        AudioCodecName = PlayerPrefs.GetString(Constants.KEY_CAPTURE_SETTINGS_AUDIOCODECNAME, "Uncompressed");
    }

    public override void SaveSettings()
    {
        Debug.LogWarning("CCapturesettings.SaveSettings()"); 
        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_RESWIDTH, ResolutionWidth);
        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_RESHEIGHT, ResolutionHeight);
        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_FRAMERATE, FrameRate);
        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_ISREALTIME, (IsRealtime == false ? 0 : 1));

        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_VIDEOCODECINDEX, VideoCodecIndex);
        PlayerPrefs.SetString(Constants.KEY_CAPTURE_SETTINGS_VIDEOCODECNAME, VideoCodecName);

        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_ISRECORDAUDIO, (IsRecordAudio == false ? 0 : 1));
        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_AUDIOSOURCEINDEX, AudioSourceIndex);
        PlayerPrefs.SetString(Constants.KEY_CAPTURE_SETTINGS_AUDIOSOURCENAME, AudioSourceName);

        PlayerPrefs.SetInt(Constants.KEY_CAPTURE_SETTINGS_AUDIOCODECINDEX, AudioCodecIndex);
        PlayerPrefs.SetString(Constants.KEY_CAPTURE_SETTINGS_AUDIOCODECNAME, AudioCodecName);

        // Writes the values set above to disk now, rather than waiting for Unity's own save when
        // the application quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Checks if Settings are valid, if not stop capturing.
    /// </summary>
    /// <returns>true if settings are valid</returns>
    public override bool IsSettingsValid()
    {
        // After a load with no saved names both strings are empty, so this returns false until a
        // video codec name and an audio source name are set. The audio codec name and all indices
        // are not checked.
        return !string.IsNullOrEmpty(VideoCodecName) &&
               !string.IsNullOrEmpty(AudioSourceName);
    }

}
