/*
 * Runs a Unity gallery that loads subjects and models from a server, caches each model's files on
 * disk and hands them to GUIController, with in-app purchases deciding which models are unlocked.
 * Start creates the persistent ELAB folder, connects billing and asks for the device's accounts.
 * LoadSubjects waits for the accounts and posts them to get mDigiId. StartGallery and LoadModels
 * then fetch JSON, rejecting any error object, and build button lists from it. A model click
 * reuses or downloads a cached folder through a WebClient whose event handlers set flags that a
 * coroutine and Update poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using fastJSON;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;

/// <summary>
/// Scene controller for the subject and model gallery, the model download cache and the purchase
/// flow; other scripts reach it through Instance.
/// </summary>
public class CElabController : MonoBehaviour
{
    /// <summary>
    /// Assigned in the constructor, so it points at the most recently created controller.
    /// </summary>
    public static CElabController Instance;

    public GameObject MenuCanvas;
    public GameObject ScrollContent;
    public GameObject SubjectPrefab;
    public Animator SubjectsPanelAnimator;
    public Animator ModelsPanelAnimator;
    public GameObject ModelScrollContent;
    public Text SelectedSubject;
    public GameObject ModelPrefab;
    public ScrollRect ModelsScrollView;

    /// <summary>
    /// Becomes true only after StartGallery has built the subject list; while false,
    /// ShowSubjectsPanel and ShowModelsPanel run LoadSubjects instead of playing their animations.
    /// </summary>
    [HideInInspector] public bool SubjectsLoaded;
    /// <summary>
    /// Copied from the subjects JSON "purchased" flag; while false, the free labels, free and open
    /// flags and the interactivity lock apply.
    /// </summary>
    [HideInInspector] public bool IsPurchased;
    private bool UsedRefcode = false;
    /// <summary>
    /// First device account reported by the accounts callback, sent as "email" by InitDevice; it
    /// stays null when the list is empty.
    /// </summary>
    [HideInInspector] public string mAccountName;
    /// <summary>
    /// Set by the accounts callback, or by LoadSubjects after its 30-second wait, and that wait
    /// loop ends on it.
    /// </summary>
    private bool fetchedDeviceAccounts = false;
    /// <summary>
    /// Start resets it to false, and LoadSubjects runs InitDevice whenever it is false.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Stays -1 until InitDevice parses the server reply; a reply that is not an integer leaves 0,
    /// since TryParse writes 0 on failure. It is posted with subject, tracking and purchase
    /// requests.
    /// </summary>
    public int mDigiId = -1;
    /// <summary>
    /// Read by the Escape handler: when true, Escape closes the product info screen instead of
    /// quitting.
    /// </summary>
    [HideInInspector] public bool ProductInfoShown;
    /// <summary>
    /// Remembers which screen started a purchase, so the purchase callbacks hide the home canvas or
    /// the panels canvas.
    /// </summary>
    private bool isCalledFromHome;

    /// <summary>
    /// Path of the downloaded zip, set by DownloadZipfileEx and unzipped by DownloadAndUnzip.
    /// </summary>
    private string zipfilepath;
    private string unzipLocation;
    /// <summary>
    /// Root of the model cache, set in Start to persistentDataPath + "/ELAB"; each model gets a
    /// subfolder under it.
    /// </summary>
    public string BASEPATH = string.Empty;

    //UNITY-WEBCLIENT MEMBERS
    private WebClient client;
    /// <summary>
    /// Set by the WebClient completion handler, or by a failed start; DownloadAndUnzip polls it
    /// once a second.
    /// </summary>
    private bool _downloadCompleted;
    /// <summary>
    /// True when the download was cancelled, failed or could not start; OnModelClick and
    /// DownloadAndUnzip read it to skip the unzip and the model load.
    /// </summary>
    private bool _downloadCancelled;
    /// <summary>
    /// Set by the first progress event and cleared on completion; while set, Update pushes
    /// updatedProgressValue to the message box every frame.
    /// </summary>
    private bool _updateProgress;
    /// <summary>
    /// Download progress from 0 to 1, written by the progress handler.
    /// </summary>
    private float updatedProgressValue;

    /// <summary>
    /// Publishes this instance as the shared Instance.
    /// </summary>
    private CElabController()
    {
        Instance = this;
    }

    /// <summary>
    /// Hides the menu, makes sure the cache root exists, then starts billing and the account
    /// lookup, whose callbacks arrive later.
    /// </summary>
    private void Start()
    {
        MenuCanvas.SetActive(false);
        inited = false;
        BASEPATH = Application.persistentDataPath + "/ELAB";
        if (!Directory.Exists(BASEPATH))
        {
            Directory.CreateDirectory(BASEPATH);
        }
        Debug.LogError("BASEPATH: " + BASEPATH);

        //MOBILE NATIVE INIT
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
        // The handler is subscribed before Init so that it receives the connection result, and it
        // unsubscribes itself.
        SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
        fetchedDeviceAccounts = false;
        // The accounts callback sets fetchedDeviceAccounts, which LoadSubjects waits on before it
        // requests credentials.
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded +=
            ActionAvailableDeviceAccountsLoaded;
        SA_Singleton<GooglePlayManager>.instance.RetrieveDeviceGoogleAccounts();
    }

    /// <summary>
    /// Logs every account, keeps the first one and marks the lookup as done, even when the list is
    /// empty.
    /// </summary>
    private void ActionAvailableDeviceAccountsLoaded(List<string> accounts)
    {
        foreach (string account in accounts)
        {
            Debug.LogError("ACCOUNT: " + account);
        }

        if (accounts.Count > 0)
        {
            mAccountName = accounts[0];
        }
        fetchedDeviceAccounts = true;
    }

    /// <summary>
    /// Entry point of the UI: without a connection it only shows a message, and otherwise it starts
    /// the account wait and credential loading.
    /// </summary>
    public void StartUI()
    {
        if (!CTools.IsInternetConnected())
        {
            MsgBoxController.Instance.DisplayMessageBox(
                "No internet connection found!\nPlease connect your mobile to internet and try again.");
            return;
        }

        StartCoroutine(LoadSubjects());
    }

    // Update is called once per frame
    private void Update()
    {
        // Escape does one thing per press: it closes an open product info screen, or quits the app
        // when none is shown.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (ProductInfoShown)   /*close the ProductInfoScreen*/
            {
                CanvasManager.Instance.HideProductInfoCanvas();
                ProductInfoShown = false;
            }
            else/*close the Application itself*/
            {
                Application.Quit();
            }
        }

        // The progress handler only stores a value, and the message box is updated here from
        // Update.
        if (_updateProgress)
        {
            UpdateProgress();
        }
    }

    /// <summary>
    /// CancelAsync makes WebClient raise DownloadFileCompleted with Cancelled set, and that sets
    /// _downloadCancelled and ends the wait in DownloadAndUnzip.
    /// </summary>
    private void HandleOnClicked_Cancel()
    {
        if (client != null)
        {
            client.CancelAsync();
        }
    }

    /// <summary>
    /// Parses the reply with LitJson and treats any object holding both "code" and "msg" as a
    /// server error, showing msg in a native dialog. For example, {"code":3,"msg":"x"} returns
    /// true, while a subjects object without those keys returns false.
    /// </summary>
    private bool CheckErrorResponse(String jsonstr)
    {
        bool isErrorResponse = false;
        var data = JsonMapper.ToObject(jsonstr);
        var dict = (System.Collections.IDictionary)data;
        if (dict.Contains("code") && dict.Contains("msg"))
        {
            int code = (int)data["code"];
            String msg = (String)data["msg"];
            new MobileNativeMessage("Error", msg);
            isErrorResponse = true;
        }
        return isErrorResponse;
    }

    /// <summary>
    /// Posts the account, the device id, the location and getcreden=yes, then reads the plain-text
    /// reply as the numeric mDigiId.
    /// </summary>
    private IEnumerator InitDevice()
    {
        MNP.ShowPreloader(string.Empty, "Loading components...");
        string url = "http://content.example/digi/get_credentials.php";
        WWWForm post = new WWWForm();
        post.AddField("email", mAccountName);
        post.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        post.AddField("latitude", CLocation.Instance.GetLatitude().ToString());
        post.AddField("longitude", CLocation.Instance.GetLongitude().ToString());
        post.AddField("getcreden", "yes");

        WWW www = new WWW(url, post);
        yield return www;
        MNP.HidePreloader();
        Debug.LogError("DEV-UID: " + SystemInfo.deviceUniqueIdentifier + ", DIGI_ID: " + www.text);
        Int32.TryParse(www.text, out mDigiId);
    }

    /// <summary>
    /// When accounts are still pending, it waits 0.5 s and then polls once a second; after 30
    /// polls, about 30.5 s, it gives up and continues without an account. It then fetches
    /// credentials when needed and shows the home canvas.
    /// </summary>
    private IEnumerator LoadSubjects()
    {
        Debug.LogError("LoadSubject ()");
        if (!fetchedDeviceAccounts)
        {
            Handheld.StartActivityIndicator();
            yield return new WaitForSeconds(0.5f);
            int secondsWaited = 0;
            while (!fetchedDeviceAccounts)
            {
                yield return new WaitForSeconds(1f);
                secondsWaited++;

                if (secondsWaited >= 30)
                {
                    Debug.LogError("TIMED-OUT FETCHING GOOGLE DEVICE ACCOUNTS!");
                    fetchedDeviceAccounts = true;
                }
            }
            Handheld.StopActivityIndicator();
        }

        if (!inited)
        {
            yield return StartCoroutine(InitDevice());
        }

        CanvasManager.Instance.ShowHomeCanvas();

        yield return null;
    }

    /// <summary>
    /// Hides the home canvas, downloads the subjects, and on an error reply or a parse failure
    /// returns to the home canvas; otherwise it builds the subject list and shows the menu.
    /// </summary>
    public IEnumerator StartGallery()
    {
        CanvasManager.Instance.HideHomeCanvas();
        String subjectsstr = String.Empty;
        // The callback stores the reply in the local variable, which can be read once the nested
        // coroutine has finished.
        yield return StartCoroutine(DownloadSubjects((Value) => { subjectsstr = Value; }));
        Debug.LogError("subjectsstr: " + subjectsstr);

        if (CheckErrorResponse(subjectsstr))
        {
            CanvasManager.Instance.ShowHomeCanvas();
            yield break;
        }

        JElabSubjects jsubjects = null;
        try
        {
            // fastJSON maps the keys onto JElabSubjects fields by name.
            jsubjects = JSON.Instance.ToObject<JElabSubjects>(subjectsstr);
            IsPurchased = jsubjects.purchased;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            new MobileNativeMessage("Error", "Unknown error while parsing!");
            CanvasManager.Instance.ShowHomeCanvas();
            yield break;
        }
        PopulateUI(jsubjects);
        MenuCanvas.SetActive(true);
        SubjectsLoaded = true;

        yield return null;
    }

    /// <summary>
    /// Posts the language, mDigiId and get=subjects. On a network error it shows the error and
    /// passes an empty string to the callback, which runs after the preloader is hidden.
    /// </summary>
    private IEnumerator DownloadSubjects(Action<string> json_response)
    {
        MNP.ShowPreloader(string.Empty, "Loading subjects...");
        string url = "http://content.example/digi/get_digi_subjects.php";
        WWWForm form = new WWWForm();
        form.AddField("lang_id", Constants.CURRENT_LANGUAGE);
        form.AddField("digi_id", mDigiId);
        form.AddField("get", "subjects");
        WWW www = new WWW(url, form);
        yield return www;

        string response = String.Empty;
        if (String.IsNullOrEmpty(www.error))
        {
            response = www.text;
            Debug.LogError("DownloadSubjects()-response: " + response);
        }
        else
        {
            new MobileNativeMessage("Error", www.error);
        }
        www.Dispose();
        www = null;
        MNP.HidePreloader();
        json_response(response);
        yield return null;
    }

    /// <summary>
    /// Calls the static getStudentId on the Java class named by Constants.DDE_CLASS, passing the
    /// current Unity activity; it reports 0 when the call throws.
    /// </summary>
    private IEnumerator GetStudentId(Action<Int32> result_student_id)
    {
        int studid = 0;
        AndroidJavaObject playerActivityContext = null;
        try
        {
            using (AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                playerActivityContext = actClass.GetStatic<AndroidJavaObject>("currentActivity");

                using (AndroidJavaClass dde = new AndroidJavaClass(Constants.DDE_CLASS))
                {
                    studid = dde.CallStatic<Int32>("getStudentId", playerActivityContext);
                    Debug.LogError("DDE.GetStudentId(): " + studid);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("AndroidJNI Exception in call to getStudentId()!");
            Debug.LogException(e);
        }

        result_student_id(studid);
        yield return null;
    }

    /// <summary>
    /// Clears the old subject buttons and creates one button per subject in server order, storing
    /// its id and name on a CSubjectBundle.
    /// </summary>
    private void PopulateUI(JElabSubjects jsubjects)
    {
        DestroyChildren(ScrollContent.transform);

        for (var i = 0; i < jsubjects.subjects.Length; i++)
        {
            var subject = jsubjects.subjects[i];

            var subjectMenu = (GameObject)Instantiate(SubjectPrefab);
            var sbundle = subjectMenu.GetComponent<CSubjectBundle>();
            sbundle.mSubjectId = subject.subject_id;
            sbundle.mSubjectName = subject.subject_name;
            
            String subjectname = subject.subject_name;
            // Only unpurchased users see the free label, and only on the subject whose name is
            // exactly "Biology".
            if (!IsPurchased && subjectname == "Biology")
            {
                subjectname += " (Free models!)";
            }
            subjectMenu.GetComponentInChildren<Text>().text = subjectname;

            // A copy is made per iteration, so each button's listener loads its own subject.
            int subject_id = subject.subject_id;
            subjectMenu.GetComponent<Button>().onClick.AddListener(() =>
            {
                SubjectClickHandler(subject_id);
            });
            // worldPositionStays is false, so the prefab keeps its local layout values under the
            // scroll content.
            subjectMenu.transform.SetParent(ScrollContent.transform, false);
        }
        LayoutRebuilder.MarkLayoutForRebuild(ScrollContent.GetComponent<RectTransform>());
    }

    private void SubjectClickHandler(int subject_id)
    {
        Debug.LogError("SubjectID: " + subject_id);
        StartCoroutine(LoadModels(subject_id));
    }

    /// <summary>
    /// Downloads a subject's models and rejects error replies, parse failures and empty lists with
    /// a dialog, leaving the panels as they are. Only a usable list swaps the subjects panel for a
    /// newly filled models panel.
    /// </summary>
    private IEnumerator LoadModels(int subject_id)
    {
        String modelscontent = String.Empty;
        yield return StartCoroutine(DownloadModels(subject_id, (Value) =>
        {
            modelscontent = Value;
        }));

        if (CheckErrorResponse(modelscontent))
        {
            yield break;
        }

        JElabModels models = null;
        try
        {
            models = JSON.Instance.ToObject<JElabModels>(modelscontent);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            new MobileNativeMessage("Error", "Unknown error while parsing models!");
            yield break;
        }


        if (models.models == null || models.models.Length < 1)
        {
            new MobileNativeMessage("Error", "No models found for this subject!");
            yield break;
        }

        HideSubjectsPanel();
        PopulateModelsUI(models);
        ShowModelsPanel();
        yield return null;
    }

    /// <summary>
    /// Works like DownloadSubjects, but posts subject_id and get=models, with no mDigiId.
    /// </summary>
    private IEnumerator DownloadModels(int subject_id, Action<string> json_response)
    {
        MNP.ShowPreloader(string.Empty, "Loading models...");
        string url = "http://content.example/digi/get_digi_models.php";
        WWWForm form = new WWWForm();
        form.AddField("lang_id", Constants.CURRENT_LANGUAGE);
        form.AddField("subject_id", subject_id);
        form.AddField("get", "models");
        WWW www = new WWW(url, form);
        yield return www;

        String response = String.Empty;
        if (String.IsNullOrEmpty(www.error))
        {
            response = www.text;
            Debug.LogError("DownloadModels ()-response: " + response);
        }
        else
        {
            new MobileNativeMessage("Error", www.error);
        }
        www.Dispose();
        www = null;
        MNP.HidePreloader();
        json_response(response);
        yield return null;
    }

    /// <summary>
    /// When the subjects have not loaded yet, it runs LoadSubjects, which ends on the home canvas
    /// rather than on this panel.
    /// </summary>
    public void ShowSubjectsPanel()
    {
        if (!SubjectsLoaded)
        {
            StartCoroutine(LoadSubjects());
        }
        else
        {
            SubjectsPanelAnimator.Play("SubjectsPanelShow");
        }
    }

    public void HideSubjectsPanel()
    {
        SubjectsPanelAnimator.Play("SubjectsPanelHide");
    }

    /// <summary>
    /// Uses the same SubjectsLoaded guard as ShowSubjectsPanel, so models cannot show before the
    /// subjects exist.
    /// </summary>
    public void ShowModelsPanel()
    {
        if (!SubjectsLoaded)
        {
            StartCoroutine(LoadSubjects());
        }
        else
        {
            ModelsPanelAnimator.Play("ModelsPanelShow");
        }
    }

    public void HideModelsPanel()
    {
        ModelsPanelAnimator.Play("ModelsPanelHide");
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so childCount does not drop during the loop
    /// and every child is visited.
    /// </summary>
    private void DestroyChildren(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Builds one button per model and sets its flags. For an unpurchased user, model 0 of any
    /// subject is free, "Brain" under "Biology" is free, and Biology models 0 to 4 are open when
    /// UsedRefcode is set. Purchased users get no flags and no labels.
    /// </summary>
    private void PopulateModelsUI(JElabModels jmodels)
    {
        DestroyChildren(ModelScrollContent.transform);
        for (var i = 0; i < jmodels.models.Length; i++)
        {
            var model = jmodels.models[i];
            // Assigned on every pass with the same value; an empty list never reaches this method.
            SelectedSubject.text = jmodels.subject_name;
            var btnModel = (GameObject)Instantiate(ModelPrefab);

            CModelBundle bundle = btnModel.GetComponent<CModelBundle>();
            bundle.mModelId = model.model_id;
            bundle.mModelName = model.model_name;
            bundle.mDescription = model.description;
            bundle.mUrl = model.url;
            bundle.mIsAnimated = model.is_animated;
            // Flags are reset per button so that the rules below decide them from scratch.
            bundle.mIsFree = false;
            bundle.mIsOpen = false;
            
            if (!IsPurchased)
            {
                if (jmodels.subject_name == "Biology")
                {
                    if (bundle.mModelName == "Brain")
                        bundle.mIsFree = true;
                    if (UsedRefcode && i < 5)
                        bundle.mIsOpen = true;
                }

                // The first model is free in every subject, not only in Biology.
                if (i == 0)
                {
                    bundle.mIsFree = true;
                }
            }
            
            String modelTitle = model.title;
            if (!IsPurchased)
            {
                if (bundle.mIsOpen || bundle.mIsFree)
                {
                    modelTitle += " (Free!)";
                }
            }
            // The prefab must have children named exactly "TextTitle" and "TextDesc", or FindChild
            // finds nothing.
            btnModel.transform.FindChild("TextTitle").GetComponent<Text>().text = modelTitle;
            btnModel.transform.FindChild("TextDesc").GetComponent<Text>().text = model.description;
            // The listener reads the bundle from the button when clicked, so it sees the flags set
            // above.
            btnModel.GetComponent<Button>().onClick.AddListener(() =>
            {
                ModelClickHandler(btnModel);
            });
            btnModel.transform.SetParent(ModelScrollContent.transform, false);
        }
        // A value of 1 scrolls the list back to the top for the new subject.
        ModelsScrollView.verticalNormalizedPosition = 1.0f;
        LayoutRebuilder.MarkLayoutForRebuild(ModelScrollContent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Locks interactivity for an unpurchased user on a model that is neither open nor free, but
    /// loads the model in every case.
    /// </summary>
    private void ModelClickHandler(GameObject button)
    {
        CModelBundle bundle = button.GetComponent<CModelBundle>();
        Debug.LogError("MODEL CLICKED: " + bundle.mModelName);
        GUIController.InteractivityLocked = false;
        if (!IsPurchased)
        {
            if (!bundle.mIsOpen && !bundle.mIsFree)
            {
                GUIController.InteractivityLocked = true;
            }
        }
        StartCoroutine(OnModelClick(bundle));
    }

    /// <summary>
    /// Subscribes the purchase handler on each call, and that handler unsubscribes itself when the
    /// flow finishes.
    /// </summary>
    public void PurchaseProduct(string productId, bool calledFromHome)
    {
        isCalledFromHome = calledFromHome;
        //MOBILENATIVE
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
        SA_Singleton<UM_InAppPurchaseManager>.instance.Subscribe(productId);
    }

    private void DelayedQuit()
    {
        System.GC.Collect();
        Application.Quit();
    }

    /// <summary>
    /// Starts the tracking report without waiting for it, then picks a cache folder named after the
    /// MD5 of the model URL, so the same URL maps to the same folder.
    /// </summary>
    private IEnumerator OnModelClick(CModelBundle bundle)
    {
        _downloadCancelled = false;
        Debug.LogError("REPORTING MODEL TRACK...");
        StartCoroutine(reportModelTrack(bundle.mModelId));

        String urlmd5 = CTools.MD5(bundle.mUrl);
        String cachedDir = BASEPATH + "/" + urlmd5;
        Debug.LogError("CacheDir: " + cachedDir);

        bool needDownload = true;
        // The cache counts as complete only when the folder's files include at least one .tub, one
        // .unity3d and one .json; a folder with only .tub and .unity3d is downloaded again.
        if (Directory.Exists(cachedDir))
        {
            string[] files = Directory.GetFiles(cachedDir);
            bool tubexists = false;
            bool abexists = false;
            bool resexists = false;
            foreach (var filepath in files)
            {
                var ext = Path.GetExtension(filepath);
                Debug.LogError("EXTENSION: " + ext);
                if (ext == ".tub") { tubexists = true; }
                if (ext == ".unity3d") { abexists = true; }
                if (ext == ".json") { resexists = true; }
            }
            needDownload = !(tubexists && abexists && resexists);
        }

        HideModelsPanel();
        Debug.LogError("NEED DOWNLOAD: " + needDownload);
        if (needDownload)
        {
            //No file found, download from the web
            MsgBoxController.OnClicked_Cancel += HandleOnClicked_Cancel;
            // The cancel handler is subscribed first, so the message box's cancel reaches the
            // WebClient; the progress starts at 0.
            MsgBoxController.Instance.DisplayMessageBox("Downloading model...", 0.0f, true);

            yield return new WaitForSeconds(1f);

            yield return StartCoroutine(DownloadAndUnzip(bundle.mUrl, cachedDir));
            Debug.LogError("RETURNED FROM DownloadAndUnzip()...");
            // Unsubscribed after the download, so a later cancel does not touch a new client.
            MsgBoxController.OnClicked_Cancel -= HandleOnClicked_Cancel;
            MsgBoxController.Instance.CloseMessageBox();
        }

        // The flag is reset at the start, so a model loaded from the cache always proceeds to
        // loading.
        if (!_downloadCancelled)
        {
            Debug.LogError("Sending message OnClicked_GalleryItem (" + bundle.mModelName + ")");
            GUIController.Instance.ModelNameToLoad = bundle.mModelName;
            GUIController.Instance.IsAnimatedModel = bundle.mIsAnimated;
            // The trailing slash lets the receiver add file names directly.
            GUIController.Instance.ContentDir = cachedDir + "/";
            // SendMessage calls OnClicked_GalleryItem on the components of GUIController's
            // GameObject.
            GUIController.Instance.SendMessage("OnClicked_GalleryItem", bundle.mModelName);
        }
        else
        {
            // A cancelled or failed download returns to the models panel instead of loading.
            ShowModelsPanel();
        }
        yield return null;
    }

    /// <summary>
    /// Starts the download, waits in one-second steps until the completion flag is set, so
    /// completion is noticed up to a second late, and unzips into the cache folder only when the
    /// download succeeded.
    /// </summary>
    private IEnumerator DownloadAndUnzip(String url, String exportLocation)
    {
        unzipLocation = exportLocation;
        if (!Directory.Exists(exportLocation))
        {
            Directory.CreateDirectory(exportLocation);
        }
        _downloadCompleted = false;
        _downloadCancelled = false;
        zipfilepath = DownloadZipfileEx(url);
        while (!_downloadCompleted)
        {
            yield return new WaitForSeconds(1.0f);
        }
        if (!_downloadCancelled)
        {
            ZipUtil.Unzip(zipfilepath, exportLocation);
        }
        yield return null;
    }

    /// <summary>
    /// Downloads into temporaryCachePath under the URL's last segment, slash included; for example,
    /// ".../m/heart.zip" gives temporaryCachePath + "/heart.zip". The path is returned as soon as
    /// the download starts.
    /// </summary>
    private String DownloadZipfileEx(String url)
    {
        String zippath = Application.temporaryCachePath + url.Substring(url.LastIndexOf("/"));
        Debug.LogError("zippath made: " + zippath);
        try
        {
            client = new WebClient();
            client.DownloadProgressChanged += HandleDownloadProgressChanged;
            client.DownloadFileCompleted +=HandleDownloadFileCompleted;

            var address = new Uri(url);
            client.DownloadFileAsync(address, zippath);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            if (client != null)
            {
                client.Dispose();
                client = null;
            }
            _downloadCancelled = true;
            _downloadCompleted = true;
        }
        return zippath;
    }

    /// <summary>
    /// Counts both a cancel and an error as cancelled, and disposes the client.
    /// </summary>
    private void HandleDownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        Debug.LogError("ZIP FILE DOWNLOAD COMPLETED!");
        Debug.LogError(string.Format("Cancelled: {0}, Error: {1}", e.Cancelled, e.Error));
        _updateProgress = false;
        _downloadCancelled = e.Cancelled || e.Error != null;

        if (client != null)
        {
            client.Dispose();
            client = null;
        }
        // Set last, so the polling coroutine sees the final cancelled value when it wakes.
        _downloadCompleted = true;
    }

    /// <summary>
    /// Turns the percentage into a fraction; for example, 45 becomes 0.45.
    /// </summary>
    private void HandleDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        updatedProgressValue = e.ProgressPercentage/100.0f;
        _updateProgress = true;
    }

    private void UpdateProgress()
    {
        MsgBoxController.Instance.SetProgressValue(updatedProgressValue);
    }

    /// <summary>
    /// If a project bundle is already loaded, it returns to the panels canvas; otherwise it goes
    /// back to the subjects panel.
    /// </summary>
    public void OnClick_Close_ModelsPanel()
    {
        if (GUIController.ProjectAssetBundle != null)
        {
            HideModelsPanel();
            CanvasManager.Instance.ShowPanelsCanvas();
        }
        else
        {
            OnClick_Back_ModelsPanel();
        }
    }

    /// <summary>
    /// Does nothing until GUIController has a loaded project bundle.
    /// </summary>
    public void OnClick_Gallery_Button()
    {
        if (GUIController.ProjectAssetBundle != null)
        {
            HideSubjectsPanel();
            CanvasManager.Instance.ShowPanelsCanvas();
        }
    }

    public void OnClick_Back_ModelsPanel()
    {
        HideModelsPanel();
        // Invoke calls the method by name 0.4 s later, after the hide animation has started.
        Invoke("ShowSubjectsPanel", 0.4f);
    }

    /// <summary>
    /// os_type is 1 on Android, 0 on iOS and -1 elsewhere. The report is skipped when offline, and
    /// errors are only logged.
    /// </summary>
    private IEnumerator reportModelTrack(int modelId)
    {
        int os_type = -1;
        if (Application.platform == RuntimePlatform.Android)
        {
            os_type = 1;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            os_type = 0;
        }
        if (!CTools.IsInternetConnected())
        {
            Debug.LogError("No internet connection found. Aborting reportModelTrack!");
            yield break;
        }
        string url = "http://content.example/digi/digi_activity.php";
        WWWForm form = new WWWForm();
        form.AddField("model_id", modelId);
        form.AddField("digi_id", mDigiId);
        form.AddField("os_type", os_type);
        WWW www = new WWW(url, form);
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.LogError("WWW error while tracking model!\n" + www.error);
        }
        yield return null;
    }


    //----
    //MOBILE-NATIVE
    //----

    private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // Unsubscribes first, so this runs once for the connection made in Start.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
        if (result.isSuccess)
        {
            Debug.LogError("Connected");
            Debug.LogError("InAppProducts COUNT: " +
                           SA_Singleton<UM_InAppPurchaseManager>.instance.InAppProducts.Count);
            foreach (UM_InAppProduct p in SA_Singleton<UM_InAppPurchaseManager>.instance.InAppProducts)
            {
                Debug.Log("Id: " + p.id);
                Debug.Log("IsConsumable: " + p.IsConsumable);
                Debug.Log("Title: " + p.Title);
                Debug.Log("Description: " + p.Description);
                Debug.Log("Price: " + p.ActualPrice);
                Debug.Log("IOSId: " + p.IOSId);
                Debug.Log("AndroidId: " + p.AndroidId);
                Debug.Log("WP8Id: " + p.WP8Id);
            }
        }
        else
        {
            Debug.LogError("Failed to connect");
        }
    }

    /// <summary>
    /// Closes the product info screen and unsubscribes. On success it shows a message whose OK
    /// reloads the gallery and reports the order; a failure started from home shows nothing.
    /// </summary>
    private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        CanvasManager.Instance.HideProductInfoCanvas();
        ProductInfoShown = false;
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
        if (result.isSuccess)
        {
            if (isCalledFromHome)
            {
                CanvasManager.Instance.HideHomeCanvas();
            }
            Debug.Log("Product " + result.product.id + " purchase Success");
            MsgBoxController.OnClicked_OK += HandleOnClicked_OK;
            MsgBoxController.Instance.DisplayMessageBox(result.product.Description + " was successfully purchased!");
            StartCoroutine(
                reportPurchaseToServer(result.ProductId, result.product.ActualPrice,
                    result.product.CurrencyCode, result.TransactionId,
                    DateTime.Now.ToString()));
        }
        else
        {
            Debug.Log("Product " + result.product.id + " purchase Failed");
            if (!isCalledFromHome)
            {
                MsgBoxController.Instance.DisplayMessageBox("Failed to purchase " + result.product.Description);
            }
        }
    }

    /// <summary>
    /// Runs once per successful purchase: it unsubscribes, hides the screen that started the
    /// purchase, unlocks interactivity and reruns StartGallery so that IsPurchased is refreshed.
    /// </summary>
    private void HandleOnClicked_OK()
    {
        MsgBoxController.OnClicked_OK -= HandleOnClicked_OK;
        if (isCalledFromHome)
        {
            CanvasManager.Instance.HideHomeCanvas();
        }
        else
        {
            CanvasManager.Instance.HidePanelsCanvas();
            HideModelsPanel();
            ShowSubjectsPanel();
        }
        GUIController.InteractivityLocked = false;
        StartCoroutine(StartGallery());
    }

    /// <summary>
    /// Posts the order details with activate=yes only when online, and only logs the reply.
    /// </summary>
    private IEnumerator reportPurchaseToServer(string productId, String amount, String currency, String order_id,
        String purchase_time)
    {
        Debug.Log(
            String.Format(
                "reportPurchaseToServer (): params: productId: {0}, amount={1}, currency: {2}, order_id={3}, purchase_time={4}",
                productId, amount, currency, order_id, purchase_time));

        string url = "http://content.example/digi/digiapp_act_n.php";
        if (CTools.IsInternetConnected())
        {
            WWWForm post = new WWWForm();
            post.AddField("activate", "yes");
            post.AddField("digi_id", mDigiId);
            post.AddField("product_type", productId);
            post.AddField("amount", amount);
            post.AddField("currency_code", currency);
            post.AddField("order_id", order_id);
            post.AddField("purchase_time", purchase_time);

            WWW www = new WWW(url, post);
            yield return www;
            Debug.LogError("DIGIAPP_ACT_N RESPONSE: " + www.text);
        }
    }


}

