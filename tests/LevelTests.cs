using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Level jobs 6-10 and their rules. Tile i is PicBlockItem[i] at column i % 8, row i / 8 (border included);
// level 1-1 has its 8 tiles at 26-29 and 50-53, everything else blank, so any equal pair there links.
public class LevelTests
{
    // A new player who cleared the levels before lv of chapter chap (prepare: more of the record) starts it from the map.
    static Play Enter(int chap = 1, int lv = 1, Action prepare = null)
    {
        Play play = new Play();
        RecordMgr.GetChapData(chap, true);
        for (int i = 1; i < lv; i++)
        {
            RecordMgr.GetLvData(chap, i, true).IsClearStage = true;
        }
        Play.Record.LastChap = chap;
        prepare?.Invoke();
        play.Run("wait 1", "call MenuUI OnStartGame", "wait 1", "call SetLangUI OnSetLang WordBtn1", "call SetLangUI OnNext", "wait 2",
            "call LevelTowerLvItem[0] Click \"Level (" + lv + ")\"", "wait 2");
        Assert.Contains("Obj1", play.Run("show LevelHelpUI")); // a new player's first level opens the help
        play.Run("call LevelHelpUI OnBack");
        return play;
    }

    static PicBlockItem[] Tiles => LevelBlockUI.Instance.Grid.GetComponentsInChildren<PicBlockItem>();

    static string[] Words => Tiles.Select(t => t.SpriteName).Where(n => n != "空白" && n != "障礙").ToArray();

    static GlobalData Gd => GlobalData.Instance;

    static string Notes(Play play) => string.Join(",", Regex.Matches(play.Log, @"DoReMi\d").Select(m => m.Value));

    static void Tap(Play play, params int[] ids)
    {
        foreach (int i in ids)
        {
            play.Run($"call PicBlockItem[{i}] OnClick");
        }
    }

    // Deals sprite to the tiles ids as the board does: a word or special tile takes taps, a blank or an obstacle none.
    static void Put(string sprite, params int[] ids)
    {
        foreach (int i in ids)
        {
            if (sprite == "空白" || sprite == "障礙")
            {
                Tiles[i].SpriteName = sprite;
                Tiles[i].Collider.enabled = false;
            }
            else
            {
                Tiles[i].SetData(sprite, Tiles[i].Id);
            }
        }
    }

    // Taps the first two tiles with the same word; null when none is left.
    static int[] Link(Play play)
    {
        PicBlockItem[] t = Tiles;
        for (int a = 0; a < t.Length; a++)
        {
            for (int b = a + 1; b < t.Length; b++)
            {
                if (t[a].SpriteName.Contains('_') && t[a].SpriteName == t[b].SpriteName)
                {
                    Tap(play, a, b);
                    return new[] { a, b };
                }
            }
        }
        return null;
    }

    // True when no word inside the border has a blank between it and side d (0 up, 1 down, 2 left, 3 right).
    static bool Packed(int d)
    {
        PicBlockItem[] t = Tiles;
        int lines = d < 2 ? 6 : 8, cells = d < 2 ? 8 : 6;
        for (int line = 1; line <= lines; line++)
        {
            bool gap = false;
            for (int k = 1; k <= cells; k++)
            {
                int c = d % 2 == 0 ? k : cells + 1 - k;
                string n = t[d < 2 ? 8 * c + line : 8 * line + c].SpriteName;
                if (n.Contains('_') && gap) return false;
                gap |= n == "空白";
            }
        }
        return true;
    }

    static void Win(Play play)
    {
        while (Link(play) != null)
        {
        }
        play.Run("wait 1.5");
    }

