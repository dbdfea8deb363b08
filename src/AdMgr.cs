/*
 * Drives AdMob banner and interstitial ads through the AndroidAdMobController singleton and keeps
 * local flags for whether each ad is ready. Awake sets the unit IDs and subscribes to interstitial
 * events. BgLoadAd requests an interstitial and, when needed, a new hidden banner. OpenIAd,
 * ShowBAd and HideBAd check those flags, and the player's ad-removal setting, before doing
 * anything. A close callback passed to OpenIAd is held until the interstitial closes, and closing
 * can start the next background load.
 */
using System;
using UnityEngine;

/// <summary>
/// 廣告管理器
/// </summary>
public class AdMgr : MonoBehaviour
{
    /// <summary>
    /// 管理器實例
    /// </summary>
    public static AdMgr Instance { get; private set; }

    /// <summary>
    /// 橫幅廣告的 Admob ID
    /// </summary>
    public string BAdId;
    /// <summary>
    /// 插頁式廣告的 AdmobId
    /// </summary>
    public string IAdId;
    /// <summary>
    /// When true, Start and every interstitial close call BgLoadAd, so a fresh ad is requested
    /// without the caller asking.
    /// </summary>
    public bool IsAutoBgLoad = true;

    /// <summary>
    /// 插頁廣告載入完成
    /// </summary>
    private bool mIAdLoadState;
    /// <summary>
    /// 橫幅廣告載入完成
    /// </summary>
    private bool mBAdLoadState;
    /// <summary>
    /// 關閉廣告回呼
    /// </summary>
    private Action mCloseCb;
    /// <summary>
    /// 橫幅廣告
    /// </summary>
    private GoogleMobileAdBanner mBanner;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        var admob = AndroidAdMobController.Instance;
        if (admob.IsInited)
        {
            // An empty BAdId leaves the controller's current banner unit untouched; the
            // interstitial ID below is replaced whenever it differs, even when empty.
            if (admob.BannersUunitId != this.BAdId && this.BAdId != string.Empty)
            {
                admob.SetBannersUnitID(this.BAdId);
            }
            if (admob.InterstisialUnitId != this.IAdId)
            {
                admob.SetInterstisialsUnitID(this.IAdId);
            }
        }
        else
        {
            // With no banner ID, the controller is initialised with the interstitial unit only.
            if (this.BAdId != string.Empty)
            {
                admob.Init(BAdId, IAdId);
            }
            else
            {
                admob.Init(IAdId);
            }
        }
        admob.AddTestDevices(new string[] { 
            "TEST_DEVICE_ID_1", 
            "TEST_DEVICE_ID_2",
            "TEST_DEVICE_ID_3",
            "TEST_DEVICE_ID_4"});

        // Only interstitial events are hooked here; banner events are hooked per banner in
        // BgLoadAd.
        admob.OnInterstitialLoaded += _OnIAdLoaded;
        admob.OnInterstitialFailedLoading += _OnIAdFailedLoading;
        admob.OnInterstitialClosed += _OnClose;
    }

    private void Start()
    {
        if (this.IsAutoBgLoad)
        {
            this.BgLoadAd();
        }
    }

    /// <summary>
    /// 插頁廣告載入完成
    /// </summary>
    private void _OnIAdLoaded()
    {
        this.mIAdLoadState = true;
        GaMgr.Instance.LogEvent("廣告", "插頁式廣告", "載入成功", 0, true);
    }
    /// <summary>
    /// 插頁廣告載入失敗
    /// </summary>
    private void _OnIAdFailedLoading()
    {
        this.mIAdLoadState = false;
        Debug.Log("廣告 '插頁式廣告' 載入失敗");
    }
    /// <summary>
    /// 關閉插頁式廣告
    /// </summary>
    private void _OnClose()
    {
        // The callback runs once and is then dropped, so a later close cannot run it again.
        if (this.mCloseCb != null)
        {
            this.mCloseCb();
            this.mCloseCb = null;
        }
        if (this.IsAutoBgLoad)
        {
            this.BgLoadAd();
        }
    }
    /// <summary>
    /// 橫幅廣告載入完成
    /// </summary>
    /// <param name="obj"></param>
    private void _OnBAdLoaded(GoogleMobileAdBanner obj)
    {
        this.mBAdLoadState = true;
        // Banners are created with ShowOnLoad off and hidden again on load, so they appear only
        // through ShowBAd.
        this.mBanner.Hide();
        GaMgr.Instance.LogEvent("廣告", "橫幅廣告", "載入成功", 0, true);
    }
    /// <summary>
    /// 橫幅廣告載入失敗
    /// </summary>
    /// <param name="obj"></param>
    private void _OnBAdFailedLoading(GoogleMobileAdBanner obj)
    {
        this.mBAdLoadState = false;
        Debug.Log("廣告 '橫幅廣告' 載入失敗");
    }

    /// <summary>
    /// 背景讀取廣告
    /// </summary>
    public void BgLoadAd()
    {
        // Cleared first so OpenIAd skips showing until OnInterstitialLoaded reports the new ad.
        this.mIAdLoadState = false;
        //重新讀取插頁式廣告
        var admob = AndroidAdMobController.Instance;
        admob.LoadInterstitialAd();
        if (!this.mBAdLoadState && this.BAdId != string.Empty)
        {
            // Set before DestroyBAd so its state guard passes and the old banner is destroyed. It
            // also marks a request as pending, so repeated calls create no second banner until a
            // load failure clears the flag.
            this.mBAdLoadState = true;
            //銷毀先前載入失敗的橫幅廣告
            this.DestroyBAd();
            this.mBanner = admob.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            this.mBanner.OnLoadedAction += _OnBAdLoaded;
            this.mBanner.OnFailedLoadingAction += _OnBAdFailedLoading;
            //取消自動顯示廣告
            this.mBanner.ShowOnLoad = false;
        }
    }

    /// <summary>
    /// 開啟插頁式廣告
    /// </summary>
    public void OpenIAd(Action callback = null)
    {
        // When no ad is ready or ads were removed, the callback runs at once, so callers can
        // always continue from the callback.
        if (!this.mIAdLoadState || RecordMgr.Instance.IsRemoveAdmob)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        this.mCloseCb = callback;
        GaMgr.Instance.LogEvent("廣告", "插頁式廣告", "開啟廣告", 0, true);
        AndroidAdMobController.Instance.ShowInterstitialAd();
    }

    /// <summary>
    /// 開啟橫幅廣告
    /// </summary>
    public void ShowBAd()
    {
        if (!this.mBAdLoadState || Application.isEditor || RecordMgr.Instance.IsRemoveAdmob)
        {
            return;
        }

        if (this.mBanner != null)
        {
            this.mBanner.Show();
        }
        GaMgr.Instance.LogEvent("廣告", "橫幅廣告", "開啟廣告", 0, true);
    }

    /// <summary>
    /// 關閉橫幅廣告
    /// </summary>
    public void HideBAd()
    {
        if (!this.mBAdLoadState || Application.isEditor || RecordMgr.Instance.IsRemoveAdmob)
        {
            return;
        }

        if (this.mBanner != null)
        {
            this.mBanner.Hide();
        }
    }

    /// <summary>
    /// 銷毀橫幅廣告
    /// </summary>
    public void DestroyBAd()
    {
        // The flag is left as it is; only the banner reference is released.
        if (!this.mBAdLoadState || Application.isEditor || this.mBanner == null)
        {
            return;
        }

        var admob = AndroidAdMobController.Instance;
        admob.DestroyBanner(this.mBanner.id);
        this.mBanner = null;
    }
}