/// <summary>
/// Holds per-button model data, set in PopulateModelsUI and read when the button is clicked.
/// </summary>
public class CModelBundle : MonoBehaviour {
    public int mModelId;
    public string mModelName;
    public string mDescription;
    public string mUrl;
    public bool mIsAnimated;
    /// <summary>
    /// mIsOpen marks models opened by UsedRefcode and mIsFree marks the free ones; either one
    /// avoids the lock for unpurchased users.
    /// </summary>
    public bool mIsOpen;
    public bool mIsFree;
}

/// <summary>
/// Holds the id and name of the subject attached to each subject button.
/// </summary>
public class CSubjectBundle : MonoBehaviour {
    public int mSubjectId;
    public string mSubjectName;
}

/// <summary>
/// Shape of the subjects JSON; fastJSON matches the field names to its keys.
/// </summary>
public class JElabSubjects
{
    public bool purchased;
    public JElabSubject[] subjects;
}

public class JElabSubject
{
    public int subject_id;
    public string subject_name;
}

/// <summary>
/// Shape of the models JSON for one subject; subject_name is shown as the panel title and drives
/// the Biology rules.
/// </summary>
public class JElabModels
{
    public int subject_id;
    public string subject_name;
    public JElabModel[] models;
}

/// <summary>
/// One model entry; url is both the zip download address and, through its MD5, the cache folder
/// name.
/// </summary>
public class JElabModel
{
    public int model_id;
    public string model_name;
    public string title;
    public string description;
    public string url;
    public bool is_animated;
}
