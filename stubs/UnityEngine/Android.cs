// Stand-in for Unity's Android bridge: the UnityPlayer class gives the activity; static calls on any other Java class go to the launcher app's stand-in (stubs/DDEHost).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal string className;

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject { className = "com.unity3d.player.UnityPlayerActivity" };
			throw new Exception("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + className);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)Convert.ChangeType(DDEHost.Call(methodName), typeof(T));
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			if (Application.platform != RuntimePlatform.Android)
				throw new Exception("AndroidJavaClass is only supported on the Android platform");
			this.className = className;
		}
	}
}
