/*
 * Handles the home screen buttons: starting the gallery on CElabController, opening demo videos
 * and the store page, buying the yearly product, and sharing a fixed message. The feedback,
 * suggestion and problem buttons open web pages in the browser with mDigiId added as a query
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeController : MonoBehaviour
{
	const string ARDEMO_VIDEOURL = "https://youtu.be/vfOtkj1c2nM";
	const string INTDEMO_VIDEOURL = "https://youtu.be/3cZjClk_m38";

	public static HomeController Instance;
	public Button btnBuy;

	private HomeController ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// StartGallery runs as a coroutine owned by this component, so it stops if this object is
	/// deactivated or destroyed.
	/// </summary>
	public void OnClick_Goto_Gallery()
	{
		StartCoroutine (CElabController.Instance.StartGallery ());
	}
	
	public void OnClick_ARDemo_Video()
	{
		Application.OpenURL(ARDEMO_VIDEOURL);
	}
	
	public void OnClick_Int3DDemo_Video()
	{
		Application.OpenURL (INTDEMO_VIDEOURL);
	}
	
	public void OnClick_BuyNow()
	{
		CElabController.Instance.PurchaseProduct (IAPPProducts.PRODUCT_YEARLY, true);
	}

	public void OnClick_Share()
	{
		string shareMsg = "Check out this amazing Augmented Reality App for teaching in the classroom. You will love it! " +
							"\nDownload from http://bit.ly/1F7k5vH";
		UM_ShareUtility.ShareMedia ("AugmentEd App", shareMsg);
	}
	
	public void OnClick_Rate()
	{
		Application.OpenURL("market://details?id=com.augmented.android");
	}
	
	public void OnClick_Feedback()
	{
		string myUrl = "http://server.example/digi/digi_feedback.php?digi_id=" + CElabController.Instance.mDigiId;
		Application.OpenURL(myUrl);
	}
	
	public void OnClick_SuggestModel()
	{
		string myUrl = "http://server.example/digi/digi_suggest.php?digi_id=" + CElabController.Instance.mDigiId;
		Application.OpenURL(myUrl);
	}
	
	public void OnClick_ReportProblem()
	{
		string myUrl = "http://server.example/digi/digi_prob.php?digi_id=" + CElabController.Instance.mDigiId;
		Application.OpenURL(myUrl);
	}
}
