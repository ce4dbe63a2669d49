// Stand-in for Stan's Assets Ultimate Mobile and Android Native: the store connects and every purchase finishes unpaid (only a test may make the next one succeed); device accounts come from UNITY_ACCOUNTS; shares show on the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T single;

	/// <summary>Found in the scene, or made on a kept object of its own.</summary>
	public static T instance
	{
		get
		{
			if (single == null)
			{
				single = (T)FindObjectOfType(typeof(T));
				if (single == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					single = go.AddComponent<T>();
				}
			}
			return single;
		}
	}
}

public class UM_InAppProduct
{
	public string id, Title, Description, ActualPrice, CurrencyCode, IOSId, AndroidId, WP8Id;
	public bool IsConsumable;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
	public string TransactionId;
	public string ProductId { get { return product.id; } }
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	/// <summary>The products set up for the app in the plug-in's settings.</summary>
	public static readonly List<UM_InAppProduct> Products = new List<UM_InAppProduct>();

	/// <summary>Set only by a test's own call: the next purchase is paid.</summary>
	internal static bool approveNextPurchase;

	public List<UM_InAppProduct> InAppProducts { get { return Products; } }

	public void Init() { StartCoroutine(Answer(() => { if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true }); })); }

	public void Subscribe(string productId)
	{
		UM_InAppProduct product = Products.FirstOrDefault(p => p.id == productId) ?? new UM_InAppProduct { id = productId, Title = productId, Description = productId };
		bool paid = approveNextPurchase;
		approveNextPurchase = false;
		Debug.Log("Store: purchase of " + productId + (paid ? " paid" : " not paid"));
		UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = paid, product = product, TransactionId = paid ? "GPA." + Guid.NewGuid().ToString("N") : string.Empty };
		StartCoroutine(Answer(() => { if (OnPurchaseFlowFinishedAction != null) OnPurchaseFlowFinishedAction(result); }));
	}

	/// <summary>The store answers on a later frame, as the device's store does.</summary>
	static IEnumerator Answer(Action answer)
	{
		yield return null;
		answer();
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;

	public void RetrieveDeviceGoogleAccounts()
	{
		string accounts = Environment.GetEnvironmentVariable("UNITY_ACCOUNTS") ?? string.Empty;
		List<string> list = accounts.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToList();
		if (ActionAvailableDeviceAccountsLoaded != null) ActionAvailableDeviceAccountsLoaded(list);
	}
}

public static class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message) { Player.Write("share", caption + ": " + message); }

	public static void ShareMedia(string caption, string message, Texture2D texture)
	{
		Player.Write("share", caption + ": " + message + " [picture " + texture.width + "x" + texture.height + "]");
	}
}
