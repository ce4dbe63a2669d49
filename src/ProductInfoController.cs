/*
 * Button handlers for the product screen. The two purchase buttons forward fixed product names to
 * CElabController. The refer button starts a background tracking POST and opens the share sheet
 * with a referral message built from mDigiId.
 */
using UnityEngine;
using System.Collections;

public class ProductInfoController : MonoBehaviour {

	public static ProductInfoController Instance;

	ProductInfoController()
	{
		Instance = this;
	}

	public void OnClick_btn_buy_monthly()
	{
		CElabController.Instance.PurchaseProduct("All 300+ Models - Monthly", false);
	}
	
	public void OnClick_btn_buy_yearly()
	{
		CElabController.Instance.PurchaseProduct("All 300+ 3D Models", false);

	}

	public void OnClick_btn_refer_now()
	{
		//track in background
		StartCoroutine (TrackReferClick ());

		//share
		string description = string.Format("Check out this amazing Augmented Reality App for teaching in the classroom. You will love it! Use the referral code to unlock premium content. Download from http://bit.ly/1F7k5vH Referral Code: {0}",CElabController.Instance.mDigiId);
		// The share opens immediately, without waiting for the tracking request to finish.
		UM_ShareUtility.ShareMedia(string.Empty, description);
	}

	IEnumerator TrackReferClick()
	{
		string url = "http://cr.gallarel.example/digi/update_clicks.php";
		WWWForm post = new WWWForm ();
		post.AddField ("refer", "yes");
		WWW www = new WWW (url, post);
		// The response is logged whether the request succeeded or not.
		yield return www;
		Debug.LogError ("TRACK REFER RESPONSE: " + www.text);
	}



}
