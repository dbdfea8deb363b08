// Stand-in for the Android plug-in's AdMob (AndroidAdMobController, GoogleMobileAdBanner,
// GADBannerSize): ads load on a later frame, are "shown" in the log ("AdMob: ..."), an interstitial
// closes and a rewarded video rewards and closes on the frames after it is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
    public int id { get; private set; }
    public bool ShowOnLoad = true;
    public event Action<GoogleMobileAdBanner> OnLoadedAction;
    public event Action<GoogleMobileAdBanner> OnFailedLoadingAction;

    public GoogleMobileAdBanner(int id)
    {
        this.id = id;
    }

    internal void _Loaded()
    {
        if (ShowOnLoad)
        {
            Show();
        }
        if (OnLoadedAction != null)
        {
            OnLoadedAction(this);
        }
    }

    public void Show()
    {
        Debug.Log("AdMob: banner " + id + " shown");
    }

    public void Hide()
    {
        Debug.Log("AdMob: banner " + id + " hidden");
    }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public bool IsInited { get; private set; }
    public string BannersUunitId { get; private set; }
    public string InterstisialUnitId { get; private set; }

    public event Action OnInterstitialLoaded;
    public event Action OnInterstitialFailedLoading;
    public event Action OnInterstitialClosed;
    public event Action OnRewardedVideoLoaded;
    public event Action OnRewardedVideoAdClosed;
    public event Action<string, int> OnRewarded;

    private readonly Dictionary<int, GoogleMobileAdBanner> mBanners = new Dictionary<int, GoogleMobileAdBanner>();
    private int mNextBannerId = 1;

    public void Init(string bannersUnitId, string interstisialUnitId)
    {
        BannersUunitId = bannersUnitId;
        Init(interstisialUnitId);
    }

    public void Init(string interstisialUnitId)
    {
        InterstisialUnitId = interstisialUnitId;
        IsInited = true;
    }

    public void SetBannersUnitID(string id)
    {
        BannersUunitId = id;
    }

    public void SetInterstisialsUnitID(string id)
    {
        InterstisialUnitId = id;
    }

    public void AddTestDevices(string[] ids)
    {
    }

    public void LoadInterstitialAd()
    {
        Later(() => Fire(OnInterstitialLoaded));
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("AdMob: interstitial shown");
        Later(() => Fire(OnInterstitialClosed));
    }

    public void LoadRewardedVideo()
    {
        Later(() => Fire(OnRewardedVideoLoaded));
    }

    public void ShowRewardedVideo()
    {
        Debug.Log("AdMob: rewarded video shown");
        Later(() =>
        {
            Fire(OnRewarded, "diamond", 1);
            Later(() => Fire(OnRewardedVideoAdClosed));
        });
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        GoogleMobileAdBanner b = new GoogleMobileAdBanner(mNextBannerId++);
        mBanners[b.id] = b;
        Later(() =>
        {
            if (mBanners.ContainsKey(b.id))
            {
                b._Loaded();
            }
        });
        return b;
    }

    public void DestroyBanner(int id)
    {
        mBanners.Remove(id);
        Debug.Log("AdMob: banner " + id + " destroyed");
    }
}
