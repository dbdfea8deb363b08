using UnityEngine;

/// <summary>
/// 獎勵廣告：看完廣告獲得鑽石
/// </summary>
public class RewardAdmob : MonoBehaviour
{
    public static RewardAdmob Instance { get; private set; }

    /// <summary>
    /// 看完廣告獲得的鑽石
    /// </summary>
    public int RewardDiamond = 1;

    /// <summary>
    /// 廣告載入完成
    /// </summary>
    private bool mIsLoaded;
    /// <summary>
    /// 載入完成後顯示
    /// </summary>
    private bool mIsShowOnLoad;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        var admob = AndroidAdMobController.Instance;
        admob.OnRewardedVideoLoaded += _OnLoaded;
        admob.OnRewardedVideoAdClosed += _OnClosed;
        admob.OnRewarded += _OnRewarded;
    }

    private void _OnLoaded()
    {
        mIsLoaded = true;
        if (mIsShowOnLoad)
        {
            mIsShowOnLoad = false;
            _Show();
        }
    }

    private void _OnClosed()
    {
        Admob();
    }

    private void _OnRewarded(string type, int amount)
    {
        RecordMgr.Instance.Diamond += RewardDiamond;
        GaMgr.Instance.LogEvent("廣告", "獎勵廣告", "增加鑽石", RewardDiamond, true);

        // 開著的商店或關卡地圖立刻顯示新的鑽石數
        foreach (var store in FindObjectsOfType<StoreUI>())
        {
            if (store.VisibleRoot.activeSelf)
            {
                store.Refresh();
                store.ShowGoldFx(RewardDiamond);
            }
        }
        var tower = LevelTowerUI.Instance;
        if (tower != null && tower.Visible)
        {
            tower.DiamondLabel.text = RecordMgr.Instance.Diamond.ToString();
            tower.ShowGoldFx(RewardDiamond);
        }
    }

    private void _Show()
    {
        mIsLoaded = false;
        AndroidAdMobController.Instance.ShowRewardedVideo();
    }

    /// <summary>
    /// 載入獎勵廣告
    /// </summary>
    public void Admob()
    {
        if (!mIsLoaded)
        {
            AndroidAdMobController.Instance.LoadRewardedVideo();
        }
    }

    /// <summary>
    /// 顯示獎勵廣告 (還沒載入就先載入)
    /// </summary>
    public void Reward_Admob()
    {
        if (mIsLoaded)
        {
            _Show();
        }
        else
        {
            mIsShowOnLoad = true;
            Admob();
        }
    }
}
