using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    static RecordData R => RecordMgr.RData;

    static string Snapshot(Play play) => Path.Combine(play.Dir, "Snapshots", GSaveMgr.Instance.SaveName);

    /// <summary>A cloud record: the local one with the serial moved by sidDelta and other diamonds.</summary>
    public static string Cloud(int sidDelta, int diamond)
    {
        RecordData d = JsonUtility.FromJson<RecordData>(JsonUtility.ToJson(R));
        d.Sid = R.Sid + sidDelta;
        d.Diamond = diamond;
        return JsonUtility.ToJson(d);
    }

    /// <summary>Turns cloud save on in the options, the cloud holding Cloud(sidDelta, 7) (none if null).</summary>
    public static Play CloudOn(int? sidDelta)
    {
        Play play = new Play();
        play.Run("call MenuUI OnOption", "wait 1");
        if (sidDelta != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Snapshot(play)));
            File.WriteAllText(Snapshot(play), Cloud(sidDelta.Value, 7));
        }
        play.Run("call OptionUI OnOpenGoogleSave", "wait 2");
        return play;
    }

    public static string Dir(Play play)
    {
        play.Dispose();
        return play.Dir;
    }

    static string Items() => string.Join(",", Object.FindObjectsOfType<StoreItem>().Select(i => i.ID));

    static Play Store(int diamond)
    {
        Play play = new Play();
        RecordMgr.Instance.Diamond = diamond;
        play.Run("call MenuUI OnStore", "wait 1", "call MsgBoxUI OnOk", "wait 1");
        return play;
    }

    [Fact]
    public void CloudSaveInOptionsTakesOnlyANewerCloudRecord()
    {
        using (Play play = CloudOn(3))
        {
            Assert.True(RecordMgr.Instance.IsGoogleSave);
            Assert.Contains("讀取雲端記錄成功！", play.Log);
            Assert.Equal(7, R.Diamond);
            Assert.Contains("MenuUI\n  VisibleRoot", play.Run("show MenuUI").Replace("\r", ""));
        }
        using (Play play = CloudOn(-1))
        {
            Assert.Equal(0, R.Diamond);
            Assert.Equal(R.JsonString, File.ReadAllText(Snapshot(play)));
            Assert.Contains("儲存雲端記錄成功！", play.Log);
        }
        using (Play play = CloudOn(0))
        {
            Assert.Equal(0, R.Diamond);
            Assert.Contains("雲端記錄資料一樣", play.Log);
            Assert.DoesNotContain("snapshot Record saved", play.Log);
            Assert.True(RecordMgr.Instance.IsGoogleSave);
        }
    }

    [Fact]
    public void CloudSaveTurnedOffInOptionsSignsOutAndIsNoLongerSaved()
    {
        using Play play = CloudOn(null);
        string saved = File.ReadAllText(Snapshot(play));
        play.Run("call OptionUI OnCloseGoogleSave", "wait 1");
        Assert.Contains("Google Play: signed out", play.Log);
        Assert.Contains("OffCircleObj", play.Run("show GoogleSaveObj"));
        Assert.False(RecordMgr.Instance.IsGoogleSave);
        RecordMgr.Instance.Diamond = 5;
        play.Run("key Escape", "wait 1", "key Escape", "wait 2");
        Assert.Contains("AdMob: interstitial shown", play.Log);
        Assert.Equal(saved, File.ReadAllText(Snapshot(play)));
    }

    [Fact]
    public void LeavingWithCloudSaveSavesThenShowsTheAdThenQuitsAfterOneSecond()
    {
        string dir = Dir(CloudOn(null));
        using Play play = new Play(dir);
        play.ClearLog();
        play.Run("key Escape");
        Assert.Contains("VisibleRoot", play.Run("show ExitGameUI"));
        Assert.Contains("VisibleRoot", play.Run("show LoadingUI"));
        play.Run("wait 0.5");
        Assert.DoesNotContain("VisibleRoot", play.Run("show LoadingUI"));
        Assert.Equal(R.JsonString, File.ReadAllText(Snapshot(play)));
        Assert.True(play.Log.IndexOf("儲存雲端記錄成功！") < play.Log.IndexOf("AdMob: interstitial shown"));
        Assert.False(Host.Quit);
        play.Run("wait 1");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void LeavingWithoutCloudSaveQuitsOnAnyKeyAfterTheAd()
    {
        using Play play = new Play();
        // while an interstitial is still loading, none is shown and the caller goes on at once
        bool closed = false;
        AdMgr.Instance.BgLoadAd();
        AdMgr.Instance.OpenIAd(() => closed = true);
        Assert.True(closed);
        Assert.DoesNotContain("AdMob: interstitial shown", play.Log);
        play.Run("key Escape", "wait 0.3");
        Assert.Contains("AdMob: interstitial shown", play.Log);
        Assert.False(File.Exists(Snapshot(play)));
        Assert.False(Host.Quit);
        play.Run("key Space");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void SaveConflictKeepsTheRecordWithTheHigherSerial()
    {
        string dir = Dir(CloudOn(null));
        foreach (int delta in new[] { 5, -5 })
        {
            using Play play = new Play(dir);
            string remote = Cloud(delta, 7);
            File.WriteAllText(Snapshot(play), remote);
            play.Run("key Escape", "wait 2");
            Assert.Contains("雲端存檔衝突: state=" + (delta > 0 ? -1 : 1), play.Log);
            Assert.Equal(delta > 0 ? remote : R.JsonString, File.ReadAllText(Snapshot(play)));
            Assert.True(Host.Quit);
        }
    }

    [Fact]
    public void StoreSellsForDiamondsAndLeavesPurchasesUnpaid()
    {
        using Play play = new Play();
        string box = play.Run("call MenuUI OnStore", "wait 1", "show MsgBoxUI");
        Assert.Contains(CStringData.GetString("MsgBox_Donate"), box);
        Assert.False(R.IsShowDonate);
        int words = R.CollectionList.Count;
        play.Run("call MsgBoxUI OnOk", "wait 0.5", "call StoreItem[0] Click", "wait 1", "call StoreItem[16] Click", "wait 1");
        Assert.Contains("Billing: purchase lolj.diamond.01 not paid", play.Log);
        Assert.Contains("Billing: purchase lolj.unlock.allcard not paid", play.Log);
        Assert.Equal(0, R.Diamond);
        Assert.False(R.IsUnlockAllCard);
        Assert.Equal(words, R.CollectionList.Count);
        Assert.Empty(R.StoreBuyHistoryList);
        RecordMgr.Instance.Diamond = 100;
        play.Run("call StoreItem[3] Click", "wait 1");
        Assert.Contains("DiamondLabel \"95\"", play.Run("show DiamondLabel"));
        Assert.Equal(3, R.Tip);
        play.Run("call StoreItem[5] Click", "call MsgBoxUI OnOk", "call MsgBoxUI OnOk", "wait 1");
        Assert.True(R.ChapInfo.HasChapData(2));
        play.Run("call StoreItem[13] Click", "call MsgBoxUI OnOk", "call MsgBoxUI OnOk", "wait 1");
        Assert.True(R.IsUnlockMixMode);
        play.Run("call StoreItem[13] Click", "call MsgBoxUI OnOk", "call MsgBoxUI OnOk", "wait 1");
        Assert.True(R.IsRemoveAdmob);
        Assert.Contains("AdMob: banner 1 destroyed", play.Log);
        Assert.Equal(5, R.Diamond);
        Assert.Equal(3, R.Tip);
    }

    [Fact]
    public void StoreListsItemsOnlyWhileTheyApply()
    {
        using Play play = Store(100);
        play.Run("call StoreItem[5] Click", "call MsgBoxUI OnOk", "call MsgBoxUI OnOk", "wait 1");
        Assert.StartsWith("Diamond_01,Diamond_02,Diamond_03,Tip_01,Tip_02,Unlockchap_2,Unlockchap_3", Items());
        StoreItem[] all = Object.FindObjectsOfType<StoreItem>();
        Assert.True(all[5].BuyBtn.enabled);
        Assert.False(all[6].BuyBtn.enabled);
        RecordMgr.Instance.IsUnlockMixMode = true;
        RecordMgr.Instance.IsRemoveAdmob = true;
        play.Run("key Escape", "wait 1", "call MenuUI OnStore", "wait 1");
        Assert.Equal("Diamond_01,Diamond_02,Diamond_03,Tip_01,Tip_02,"
            + string.Join(",", Enumerable.Range(2, 8).Select(i => "Unlockchap_" + i)) + ",UnlockAllCard", Items());
        Assert.DoesNotContain("VisibleRoot", play.Run("show MsgBoxUI"));
    }

    [Fact]
    public void PaidPurchasesAddThePackDiamondsAndUnlockAllCards()
    {
        AndroidInAppPurchaseManager.TestPaid = true;
        try
        {
            using Play play = Store(0);
            play.Run("call StoreItem[1] Click", "wait 1", "call StoreItem[16] Click", "wait 1");
            Assert.Equal(100, R.Diamond);
            Assert.True(R.IsUnlockAllCard);
            Assert.Equal(CCommonData.TextCount, R.CollectionList.Count);
            Assert.Equal(new[] { "lolj.diamond.02", "lolj.unlock.allcard" }, R.StoreBuyHistoryList.Select(h => h.Id));
            Assert.DoesNotContain("UnlockAllCard", Items());
        }
        finally
        {
            AndroidInAppPurchaseManager.TestPaid = false;
        }
    }

    [Fact]
    public void RemovedAdsShowNeitherInLevelsNorOnPause()
    {
        using Play play = new Play();
        RecordMgr.Instance.IsRemoveAdmob = true;
        play.Run("call MenuUI OnStartGame", "wait 1", "call SetLangUI OnNext",
            "wait 2", "call LevelTowerLvItem[0] Click \"Level (1)\"", "wait 2", "call LevelHelpUI OnBack", "wait 1");
        play.Run("call LevelStatusUI OnPause", "wait 1");
        Assert.DoesNotContain("AdMob: banner 1 shown", play.Log);
        Assert.DoesNotContain("AdMob: interstitial shown", play.Log);
    }
}
