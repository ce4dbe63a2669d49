// Stand-in for the Vuforia 3.x (QCAR) SDK, global namespace: its behaviours as plain components, trackables whose state the player's `track` command sets, and a camera device, renderer and manager that keep what they are told.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public interface ITrackableEventHandler
{
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public abstract class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

	readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
	Status status = Status.UNKNOWN;

	/// <summary>The target's name in its data set; bundles set it by field.</summary>
	public string mTrackableName = string.Empty;

	public string TrackableName { get { return mTrackableName; } }

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
	{
		handlers.Add(handler);
		handler.OnTrackableStateChanged(status, status);
	}

	/// <summary>What the camera sees: handlers hear of the change.</summary>
	internal void SetStatus(Status newStatus)
	{
		Status previous = status;
		status = newStatus;
		foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, newStatus);
	}

	/// <summary>The player's `track NAME found|lost`: the enabled targets of that name, once the tracker runs.</summary>
	internal static string Track(string name, bool found)
	{
		if (!QCARManager.Instance.initialized) return "the tracker is not running";
		TrackableBehaviour[] targets = Engine.Components<TrackableBehaviour>()
			.Where(t => t.enabled && (t.TrackableName == name || t.name == name || t.name == name + "(Clone)")).ToArray();
		foreach (TrackableBehaviour t in targets) t.SetStatus(found ? Status.TRACKED : Status.NOT_FOUND);
		return targets.Length == 0 ? "no enabled target " + name : null;
	}
}

public abstract class QCARAbstractBehaviour : MonoBehaviour
{
	protected AndroidUnityPlayer mAndroidUnityPlayer;
}

public class AndroidUnityPlayer
{
}

public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class MarkerAbstractBehaviour : TrackableBehaviour { }
public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class WordAbstractBehaviour : TrackableBehaviour { }
public abstract class PropAbstractBehaviour : TrackableBehaviour { }
public abstract class SurfaceAbstractBehaviour : TrackableBehaviour { }
public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
public abstract class BGRenderingAbstractBehaviour : MonoBehaviour { }
public abstract class KeepAliveAbstractBehaviour : MonoBehaviour { }
public abstract class SmartTerrainAbstractBehaviour : MonoBehaviour { }
public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
public abstract class WebCamAbstractBehaviour : MonoBehaviour { }
public abstract class SetBGCameraLayerAbstractBehaviour : MonoBehaviour { }
/// <summary>The SDK draws a target's mesh edges while it is enabled; here it is a plain component.</summary>
public class WireframeBehaviour : MonoBehaviour { }

public abstract class MaskOutAbstractBehaviour : MonoBehaviour
{
	public Material maskMaterial;
}

public class DefaultInitializationErrorHandler : MonoBehaviour
{
}

/// <summary>Loads and activates the data sets it is given when asked.</summary>
public class DataSetLoadBehaviour : MonoBehaviour
{
	public List<string> mDataSetsToLoad = new List<string>();
	public List<string> mDataSetsToActivate = new List<string>();

	public void LoadDatasets()
	{
		QCARManager m = QCARManager.Instance;
		m.loaded = mDataSetsToLoad.ToList();
		m.active = mDataSetsToActivate.Where(m.loaded.Contains).ToList();
	}
}

public class QCARManager
{
	public static readonly QCARManager Instance = new QCARManager();
	internal bool initialized;
	internal List<string> loaded = new List<string>(), active = new List<string>();

	/// <summary>The camera that carries the QCAR behaviour.</summary>
	public Camera ARCamera
	{
		get
		{
			QCARAbstractBehaviour q = (QCARAbstractBehaviour)Object.FindObjectOfType(typeof(QCARAbstractBehaviour));
			return q ? q.GetComponent<Camera>() : null;
		}
	}

	/// <summary>Starts the tracker, which opens the device's default camera and starts it.</summary>
	public void Init() { initialized = true; CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT); CameraDevice.Instance.Start(); }

	/// <summary>What the screen shows of the AR system.</summary>
	internal static string Describe()
	{
		QCARManager m = Instance;
		CameraDevice c = CameraDevice.Instance;
		var sb = new StringBuilder();
		if (!m.initialized && m.loaded.Count == 0) return string.Empty;
		sb.AppendFormat("vuforia: tracker {0}; data sets loaded [{1}], active [{2}]\n", m.initialized ? "running" : "off", string.Join(", ", m.loaded), string.Join(", ", m.active));
		sb.AppendFormat("vuforia camera: {0}, {1}, focus {2}, torch {3}, video {4}\n", c.direction, c.running ? "started" : "stopped", c.focus, c.torch ? "on" : "off", QCARRenderer.Instance.config.reflection);
		foreach (TrackableBehaviour t in Engine.Components<TrackableBehaviour>())
			sb.AppendFormat("target {0} ({1}){2}\n", t.name, t.TrackableName, t.enabled ? "" : " disabled");
		return sb.ToString();
	}

	internal static void Reset()
	{
		Instance.initialized = false;
		Instance.loaded.Clear();
		Instance.active.Clear();
		CameraDevice.Instance = new CameraDevice();
		QCARRenderer.Instance = new QCARRenderer();
	}
}

public class QCARRenderer
{
	public enum VideoBackgroundReflection { DEFAULT, ON, OFF }

	public struct VideoBGCfgData
	{
		public VideoBackgroundReflection reflection;
	}

	public static QCARRenderer Instance { get; internal set; } = new QCARRenderer();
	internal VideoBGCfgData config;

	public VideoBGCfgData GetVideoBackgroundConfig() { return config; }
	public void SetVideoBackgroundConfig(VideoBGCfgData data) { config = data; }
}

public class CameraDevice
{
	public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
	public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

	public static CameraDevice Instance { get; internal set; } = new CameraDevice();
	internal CameraDirection direction = CameraDirection.CAMERA_DEFAULT;
	internal FocusMode focus = FocusMode.FOCUS_MODE_NORMAL;
	internal bool inited, running, torch;

	/// <summary>Fails on a camera that is still initialised: Deinit comes first.</summary>
	public bool Init(CameraDirection cameraDirection) { if (inited) return false; inited = true; direction = cameraDirection; return true; }
	public bool Deinit() { running = false; inited = false; return true; }
	public bool Start() { running = true; return true; }
	public bool Stop() { running = false; return true; }
	public bool SetFocusMode(FocusMode mode) { focus = mode; return true; }
	public bool SetFlashTorchMode(bool on) { torch = on; return true; }
}

public static class QCARRuntimeUtilities
{
	/// <summary>The player stands for a device with the AR library on.</summary>
	public static bool IsQCAREnabled() { return true; }
}

public class BehaviourComponentFactory
{
	public static BehaviourComponentFactory Instance { get; set; }
}

public class VuforiaBehaviourComponentFactory : BehaviourComponentFactory
{
}