    [Fact]
    public void PlayingLinksEqualWordsUntilTheClearedBoardWins()
    {
        using Play play = Enter();
        play.ClearLog();
        int[] p = Link(play);
        Assert.Equal(new[] { "空白", "空白" }, p.Select(i => Tiles[i].SpriteName));
        Assert.Equal(6, Words.Length);
        Assert.Matches(@"Play: (\w+)\nAudioSource.Play: \1\nAudioSource.Play: DoReMi0", play.Log);
        Assert.Contains("LineTx", play.Run("show Grid"));
        Assert.Contains("Combo [combo1]", play.Run("show ComboPanel"));
        Assert.Equal(10, Gd.Score);
        Win(play);
        Assert.Equal("DoReMi0,DoReMi1,DoReMi2,DoReMi3", Notes(play));
        Assert.Equal(70, Gd.Score);
        Assert.Equal(70, Play.Record.Score);
        Assert.Contains("GA event: 關卡 / 過關1-1 / 12001", play.Log);
        Assert.Contains("Part1", play.Run("show LevelWinUI"));
        Assert.DoesNotContain("VisibleRoot", play.Run("show LevelBlockUI"));
    }

    // The hint links a and a at 26, 27; the tile chosen before it (53) is let go, so the next tap (52) starts anew.
    [Fact]
    public void AHintSpendsATipToClearAPairAndNeedsOne()
    {
        using Play play = Enter();
        play.ClearLog();
        play.Run("call LevelStatusUI OnAutoLink");
        Assert.Equal(8, Words.Length);
        Assert.Equal(0, Play.Record.HintCount);
        Play.Record.Tip = 2;
        Put("hira_a", 26, 27);
        Put("hira_i", 28, 29, 50, 51, 52, 53);
        Tap(play, 53);
        Assert.Contains("TipLabel \"1\"", play.Run("call LevelStatusUI OnAutoLink", "show TipLabel"));
        Assert.Equal(new[] { "空白", "空白" }, new[] { 26, 27 }.Select(i => Tiles[i].SpriteName));
        Assert.Equal("DoReMi0", Notes(play));
        Assert.Equal(1, Play.Record.Tip);
        Assert.Equal(1, Play.Record.HintCount);
        Tap(play, 52);
        Assert.Equal(6, Words.Length);
    }

    [Fact]
    public void TimeRunsOutToALossWithRetryAndBack()
    {
        using Play play = Enter();
        play.ClearLog();
        play.Run("wait 50");
        Assert.DoesNotContain("Remain10sBg", play.Log);
        play.Run("wait 5");
        Assert.Contains("AudioSource.Play: Remain10sBg", play.Log);
        Assert.Contains("RedFlashObj", play.Run("show DesTime"));
        Assert.DoesNotContain("失敗", play.Log);
        play.Run("wait 10");
        Assert.Contains("GA event: 關卡 / 失敗1-1 / 13001", play.Log);
        Assert.Contains("VisibleRoot", play.Run("show LevelLoseUI"));
        Assert.DoesNotContain("VisibleRoot", play.Run("show LevelStatusUI"));
        Assert.Equal(1, Play.Record.TotalLoseCount);

        play.Run("call LevelLoseUI OnRetry", "wait 2");
        Assert.DoesNotContain("VisibleRoot", play.Run("show LevelHelpUI"));
        Assert.Contains("LevelLabel \"1\"", play.Run("show LevelStatusUI"));
        Assert.Equal(8, Words.Length);
        Assert.InRange(Gd.LevelRemainTime, 61.5f, 62.5f);
        play.Run("wait 70", "call LevelLoseUI OnBack", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Play.Record.TotalLoseCount);
    }

    [Fact]
    public void WinningOpensTheTreasureAndCollectsTheWord()
    {
        using Play play = Enter();
        Win(play);
        Assert.Contains("Treasure", play.Run("call LevelWinUI ChangePart", "wait 2", "show LevelWinUI"));
        Assert.Contains("DiamondLabel \"0\"\n    TipLabel \"0\"", play.Run("show LevelStatusUI"));
        play.Run("call LevelWinUI OnTreasureClick");
        // the rewards fly from the treasure to the bar, which counts them up and shows "+N"
        string bar = play.Run("wait 2.6", "show LevelStatusUI");
        Assert.Matches("DiamondLabel \"3\"\n    TipLabel \"1\"\n(.|\n)*DiamondPlusFx\n    Label \"3\"\n(.|\n)*TipPlusFx\n    Label \"1\"", bar);
        CLvData lv = RecordMgr.GetLvData(1, 1, false);
        string w = LevelWinUI.Instance.TeachingWord;
        Assert.Equal((3, 1, 1, 1), (Play.Record.Diamond, Play.Record.Tip, lv.PassNum, Play.Record.WinPassCount));
        Assert.True(lv.IsGetRewardGold && lv.IsClearStage);
        Assert.Contains(w, RecordMgr.GetChapData(1).ClearWordList);
        string part3 = play.Run("call LevelWinUI ChangePart", "wait 1", "call LevelWinUI ChangePart", "wait 1", "show LevelWinUI");
        Assert.Contains($"HiraWordSprite [hira_{w}]", part3);
        Assert.Contains($"KataWordSprite [kata_{w}]", part3);
        Assert.Contains("NewSpriteObj", part3);
        Assert.True(RecordMgr.IsNewWord(w));

        bar = play.Run("call LevelWinUI OnNext", "wait 2", "show LevelStatusUI");
        Assert.Equal((2, 2), (Gd.Lv, Play.Record.Lv));
        Assert.Contains("LevelLabel \"2\"\n    DiamondLabel \"3\"\n    TipLabel \"1\"", bar);
        Assert.Equal(8, Words.Count(n => n == "hira_e" || n == "hira_u"));
    }

