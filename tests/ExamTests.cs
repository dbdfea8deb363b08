using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using Xunit;

public class ExamTests
{
    static RecordData R => RecordMgr.RData;

    /// <summary>A first run that reached chapter 1's level 10 (as starting that level records it) or collected
    /// 11 words, then the start again on its record.</summary>
    static Play Ready(bool words)
    {
        string dir;
        using (Play first = new Play())
        {
            if (words)
            {
                foreach (string w in "a i u e o ka ki ku ke ko sa".Split(' '))
                {
                    RecordMgr.AddWord(w);
                }
            }
            else
            {
                RecordMgr.GetLvData(1, 10, true);
            }
            dir = first.Dir;
        }
        return new Play(dir);
    }

    /// <summary>The last word heard (sounds such as Right or Error are capitalised).</summary>
    static string Heard(Play play) => Regex.Matches(play.Log, @"Play: ([a-z]+)\r?$", RegexOptions.Multiline).Last().Groups[1].Value;

    /// <summary>The words of the cards that show prints, in order.</summary>
    static List<string> Cards(string shown) => Regex.Matches(shown, @"Sprite \[\w+?_([a-z]+)\]").Select(m => m.Groups[1].Value).ToList();

    /// <summary>Taps the card of the word heard (or another one) in the one-player exam; the next question follows.</summary>
    static string Tap(Play play, bool right, string then = "wait 0.6")
    {
        string heard = Heard(play);
        List<string> cards = Cards(play.Run("show Exam_Panel"));
        Assert.Equal(4, cards.Count);
        int i = right ? cards.IndexOf(heard) : cards.FindIndex(c => c != heard);
        return play.Run("call Exam_Controller checkAns ExamBlock[" + i + "]", then);
    }

    /// <summary>Player 1 or 2 taps the card of the word heard (or the other one); the next question's cards
    /// take taps 1.5 s later.</summary>
    static void Duel(Play play, int player, bool right, string also = "")
    {
        int k = Cards(play.Run("show MutiExam_Player[0]")).IndexOf(Heard(play));
        play.Run("call MutiExam_Controller CheckAns MutiExam_Cards[" + (2 * player - 2 + (right ? k : 1 - k)) + "]", also, "wait 1.5");
    }

    static string Result(Play play) => play.Run("show ExamResult");

