/*
 * Keeps one persistent object that loads top and bottom AdMob banners and an interstitial, and
 * shows them when asked. Start builds the three ad objects, hooks their SDK load and fail
 * callbacks to the status flags, and schedules repeating request methods. Each request first
 * checks connectivity, then loads only if nothing is loaded yet; if offline, it clears the flag
 * and raises a matching event. Banners show at once if loaded, while a video show is queued by
 * flag and completed in Update once the interstitial is ready.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public string bannerAdIdTop = "ca-app-pub-0000000000000000/0000000000"; 
    public string bannerAdIdBottom = "ca-app-pub-0000000000000000/0000000001";
    public string videoAdId = "ca-app-pub-0000000000000000/0000000002";

    public string myDeviceId = "YOUR_TEST_DEVICE_ID";

    public BannerView bannerAdTop;
    public BannerView bannerAdBottom;
    public InterstitialAd interstitialAd;

    /// <summary>
    /// One request object, built once in Start, is reused by every banner and video load.
    /// </summary>
    private AdRequest requestForReal;

    /// <summary>
    /// Seconds between repeated load attempts: banners every 30, the interstitial every 120;
    /// maxWaitTime caps how long a queued video show waits.
    /// </summary>
    private float requestBannerAdInterval = 30;
    private float requestVideoAdInterval = 120;
    private float maxWaitTime = 10f;

    // MANAGER STATE FLAGS
    public bool bannerAdBottomLoadStatus;
    public bool bannerAdTopLoadStatus;
    public bool videoAdLoadStatus;

   // UPDATE FLAGS
    private bool testing = false;
    private float videoAdWaitElapsed = 0f; //timoutVideoAdDial

    // FLAGS CALLED BY PLAYER
    private bool showVideoAd;



    // EVENTS
    public event System.Action BannerAdBottomFailedToLoadDueToInternetConnectionProblem;
    public event System.Action BannerAdTopFailedToLoadDueToInternetConnectionProblem;
    public event System.Action VideoAdFailedToLoadDueToInternetConnectionProblem;

    void Start()
    {
        // Setup runs only when the played count is zero, so on later runs this component sets
        // neither instance nor any ad object.
        if (GameSettings.gamePlayedCount == 0)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            bannerAdBottomLoadStatus = false;
            bannerAdTopLoadStatus = false;
            videoAdLoadStatus = false;

            // Banner Ads
            bannerAdBottom = new BannerView(bannerAdIdBottom, AdSize.SmartBanner, AdPosition.Bottom);
            bannerAdBottom.OnAdLoaded += HandleOnBannerAdBottomLoaded;
            bannerAdBottom.OnAdFailedToLoad += HandleOnBannerAdBottomFailedToLoad;

            bannerAdTop = new BannerView(bannerAdIdTop, AdSize.SmartBanner, AdPosition.Top);
            bannerAdTop.OnAdLoaded += HandleOnBannerAdTopLoaded;
            bannerAdTop.OnAdFailedToLoad += HandleOnBannerAdTopFailedToLoad;

            // Video Ad
            interstitialAd = new InterstitialAd(videoAdId);
            interstitialAd.OnAdLoaded += HandleOnVideoAdLoaded;
            interstitialAd.OnAdFailedToLoad += HandleOnVideoAdFailedToLoad;

            requestForReal = new AdRequest.Builder().Build();

            // First attempts come 2 s (banners) and 4 s (video) after start, then repeat every 30
            // s and 120 s until the object is destroyed.
            InvokeRepeating("RequestBannerAdBottom", 2f, requestBannerAdInterval);
            InvokeRepeating("RequestBannerAdTop", 2f, requestBannerAdInterval);
            InvokeRepeating("RequestVideoAd", 4f, requestVideoAdInterval);

            // Banners start hidden; callers reveal them with ShowBannerAdBottom or
            // ShowBannerAdTop.
            bannerAdBottom.Hide();
            bannerAdTop.Hide();

            Debug.Log("START AD MANAGER");

            
        }
        
    }

    void RequestBannerAdBottom()
    {
        // The check runs as a coroutine, so the load or the event happens in the callback, one or
        // more frames after this call.
        StartCoroutine(InternetConnection.GetInternetConnectionStatus((val) =>
        {
            if (val)
            {
                if (!bannerAdBottomLoadStatus)
                {
                    bannerAdBottom.LoadAd(requestForReal);
                    Debug.Log("New banner ad request was sent.");
                }
            }
            else
            {
                bannerAdBottomLoadStatus = false;
                OnBannerAdBottomFailedToLoadDueToInternetConnectionProblem();
            }
        }));
    }

    void RequestBannerAdTop()
    {
        StartCoroutine(InternetConnection.GetInternetConnectionStatus((val) =>
        {
            if (val)
            {
                if (!bannerAdTopLoadStatus)
                {
                    bannerAdTop.LoadAd(requestForReal);
                    Debug.Log("New banner ad request was sent.");
                }
            }
            else
            {
                bannerAdTopLoadStatus = false;
                OnBannerAdTopFailedToLoadDueToInternetConnectionProblem();
            }
        }));
    }

    void RequestVideoAd()
    {
        StartCoroutine(InternetConnection.GetInternetConnectionStatus((val) =>
        {
            if (val)
            {
                if (!videoAdLoadStatus)
                {
                    interstitialAd.LoadAd(requestForReal);
                    Debug.Log("New video ad request was sent.");
                }
            }
            else
            {
                videoAdLoadStatus = false;
                OnVideoAdFailedToLoadDueToInternetConnectionProblem();
            }
        }));
    }

    private void OnBannerAdBottomFailedToLoadDueToInternetConnectionProblem()
    {
        if (BannerAdBottomFailedToLoadDueToInternetConnectionProblem != null)
        {
            BannerAdBottomFailedToLoadDueToInternetConnectionProblem();
        }
    }

    private void OnBannerAdTopFailedToLoadDueToInternetConnectionProblem()
    {
        if (BannerAdTopFailedToLoadDueToInternetConnectionProblem != null)
        {
            BannerAdTopFailedToLoadDueToInternetConnectionProblem();
        }
    }
    private void OnVideoAdFailedToLoadDueToInternetConnectionProblem()
    {
        if (VideoAdFailedToLoadDueToInternetConnectionProblem != null)
        {
            VideoAdFailedToLoadDueToInternetConnectionProblem();
        }
    }
    /// <summary>
    /// Does nothing if the banner has not reported a successful load.
    /// </summary>
    public void ShowBannerAdBottom()
    {
        if (bannerAdBottomLoadStatus)
        {
            bannerAdBottom.Show();
        }
    }
    public void ShowBannerAdTop()
    {
        if (bannerAdTopLoadStatus)
        {
            bannerAdTop.Show();
        }
    }
    /// <summary>
    /// Only queues the show; Update polls for a loaded interstitial and drops the request if none
    /// is ready within maxWaitTime.
    /// </summary>
    public void ShowVideoAd()
    {
        showVideoAd = true;
    }

    void Update()
    {
        if(showVideoAd)
        {
            // videoAdWaitElapsed counts only while a show is pending. It is reset on both paths, so each request
            // gets the full 10 s window to load.
            videoAdWaitElapsed += Time.deltaTime;
            if (videoAdWaitElapsed < maxWaitTime)
            {
                if (interstitialAd.IsLoaded())
                {
                    videoAdWaitElapsed = 0f;
                    showVideoAd = false;
                    // A shown interstitial is used up; clearing the flag lets the next tick load another.
                    videoAdLoadStatus = false;
                    interstitialAd.Show();
                }

            } else {
                videoAdWaitElapsed = 0f;
                showVideoAd = false;
            }
        }
    }

    public void HideBannerAdBottom()
    {
        bannerAdBottom.Hide();
    }
    public void HideBannerAdTop()
    {
        bannerAdTop.Hide();
    }

    /// <summary>
    /// Scale is dpi/160 rounded, and the screen-height band picks 32, 50 or 90 per scale unit.
    /// Example: dpi 320 gives scale 2, and a 1280 px screen exceeds 800 but not 1440, so 100 is
    /// returned. A dpi below 80, including 0, rounds to scale 0 and yields 0. It also returns 0
    /// whenever the bottom banner is not loaded.
    /// </summary>
    public int GetSmartBannerAdHeight()
    {
        if (bannerAdBottomLoadStatus) {

            if (Screen.height <= 400 * Mathf.RoundToInt(Screen.dpi / 160f))
            {
                return 32 * Mathf.RoundToInt(Screen.dpi / 160f);
            }
            else if (Screen.height <= 720 * Mathf.RoundToInt(Screen.dpi / 160f))
            {
                return 50 * Mathf.RoundToInt(Screen.dpi / 160f);
            }
            else
            {
                return 90 * Mathf.RoundToInt(Screen.dpi / 160f);
            }
        } else
        {
            return 0;
        }
        
    }
    /// <summary>
    /// Goes through the static instance, so it needs Start to have set it; e.g. 100 / 1280 gives
    /// about 0.078.
    /// </summary>
    public float GetSmartBannerAdHeightRelToScreenHeight()
    {
        return (float)instance.GetSmartBannerAdHeight() / Screen.height;
    }
    public int GetSmartBannerAdWidth()
    {
        return AdSize.SmartBanner.Width;
    }




    // _________________ MANAGING EVENTS _______________________
    public void HandleOnBannerAdBottomLoaded(object sender, System.EventArgs args) {
        bannerAdBottomLoadStatus = true;
        Debug.Log("Banner Ad Loaded Successfully.");
    }
    public void HandleOnBannerAdBottomFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        bannerAdBottomLoadStatus = false;
        Debug.Log("Banner Ad Failed to Load.");
    }

    public void HandleOnBannerAdTopLoaded(object sender, System.EventArgs args) {
        bannerAdTopLoadStatus = true;
        Debug.Log("Banner Ad Loaded Successfully.");
    }
    public void HandleOnBannerAdTopFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        bannerAdTopLoadStatus = false;
        Debug.Log("Banner Ad Failed to Load.");
    }

    public void HandleOnVideoAdLoaded(object sender, System.EventArgs args) {
        videoAdLoadStatus = true;
        Debug.Log("Video Ad Loaded Successfully.");
    }
    public void HandleOnVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        videoAdLoadStatus = false;
        Debug.Log("Video Ad Failed to Load.");
    }
    // _______________ END MANAGING EVENTS _____________________
}