    [Fact]
    public void PauseHelpStoreAndQuitInsideALevel()
    {
        using Play play = Enter();
        Assert.Contains("AdMob: banner 1 shown", play.Log);
        play.ClearLog();
        Assert.Contains("TotalVolumeSlider (1)\n    BgMusicSlider (1)", play.Run("call LevelStatusUI OnPause", "show LevelPauseUI"));
        Assert.Contains("AdMob: interstitial shown", play.Log);
        float t = Gd.LevelRemainTime;
        play.Run("wait 3", "set TotalVolumeSlider value 0.5", "call LevelPauseUI ChangeListener TotalVolumeSlider",
            "set BgMusicSlider value 0.3", "call LevelPauseUI ChangeMusic BgMusicSlider");
        Assert.Equal(t, Gd.LevelRemainTime);
        Assert.Equal((0.5f, 0.3f, 0.5f), (Play.Record.TotalVolume, Play.Record.BgMusic, AudioListener.volume));
        Assert.Equal(0.06f, SoundMgr.Instance.BgMusicAudio.volume, 4);
        play.Run("call LevelPauseUI OnBack");
        Assert.Equal(1f, Time.timeScale);

        string help = play.Run("call LevelStatusUI OnHelp", "show LevelHelpUI", "call LevelHelpUI OnStory02", "show LevelHelpUI",
            "call LevelHelpUI OnStory03", "show LevelHelpUI", "key Escape", "show LevelHelpUI");
        Assert.Matches(@"^(LevelHelpUI\n  VisibleRoot\n    Background\n    Obj\d\n){3}LevelHelpUI\n$", help);
        Assert.Equal(new[] { "1", "2", "3" }, Regex.Matches(help, @"Obj(\d)").Select(m => m.Groups[1].Value));
        Assert.Equal(1f, Time.timeScale);

        Play.Record.Diamond = 7;
        play.Run("call LevelStatusUI OnStore", "wait 1");
        Assert.True(Gd.OnStore);
        // the store's first opening also shows the support note over it, which Escape closes
        Assert.Contains("StoreUI takes no tap now", play.Run("call StoreUI OnBack"));
        Assert.Contains("DiamondLabel \"7\"", play.Run("key Escape", "wait 1", "call StoreUI OnBack", "wait 1", "show LevelStatusUI"));
        Assert.False(Gd.OnStore);

        Assert.Contains("VisibleRoot", play.Run("key Escape", "show LevelQuitUI"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("VisibleRoot", play.Run("key Escape", "show LevelQuitUI"));
        Assert.Equal(1f, Time.timeScale);
        play.Run("key Escape", "call LevelQuitUI OnOk", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    // The win that takes a chapter's last level reward shows the chapter's overview instead of the word.
    [Fact]
    public void AChapterWithAllRewardsTakenShowsTheOverviewOfItsWords()
    {
        using Play play = Enter(1, 1, () =>
        {
            for (int lv = 2; lv <= 10; lv++)
            {
                RecordMgr.GetLvData(1, lv, true).IsGetRewardGold = true;
            }
            RecordMgr.GetChapData(1).ClearWordList.AddRange(new[] { "u", "e", "u" });
        });
        Win(play);
        string view = play.Run("call LevelWinUI ChangePart", "wait 2", "call LevelWinUI OnTreasureClick", "call LevelWinUI ChangePart",
            "wait 1", "call LevelWinUI ChangePart", "wait 1", "show Part3_OverViewMode");
        string w = LevelWinUI.Instance.TeachingWord;
        Assert.Equal(new[] { "u", "e", w }, Regex.Matches(view, @"PicBlock \[hira_(\w+)\]").Select(m => m.Groups[1].Value));
        Assert.Contains("CountLabel \"1/46\"", view);
        Assert.DoesNotContain("Part3_NormalMode", play.Run("show LevelWinUI"));
    }

    // Level 2-9 rolls a side when it starts and, after each link, moves the tiles toward it; every side comes up.
    // Its rows 2, 3, 6, 7 are full (a hint finds a pair that links), so before a move the board is packed neither up
    // nor down but both left and right.
    [Fact]
    public void AMovingLevelPacksTheTilesTowardTheSideItRolled()
    {
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 40 && seen.Count < 4; i++)
        {
            using Play play = Enter(2, 9, () => Play.Record.Tip = 1);
            play.Run("call LevelStatusUI OnAutoLink", "wait 1");
            int[] sides = Enumerable.Range(0, 4).Where(Packed).ToArray();
            seen.Add(Assert.Single(sides.Any(d => d < 2) ? sides.Where(d => d < 2) : sides));
        }
        Assert.Equal(4, seen.Count);
    }

    // (3,3) can only go up and (4,5) only right: their one path turns three times; then a straight pair behind an obstacle.
    [Fact]
    public void PairsThatAreUnequalNeedThreeTurnsOrAreBlockedAreRefused()
    {
        using Play play = Enter();
        Put("hira_u", 27, 44);
        Put("障礙", 35, 36, 43);
        string other = Tiles[26].SpriteName;
        play.ClearLog();
        Tap(play, 26, 27, 44);
        Put("障礙", 45);
        Put("hira_u", 46);
        Tap(play, 46);
        Assert.Equal(new[] { other, "hira_u", "hira_u", "hira_u" }, new[] { 26, 27, 44, 46 }.Select(i => Tiles[i].SpriteName));
        Assert.Equal("", Notes(play));
        Put("空白", 45);
        Tap(play, 44);
        Assert.Equal(new[] { "hira_u", "空白", "空白" }, new[] { 27, 44, 46 }.Select(i => Tiles[i].SpriteName));
        Assert.Equal("DoReMi0", Notes(play));
    }

    // common_data: combo_time 3, TimeComboList 1,1,1.5.., ScoreComboList 0,5,10.., score_hit 10.
    [Fact]
    public void ALinkWithinComboTimeAddsTheComboScoreAndTime()
    {
        using Play play = Enter();
        play.Run("wait 10");
        play.ClearLog();
        float[] bonus = { 1f, 1f, 1.5f, 1f };
        int[] score = { 10, 25, 45, 55 };
        string[] pause = { "", "wait 2", "wait 3.5", "" };
        for (int i = 0; i < 4; i++)
        {
            float t = Gd.LevelRemainTime;
            Link(play);
            Assert.InRange(Gd.LevelRemainTime - t, bonus[i] - 0.15f, bonus[i] + 0.01f);
            Assert.Equal(score[i], Gd.Score);
            play.Run(pause[i]);
        }
        Assert.Equal("DoReMi0,DoReMi1,DoReMi2,DoReMi0", Notes(play));
        Assert.Equal(40, Gd.BaseScore);
    }

    // UnlockCrown 3: crown 1 below 3 passes, 2 below 6, then 3; time x1/.9/.8, rewards x crown, diamonds on the first clear only.
    [Fact]
    public void CrownsFromPassCountsScaleTimeAndRewards()
    {
        using Play play = Enter();
        int[] crown = { 1, 1, 1, 2, 2, 2, 3 };
        int tips = 0;
        for (int i = 0; i < 7; i++)
        {
            Assert.Equal(64f * new[] { 1f, 0.9f, 0.8f }[crown[i] - 1], LevelStatusUI.Instance.TimeBar.MaxTime, 3);
            Win(play);
            Assert.Equal((3 * crown[i], crown[i]), (LevelWinUI.Instance.RewardDiamond, LevelWinUI.Instance.RewardTips));
            play.Run("call LevelWinUI ChangePart", "wait 2", "call LevelWinUI OnTreasureClick");
            tips += crown[i];
            Assert.Equal((3, tips, i + 1), (Play.Record.Diamond, Play.Record.Tip, RecordMgr.GetLvData(1, 1, false).PassNum));
            play.Run(i < 6 ? "call LevelWinUI OnRetry" : "key Escape", "wait 2");
        }
        Assert.Equal("LevelGame", SceneManager.GetActiveScene().name);
        play.Run("call LevelWinUI ChangePart", "call LevelWinUI ChangePart", "wait 1", "key Escape", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    // Level 1-5 refills two empty places with one pair (a word or a special tile) every 20 s. Not every equal
    // pair links on its board, so a hint clears one.
    [Fact]
    public void ClearedPlacesComeBackOverTime()
    {
        using Play play = Enter(1, 5);
        int[] had = Enumerable.Range(0, 80).Where(i => Tiles[i].SpriteName != "空白").ToArray();
        Play.Record.Tip = 1;
        play.Run("call LevelStatusUI OnAutoLink", "wait 19");
        int[] p = had.Where(i => Tiles[i].SpriteName == "空白").ToArray();
        Assert.Equal(2, p.Length);
        play.Run("wait 1.5");
        Assert.Equal(16, Words.Length);
        Assert.Equal(Tiles[p[0]].SpriteName, Tiles[p[1]].SpriteName);
    }

    // Special tiles only come back at random, so they are put on never-used blank places (cleared ones take no tap).
    [Fact]
    public void SpecialTilesClearThreePairsMoveTheTilesAndShuffle()
    {
        using Play play = Enter();
        Put("三連消牌", 19, 20);
        play.ClearLog();
        Tap(play, 19, 20);
        play.Run("wait 2");
        Assert.Equal("DoReMi0,DoReMi1,DoReMi2,DoReMi3", Notes(play));
        Assert.Equal(2, Words.Length);
        Assert.Equal((0, 0), (Play.Record.Tip, Play.Record.HintCount));

        var rows = Enumerable.Range(0, 10).Select(y => Enumerable.Range(1, 6).Select(x => Tiles[8 * y + x].SpriteName).Where(n => n.Contains('_')).ToList()).ToList();
        Put("左方向牌", 11, 12);
        Tap(play, 11, 12);
        play.Run("wait 1");
        for (int y = 0; y < 10; y++)
        {
            Assert.Equal(rows[y].Concat(Enumerable.Repeat("空白", 6 - rows[y].Count)), Enumerable.Range(1, 6).Select(x => Tiles[8 * y + x].SpriteName));
        }

        string[] left = Words;
        Put("重置牌", 59, 60);
        Tap(play, 59, 60);
        play.Run("wait 0.7");
        Assert.True(LevelBlockUI.Instance.IsBusy);
        play.Run("wait 1");
        Assert.False(LevelBlockUI.Instance.IsBusy);
        Assert.Equal(left, Words);
    }

    // After the last free pair, u and e each have one tile walled in by obstacles (9, 14) and one free (65, 70).
    [Fact]
    public void ABoardWithNoMoveIsShuffledUntilOneLinks()
    {
        using Play play = Enter();
        Link(play);
        Link(play);
        Link(play);
        int[] last = Enumerable.Range(0, 80).Where(i => Tiles[i].SpriteName.Contains('_')).ToArray();
        Put("障礙", 1, 6, 8, 10, 13, 15, 17, 22);
        Put("hira_u", 9, 65);
        Put("hira_e", 14, 70);
        Tap(play, last);
        Assert.Equal("hira_e", Tiles[70].SpriteName);
        play.Run("wait 2.5");
        Assert.False(LevelBlockUI.Instance.IsBusy);
        Assert.Equal(Tiles[65].SpriteName, Tiles[70].SpriteName);
        Assert.Equal(new[] { "hira_e", "hira_e", "hira_u", "hira_u" }, Words.OrderBy(n => n));
    }
}