    [Fact]
    public void ChapterExamOfTenRightFastAnswersScoresFullMarks()
    {
        using Play play = Ready(false);
        play.Run("call MenuUI OnExam", "wait 1", "call chapExam1 OnClick", "wait 0.2");
        Assert.Equal("NewExamLevel_NGUI", SceneManager.GetActiveScene().name);
        Assert.Contains("StartTest", play.Log);
        List<string> heard = new List<string>();
        for (int q = 0; q < 10; q++)
        {
            heard.Add(Heard(play));
            Tap(play, true);
        }
        Assert.Equal(10, Regex.Matches(play.Log, "Play: Right").Count);
        Assert.Subset(new HashSet<string> { "a", "i", "u", "e", "o" }, heard.ToHashSet());
        Assert.Contains("遊戲結束進入結算模式", play.Log);
        Assert.Contains("14201 / 100", play.Log);
        Assert.Contains("14203 / 140", play.Log);
        string res = Result(play);
        foreach (string s in new[] { "Score: 1000", "Right: 10", "Wrong: 0", "Accuracy: 100%", "Average time: 0.14 s", "[教學中國女孩臉-開心]" })
        {
            Assert.Contains(s, res);
        }
        Assert.Equal(heard, Cards(res));
        Assert.Equal((1, 10, 0, 1, 1000, 0), (R.ExamCount, R.CorrectCount, R.ErrorCount, R.AllCorrectCount, R.ExamTotalScore, R.ExamFailCount));
        play.Run("call Exam_Controller backMenu", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("chapExam1", play.Run("show ExamTowerUI"));
    }

    [Fact]
    public void ExamScoresTenTimesWholeSecondsLeftAndCountsTimeOutsAsWrong()
    {
        using Play play = Ready(false);
        play.Run("call MenuUI OnExam", "wait 1", "call chapExam1 OnClick", "wait 0.2");
        // over 9 s left: +100, and the cards take no second tap on the same question
        Assert.Contains("error: ExamBlock takes no tap now", Tap(play, true, "call Exam_Controller checkAns ExamBlock[0]") + play.Run("wait 0.6"));
        play.Run("wait 3");
        Tap(play, true);        // 6.x s left: +60
        play.Run("wait 9.3");
        Tap(play, true);        // under 1 s left: +10
        Tap(play, false);
        Assert.Contains("Play: Error", play.Log);
        play.ClearLog();
        play.Run("wait 10.6");  // time out: wrong, 10 s
        Assert.Contains("TimeOver", play.Log);
        Tap(play, false);
        Tap(play, false);
        for (int q = 0; q < 3; q++)
        {
            Tap(play, true);
        }
        string res = Result(play);
        foreach (string s in new[] { "Score: 470", "Right: 6", "Wrong: 4", "Accuracy: 60%", "Average time: 2.37 s", "[教學中國女孩臉-傷心]" })
        {
            Assert.Contains(s, res);
        }
        Assert.Equal("圈4 圈4 圈4 叉叉 叉叉 叉叉 叉叉 圈4 圈4 圈4", string.Join(" ", Regex.Matches(res, @"Answer_Sprite \[(\S+)\]").Select(m => m.Groups[1].Value)));
        Assert.Equal((1, 6, 4, 0, 470, 1), (R.ExamCount, R.CorrectCount, R.ErrorCount, R.AllCorrectCount, R.ExamTotalScore, R.ExamFailCount));
        Assert.Equal(23.7f, R.ExamTotalTime, 0.01f);
    }

    // The menu's lock over the review exam takes its tap until 11 words are collected.
    [Fact]
    public void ReviewExamLockTakesItsTapUntilElevenWordsAreCollected()
    {
        using Play play = new Play();
        foreach (string w in "a i u e o ka ki ku ke ko".Split(' '))
        {
            RecordMgr.AddWord(w);
        }
        play.Run("call MenuUI OnOption", "wait 1", "call OptionUI OnBack", "wait 1");
        Assert.Contains("TotalExamBtn takes no tap now", play.Run("call MenuUI OnTotalExam"));
        RecordMgr.AddWord("sa");
        play.Run("call MenuUI OnOption", "wait 1", "call OptionUI OnBack", "wait 1", "call MenuUI OnTotalExam", "wait 0.2");
        Assert.Equal("NewExamLevel_NGUI", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReviewExamAsksTwentyWordsOfTheCollection()
    {
        using Play play = Ready(true);
        play.Run("call MenuUI OnTotalExam", "wait 0.2");
        HashSet<string> seen = new HashSet<string>();
        for (int q = 0; q < 20; q++)
        {
            seen.UnionWith(Cards(play.Run("show Exam_Panel")));
            Tap(play, q > 0);
        }
        Assert.Subset(new HashSet<string>(R.CollectionList), seen);
        Assert.True(seen.Count > 5);
        string res = Result(play);
        foreach (string s in new[] { "Score: 1900", "Right: 19", "Wrong: 1", "Accuracy: 95%", "Average time: 0.14 s" })
        {
            Assert.Contains(s, res);
        }
        Assert.Equal((1, 19, 1, 0, 1900, 0), (R.ExamCount, R.CorrectCount, R.ErrorCount, R.AllCorrectCount, R.ExamTotalScore, R.ExamFailCount));
        play.Run("call Exam_Controller backMenu", "wait 1");
        Assert.Contains("StartGameBtn", play.Run("show MenuUI"));
    }

    [Fact]
    public void TwoPlayerExamOfTenRightTapsWinsForPlayerOne()
    {
        using Play play = Ready(true);
        play.Run("call MenuUI OnTwoPlayerExam", "wait 4");
        Assert.Contains("15001", play.Log);
        for (int q = 0; q < 10; q++)
        {
            Assert.Equal(Cards(play.Run("show MutiExam_Player[0]")), Cards(play.Run("show MutiExam_Player[1]")));
            Duel(play, 1, true);
        }
        string res = play.Run("show Result_Panel");
        foreach (string s in new[] { "Score1 \"100\"", "Score2 \"0\"", "ResultIcon1 [win]", "ResultIcon2 [lose]" })
        {
            Assert.Contains(s, res);
        }
        Assert.Equal((10, 0), (R.MutiExamCorrectCount, R.MutiExamErrorCount));
        play.Run("call MutiExam_Controller BackMenu", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TwoPlayerWrongTapsTakeAwayTimeOutsMoveOnAndEqualScoresDraw()
    {
        using Play play = Ready(true);
        play.Run("call MenuUI OnTwoPlayerExam", "wait 4");
        Duel(play, 2, true);
        // the other player's tap on the same question is refused
        Duel(play, 1, false, "call MutiExam_Controller CheckAns MutiExam_Cards[2]");
        play.Run("wait 6.5");   // time out
        for (int q = 0; q < 7; q++)
        {
            Duel(play, 2, true);
        }
        string res = play.Run("show Result_Panel");
        foreach (string s in new[] { "Score1 \"-10\"", "Score2 \"80\"", "ResultIcon1 [lose]", "ResultIcon2 [win]" })
        {
            Assert.Contains(s, res);
        }
        Assert.Equal((8, 1), (R.MutiExamCorrectCount, R.MutiExamErrorCount));
        play.Run("call MutiExam_Controller Retry", "wait 4");
        for (int q = 0; q < 10; q++)
        {
            Duel(play, q % 2 + 1, q > 1);
        }
        res = play.Run("show Result_Panel");
        foreach (string s in new[] { "Score1 \"30\"", "Score2 \"30\"", "ResultIcon1 [draw字樣]", "ResultIcon2 [draw字樣]" })
        {
            Assert.Contains(s, res);
        }
    }

    // A card tapped says the word it shows now, not the one an earlier question left on it.
    [Fact]
    public void ACardSaysTheWordItShowsOnEveryQuestion()
    {
        using Play play = Ready(true);
        play.Run("call MenuUI OnTotalExam", "wait 0.2");
        HashSet<string> said = new HashSet<string>();
        for (int q = 0; q < 20 && said.Count < 2; q++)
        {
            play.Run("call ExamBlock[0] PlaySound");
            string word = Regex.Matches(play.Log, @"Play: \w+?_([a-z]+)\r?$", RegexOptions.Multiline).Last().Groups[1].Value;
            Assert.Equal(Cards(play.Run("show Exam_Panel"))[0], word);
            said.Add(word);
            Tap(play, true);
        }
        Assert.Equal(2, said.Count);
    }

    [Fact]
    public void EscapeLeavesAnExamCountingOnlyItsStart()
    {
        using Play play = Ready(true);
        play.Run("call MenuUI OnTotalExam", "wait 0.2");
        Tap(play, true);
        play.Run("key Escape", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("StartGameBtn", play.Run("show MenuUI"));
        Assert.Equal((1, 0, 0, 0), (R.ExamCount, R.CorrectCount, R.ErrorCount, R.ExamTotalScore));
        play.Run("call MenuUI OnTwoPlayerExam", "wait 4");
        Duel(play, 1, true);
        play.Run("key Escape", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("StartGameBtn", play.Run("show MenuUI"));
        Assert.Equal(0, GlobalData.Instance.Chap);
    }
}
