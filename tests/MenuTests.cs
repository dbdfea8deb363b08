using System;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static RecordMgr R => RecordMgr.Instance;

    // A data folder holding an older game's PlayerPrefs lines (key, type, value) and, if given, a Record.dat.
    static string Old(string record, params string[] prefs)
    {
        string dir = Path.Combine(Path.GetTempPath(), "kana-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Save"));
        File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
        if (record != null)
        {
            File.WriteAllText(Path.Combine(dir, "Save", "Record.dat"), record);
        }
        return dir;
    }

    static string RecordFile(Play play) => File.ReadAllText(Path.Combine(play.Dir, "Save", "Record.dat"));

    [Fact]
    public void RecordIsSavedEncodedAndReadOnTheNextStart()
    {
        using Play play = new Play();
        Assert.Contains("建立新記錄！", play.Log);
        Assert.Equal(1, Assert.Single(RecordMgr.RData.ChapInfo.ChapDataList).Chap);
        R.Diamond = 7;
        Assert.Contains("\"Diamond\": 7,", MyStringApi.Decrypt(RecordFile(play)));
        using Play again = new Play(play.Dir);
        Assert.Contains("讀取加密記錄成功！", again.Log);
        Assert.Equal(7, R.Diamond);
    }

    [Fact]
    public void PlainRecordIsReadAndOnlyVersion3OrOlderIsCompensated()
    {
        using Play play = new Play(Old("{\"NowVer\":4,\"Diamond\":2}", "chap1\ti\t3"));
        Assert.Contains("讀取記錄成功！", play.Log);
        Assert.Equal(2, R.Diamond);
        Assert.DoesNotContain("TextLabel", play.Run("show MsgBoxUI"));
        R.IsSaveEncrypt = false;
        R.Diamond = 8;
        Assert.StartsWith("{", RecordFile(play));
        using Play again = new Play(play.Dir);
        Assert.Contains("讀取記錄成功！", again.Log);
        Assert.Equal(8, R.Diamond);
    }

    [Fact]
    public void OldPlayerPrefsRecordIsBroughtOver()
    {
        using Play play = new Play(Old(null, "AreaLanguage\ts\tCN", "OptionLanguage\ts\tkata", "Remove_Admob\ti\t1",
            "MainVoice\tf\t0.25", "Music\tf\t0.5", "Diamond\ti\t12", "Tip\ti\t3", "ＷinPassCount\ti\t4",
            "AchievementStatus\ts\t1|2|0|0|0|0", "a\ti\t1", "ka\ti\t0", "chap1\ti\t3", "chapData1\ts\ta,i|1,0|1,1", "chap2\ti\t1"));
        RecordData d = RecordMgr.RData;
        Assert.Equal((12, 3, 0.25f, 0.5f, "kata", ESysLanguage.CN, true, 4), (d.Diamond, d.Tip, d.TotalVolume, d.BgMusic, d.Language, d.SysLanguage, d.IsRemoveAdmob, d.WinPassCount));
        Assert.Equal(new[] { "a", "ka" }, d.CollectionList);
        Assert.Equal(new[] { "a" }, d.CollectionNewList);
        Assert.Equal(new[] { 1, 2, 0, 0, 0, 0 }, d.AchievementStarList);
        CChapData c1 = RecordMgr.GetChapData(1);
        Assert.Equal(new[] { "a", "i" }, c1.ClearWordList);
        Assert.Equal(2, c1.LvDataList.Count);
        Assert.True(c1.GetLvData(1).IsClearStage && !c1.GetLvData(2).IsClearStage && c1.GetLvData(2).IsGetRewardGold);
        Assert.Equal(1, RecordMgr.GetChapData(2).NowMaxLv);
        Assert.Equal(7, d.NowVer);
    }

    [Fact]
    public void MenuShowsVersionNewWordMarkAndExamLocks()
    {
        using Play play = new Play(Old(null, "a\ti\t1"));
        string menu = play.Run("show MenuUI");
        foreach (string s in new[] { "VersionLabel \"Ver 1.0.0\"", "GalleryNewIcon", " ExamBlock\n", "TotalExamBlock", "TwoPlayerExamBlock" })
        {
            Assert.Contains(s, menu);
        }
    }

    [Fact]
    public void MenuShowsTheCompensationMessageOnce()
    {
        using Play play = new Play(Old("{\"NowVer\":3}", "chap1\ti\t3"));
        Assert.Equal(3000, R.Diamond);
        Assert.Contains("PageLabel \"1/2\"", play.Run("show MsgBoxUI"));
        Assert.Contains("3000 diamonds", play.Run("call MsgBoxUI OnNext", "show MsgBoxUI"));
        Assert.DoesNotContain("TextLabel", play.Run("call MsgBoxUI OnNext", "wait 1", "show MsgBoxUI"));
        Assert.False(RecordMgr.RData.CheckState(RecordData.StateEnum.CompensateDiamond));
    }

    [Fact]
    public void LearningModeChoosesKanaAndUnlocksMixedModeForDiamonds()
    {
        using Play play = new Play();
        play.Run("call MenuUI OnStartGame", "call SetLangUI OnSetLang WordBtn2");
        Assert.Equal("kata", R.Language);
        Assert.Contains("\"Unlock the mixed mode for 30 diamonds?\"", play.Run("call SetLangUI OnSetLang WordBtn3", "show MsgBoxUI"));
        string fail = play.Run("call MsgBoxUI OnOk", "show MsgBoxUI");
        Assert.True(fail.Contains("StoreBtn") && fail.Contains("AdBtn") && fail.Contains("CloseBtn") && !fail.Contains("OkBtn"));
        R.Diamond = 30;
        play.Run("call MsgBoxUI OnClose", "wait 0.5", "call SetLangUI OnSetLang WordBtn3", "call MsgBoxUI OnOk");
        Assert.Contains("Mixed mode unlocked!", play.Run("show MsgBoxUI"));
        Assert.True(R.Diamond == 0 && R.IsUnlockMixMode);
        Assert.DoesNotContain("LockObj", play.Run("call MsgBoxUI OnOk", "wait 0.5", "call SetLangUI OnSetLang WordBtn3", "show SetLangUI"));
        Assert.Equal("hira+kata", R.Language);
        play.Run("call SetLangUI OnNext", "wait 1");
        Assert.True(R.IsInitLanguage && LevelTowerUI.Instance.Visible);
    }

    [Fact]
    public void LevelMapUnlocksChapter2ForDiamondsAndStartsALevel()
    {
        using Play play = new Play();
        string map = play.Run("call MenuUI OnStartGame", "call SetLangUI OnNext", "wait 1", "show LevelTowerUI");
        Assert.True(map.Contains("\"1~10\"") && map.Contains("ChapLabel \"2\""));
        R.Diamond = 25;
        string ask = play.Run("call LevelTowerChapItem PressUnlock", "show MsgBoxUI");
        Assert.Contains("\"Unlock chapter 2 for 10 diamonds?\"", ask);
        Assert.Contains("[hira_ka]\n      ChapSprite [hira_ki]\n      ChapSprite [hira_ku]\n      ChapSprite [hira_ke]\n      ChapSprite [hira_ko]", ask);
        Assert.Contains("\"Chapter 2 unlocked!\"", play.Run("call MsgBoxUI OnOk", "show MsgBoxUI"));
        map = play.Run("call MsgBoxUI OnOk", "wait 1", "show LevelTowerUI");
        Assert.True(map.Contains("\"2~10\"") && map.Contains("DiamondLabel \"15\"") && R.Diamond == 15);
        play.Run("call LevelTowerLvItem Click \"Level (1)\"", "wait 1");
        Assert.Equal(("LevelGame", 11), (SceneManager.GetActiveScene().name, R.Lv));
    }

    // Short of diamonds, the box offers the store and a rewarded ad; the diamond it brings shows on the map at once.
    [Fact]
    public void ChapterUnlockNeedsItsFullCostAndAWatchedAdAddsADiamond()
    {
        using Play play = new Play();
        play.Run("call MenuUI OnStartGame", "call SetLangUI OnNext", "wait 1");
        R.Diamond = 9;
        Assert.Contains("StoreBtn", play.Run("call LevelTowerChapItem PressUnlock", "call MsgBoxUI OnOk", "show MsgBoxUI"));
        Assert.True(R.Diamond == 9 && RecordMgr.GetChapData(2) == null);
        string map = play.Run("call MsgBoxUI OnAd", "wait 1", "show LevelTowerUI");
        Assert.Contains("AdMob: rewarded video shown", play.Log);
        Assert.Equal(10, R.Diamond);
        Assert.Matches("DiamondLabel \"10\"\n(.|\n)*GoldPlus\n        Label01 \" \\+ 1\"", map);
    }

    [Fact]
    public void ExamMapOpensAChapterExamOnceItsLevel10IsReached()
    {
        using Play play = new Play(Old(null, "chap1\ti\t11"));
        Assert.DoesNotContain(" ExamBlock\n", play.Run("show MenuUI"));
        string map = play.Run("call MenuUI OnExam", "wait 1", "show ExamTowerUI");
        Assert.Contains("chapExam2\n        Block\n        Locker", map);
        Assert.Contains("chapExam1\n        Item\n          Chap_number \"Chapter 1 exam\"", map);
        Assert.DoesNotContain("chapExam3", map);
        play.Run("call chapExam1 OnClick", "wait 1");
        Assert.Equal("NewExamLevel_NGUI", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GalleryClearsNewMarkAndUnlocksACardForDiamonds()
    {
        string[] words = { "a\ti\t1", "i\ti\t0", "u\ti\t0", "e\ti\t0", "o\ti\t0", "ka\ti\t0", "ki\ti\t0", "ku\ti\t0", "ke\ti\t0", "ko\ti\t0" };
        using Play play = new Play(Old(null, words));
        Assert.Contains("[hira_a]\n  NewIcon", play.Run("call MenuUI OnGallery", "wait 1", "show GalleryItem[0]"));
        Assert.DoesNotContain("NewIcon", play.Run("call GalleryItem[0] OnClick", "show GalleryItem[0]"));
        Assert.Empty(RecordMgr.RData.CollectionNewList);
        Assert.Contains("\"Unlock this card for 5 diamonds?\"", play.Run("call GalleryItem[10] OnClick", "show MsgBoxUI"));
        R.Diamond = 20;
        string g = play.Run("call MsgBoxUI OnOk", "show GalleryUI");
        foreach (string s in new[] { "\"11/46\"", "\"さ\"", "\"サ\"", "\"Reading: sa\"", "GalleryItem [hira_sa]" })
        {
            Assert.Contains(s, g);
        }
        Assert.Equal(15, R.Diamond);
        string menu = play.Run("call GalleryUI OnBack", "wait 1", "show MenuUI");
        Assert.True(!menu.Contains("GalleryNewIcon") && !menu.Contains("TotalExamBlock") && !menu.Contains("TwoPlayerExamBlock") && menu.Contains(" ExamBlock\n"));
    }

    [Fact]
    public void AchievementReachedShowsPopUpAndClaimGivesStarAndDiamond()
    {
        using Play play = new Play(Old(null, "a\ti\t0", "i\ti\t0", "u\ti\t0", "e\ti\t0"));
        play.Run("call MenuUI OnGallery", "wait 1");
        R.Diamond = 5;
        play.Run("call GalleryItem[4] OnClick", "call MsgBoxUI OnOk");
        Assert.Contains("TextLabel \"Collect 5 words\"", play.Run("show AchievementReachUI"));
        string rows = play.Run("call GalleryUI OnBack", "wait 1", "call MenuUI OnAchievement", "wait 1", "show AchievementUI");
        Assert.True(rows.Contains("AchievementItem_6") && !rows.Contains("AchievementItem_7"));
        play.Run("call AchievementItem_2 Click_UnLockMode", "wait 2");
        Assert.Equal((1, 1), (R.Diamond, RecordMgr.RData.AchievementStarList[1]));
        Assert.Contains("\"Collect 15 words\"", play.Run("show AchievementItem_2"));
    }

    [Fact]
    public void OptionsSetModeVolumeLanguageMonochromeAndCredits()
    {
        using Play play = new Play();
        play.Run("call MenuUI OnOption", "wait 1", "call OptionUI OnChangeTeachWord Word2_Button", "wait 1");
        Assert.Equal(("kata", "Menu"), (R.Language, SceneManager.GetActiveScene().name));
        play.Run("call MenuUI OnOption", "wait 1", "set TotalVolumeSlider value 0.5", "call OptionUI OnChangeTotalVolume TotalVolumeSlider");
        Assert.Equal(0.5f, R.TotalVolume);
        play.Run("call OptionUI OnOpenLangUI", "call OptionUI OnChangeLang CnSprite", "wait 1", "call MenuUI OnOption", "wait 1");
        Assert.Contains("LangBtnSprite [簡體中文]", play.Run("show OptionUI"));
        R.Diamond = 20;
        Assert.Contains("\"要花 20 颗钻石解锁单色模式吗？\"", play.Run("call OptionUI OnMonochromeColor", "show MsgBoxUI"));
        play.Run("call MsgBoxUI OnOk");
        Assert.True(R.Diamond == 0 && R.IsUnlockMonochromeMode && R.IsMonochromeMode);
        play.Run("call MsgBoxUI OnOk", "wait 1", "call MenuUI OnOption", "wait 1", "call OptionUI OnCredit", "wait 1");
        Assert.True(OptionCreditUI.Instance.Visible && !OptionUI.Instance.Visible);
        play.Run("key Escape", "wait 1");
        Assert.True(OptionUI.Instance.Visible && !OptionCreditUI.Instance.Visible);
    }
}
