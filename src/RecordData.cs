/*
 * Holds the player's whole save state. It is written as JSON to Save/Record.dat under
 * persistentDataPath, encrypted when RecordMgr asks for it. Load reads plain JSON, falling back to
 * decryption when parsing throws, and then runs _OnInit. _OnInit applies the daily donate reset,
 * picks a language and upgrades older record versions in steps, pulling legacy values from
 * PlayerPrefs. Sid grows with migrations, and GLoad and GSaveConflict compare it to decide which
 * of the local and cloud saves is newer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 記錄檔
/// </summary>
public class RecordData
{
    /// <summary>
    /// 狀態類型
    /// </summary>
    public enum StateEnum
    {
        /// <summary>
        /// 是否補償過鑽石
        /// </summary>
        CompensateDiamond,
    }

    /// <summary>
    /// 目錄位置
    /// </summary>
    private static string Dir
    {
        get
        {
            // Both paths are built from Application.persistentDataPath each time they are read;
            // Load and Save create the directory if needed.
            return Application.persistentDataPath + "/Save/";
        }
    }

    /// <summary>
    /// 檔案位置
    /// </summary>
    private static string FilePath
    {
        get
        {
            return Dir + "Record.dat";
        }
    }

    /// <summary>
    /// 記錄檔版號
    /// </summary>
    public static int VER = 7;
    /// <summary>
    /// 現在版號
    /// </summary>
    public int NowVer;
    /// <summary>
    /// 紀錄序列號
    /// </summary>
    public long Sid;
    /// <summary>
    /// 音效音量
    /// </summary>
    public float TotalVolume = 1.0f;
    /// <summary>
    /// 音樂音量
    /// </summary>
    public float BgMusic = 1.0f;
    /// <summary>
    /// 智力
    /// </summary>
    public int Diamond;
    /// <summary>
    /// 時間
    /// </summary>
    public int Tip;
    /// <summary>
    /// 金幣
    /// </summary>
    public int Score;

    /// <summary>
    /// 關卡
    /// </summary> 
    public int Lv;
    /// <summary>
    /// 語言
    /// </summary>
    public string Language = "hira";
    /// <summary>
    /// 商店購買歷史
    /// </summary>
    public List<CStoreBuyHistory> StoreBuyHistoryList = new List<CStoreBuyHistory>();
    /// <summary>
    /// 顯示關卡資訊
    /// </summary>
    public bool IsShowLevelHelp;
    /// <summary>
    /// 單色模式
    /// </summary>
    public bool IsMonochromeMode;
    /// <summary>
    /// 系統語言
    /// </summary>
    public ESysLanguage SysLanguage;
    /// <summary>
    /// 已經移除廣告
    /// </summary> 
    public bool IsRemoveAdmob;
    /// <summary>
    /// 已經初始化語言
    /// </summary>
    public bool IsInitLanguage;
    /// <summary>
    /// 是否解鎖混亂模式
    /// </summary> 
    public bool IsUnlockMixMode;
    /// <summary>
    /// 是否解鎖單色模式
    /// </summary> 
    public bool IsUnlockMonochromeMode;
    /// <summary>
    /// 是否解鎖所有牌堆
    /// </summary> 
    public bool IsUnlockAllCard;
    /// <summary>
    /// 已經顯示過支持畫面
    /// </summary> 
    public bool IsShowDonate;
    /// <summary>
    /// 上次顯示支持時間
    /// </summary>
    public long ShowDonateTicks;
    /// <summary>
    /// 退出遊戲顯示廣告類型
    /// </summary>
    public int ExitGameShowAdType;
    /// <summary>
    /// 第一次廣告分析
    /// </summary>
    public bool IsFirstAnalysis;
    /// <summary>
    /// 過關次數
    /// </summary>
    public int WinPassCount;
    /// <summary>
    /// 總遊戲時間
    /// </summary>
    public float TotalGameTime;
    /// <summary>
    /// 總獲得金幣
    /// </summary>
    public int GetTotalCoin;
    /// <summary>
    /// 總拍卡片數量
    /// </summary>
    public int CardCount;
    /// <summary>
    /// 總使用提示次數
    /// </summary>
    public int HintCount;
    /// <summary>
    /// 總失敗次數
    /// </summary>
    public int TotalLoseCount;
    /// <summary>
    /// 考試次數
    /// </summary>
    public int ExamCount;
    /// <summary>
    /// 總考試時間
    /// </summary>
    public float ExamTotalTime;
    /// <summary>
    /// 總正解數
    /// </summary>
    public int CorrectCount;
    /// <summary>
    /// 總錯誤數
    /// </summary>
    public int ErrorCount;
    /// <summary>
    /// 總全對次數
    /// </summary>
    public int AllCorrectCount;
    /// <summary>
    /// 總考試得分
    /// </summary>
    public int ExamTotalScore;
    /// <summary>
    /// 總測驗失敗次數
    /// </summary>
    public int ExamFailCount;
    /// <summary>
    /// 多種選擇正解
    /// </summary>
    public int MutiExamCorrectCount;
    /// <summary>
    /// 多種選擇錯誤
    /// </summary>
    public int MutiExamErrorCount;
    /// <summary>
    /// 收集物陣列
    /// </summary>
    public List<string> CollectionList = new List<string>();
    /// <summary>
    /// 新收集物
    /// </summary>
    public List<string> CollectionNewList = new List<string>();
    /// <summary>
    /// 上次章節
    /// </summary>
    public int LastChap = 1;
    /// <summary>
    /// 章節狀態索引
    /// </summary>
    [SerializeField]
    public MySerializableDictIntInt ChapStateDict = new MySerializableDictIntInt();
    /// <summary>
    /// 章節資料索引
    /// </summary>
    [SerializeField]
    public MySerializableDictIntString ChapDataDict = new MySerializableDictIntString();
    /// <summary>
    /// The attribute sits above the doc comment but still applies to the ChapInfo field.
    /// </summary>
    [SerializeField]
    /// <summary>
    /// 章節資訊
    /// </summary>
    public CChapInfo ChapInfo = new CChapInfo();
    /// <summary>
    /// 成就狀態
    /// </summary>
    public string AchievementStatus = string.Empty;
    /// <summary>
    /// 成就星星清單
    /// </summary> 
    public List<int> AchievementStarList = new List<int>();

    /// <summary>
    /// 狀態字典
    /// </summary>
    private Dictionary<StateEnum, int> mStateDict = new Dictionary<StateEnum, int>();

    /// <summary>
    /// The parameterless constructor is for JsonUtility and runs no initialisation; Load calls
    /// _OnInit after deserialising.
    /// </summary>
    public RecordData() { }

    public RecordData(bool isNew)
    {
        if (isNew)
        {
            this._OnInit();
        }
    }

    /// <summary>
    /// json 字串
    /// </summary>
    public string JsonString
    {
        get
        {
            // The JSON is pretty-printed; when IsSaveEncrypt is on, the whole string is passed
            // through MyStringApi.Encrypt.
            var json = JsonUtility.ToJson(this, true);
            if (RecordMgr.Instance.IsSaveEncrypt)
            {
                json = MyStringApi.Encrypt(json);
            }
            return json;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void _OnInit()
    {
        // A zero tick count means the record is new. Either that or a stored date other than today
        // turns the donate prompt on and stamps the current time, so it comes back at most once
        // per calendar day.
        if (this.ShowDonateTicks == 0)
        {
            this.IsShowDonate = true;
            this.ShowDonateTicks = DateTime.Now.Ticks;
        }
        else
        {
            var date = new DateTime(this.ShowDonateTicks);
            if (date.Date != DateTime.Now.Date)
            {
                this.IsShowDonate = true;
                this.ShowDonateTicks = DateTime.Now.Ticks;
            }
        }

        this._AutoLang();

        // The migration steps below run in order, and NowVer is stamped only at the end, so each
        // step is applied when the starting version is within its range. From version 4, only the
        // ≤5 and ≤6 steps run.
        if (this.NowVer == VER)
        {
            return;
        }
        switch (this.NowVer)
        {
            case 0:
                {
                    if (PlayerPrefs.HasKey("AreaLanguage"))
                    {
                        // The saved string must name an ESysLanguage member; Enum.Parse throws
                        // otherwise.
                        this.SysLanguage = (ESysLanguage)Enum.Parse(typeof(ESysLanguage), PlayerPrefs.GetString("AreaLanguage"));
                    }
                    if (PlayerPrefs.HasKey("OptionLanguage"))
                    {
                        this.Language = PlayerPrefs.GetString("OptionLanguage");
                    }
                    if (PlayerPrefs.HasKey("Remove_Admob"))
                    {
                        this.IsRemoveAdmob = true;
                    }
                }
                break;
        }
        // Values from legacy PlayerPrefs keys replace the record's fields, and the defaults apply
        // when a key is absent.
        if (this.NowVer <= 1)
        {
            this.TotalVolume = PlayerPrefs.GetFloat("MainVoice", 1.0f);
            this.BgMusic = PlayerPrefs.GetFloat("Music", 1.0f);
            this.Diamond = PlayerPrefs.GetInt("Diamond", 0);
            this.Tip = PlayerPrefs.GetInt("Tip", 0);
            this.Score = PlayerPrefs.GetInt("Score", 0);
            this.Lv = PlayerPrefs.GetInt("Lv", 0);
            this.WinPassCount = PlayerPrefs.GetInt("ＷinPassCount", 0);
            this.TotalGameTime = PlayerPrefs.GetFloat("TotalGameTime", 0);
            this.GetTotalCoin = PlayerPrefs.GetInt("GetTotalCoin", 0);
            this.CardCount = PlayerPrefs.GetInt("CardCount", 0);
            this.HintCount = PlayerPrefs.GetInt("HintCount", 0);
            this.TotalLoseCount = PlayerPrefs.GetInt("TotalloseCount", 0);
            this.AchievementStatus = PlayerPrefs.GetString("AchievementStatus", string.Empty);
            this.ExamCount = PlayerPrefs.GetInt("ExamCount", 0);
            this.ExamTotalTime = PlayerPrefs.GetFloat("ExamTotalTime", 0);
            this.CorrectCount = PlayerPrefs.GetInt("CorrectCount", 0);
            this.ErrorCount = PlayerPrefs.GetInt("ErrorCount", 0);
            this.AllCorrectCount = PlayerPrefs.GetInt("AllCorrectCount", 0);
            this.ExamTotalScore = PlayerPrefs.GetInt("ExamTotalScore", 0);
            this.ExamFailCount = PlayerPrefs.GetInt("ExamFailCount", 0);
            this.MutiExamCorrectCount = PlayerPrefs.GetInt("MutiExamCorrectCount", 0);
            this.MutiExamErrorCount = PlayerPrefs.GetInt("MutiExamErrorCount", 0);
        }
        if (this.NowVer <= 5)
        {
            // Each collection key found in PlayerPrefs is treated as owned, and a stored value of
            // 1 also marks it as new. The key "0" is skipped.
            var datalist = CCommonData.Data.CollectionList;
            foreach (var key in datalist)
            {
                if (key == "0" || !PlayerPrefs.HasKey(key))
                {
                    continue;
                }
                this.CollectionList.Add(key);
                if (PlayerPrefs.GetInt(key) == 1)
                {
                    this.CollectionNewList.Add(key);
                }
            }
        }
        // Runs only for records at versions 1–3 that have legacy chapter keys: it adds 3000
        // diamonds and sets the CompensateDiamond state for this session.
        if (this.NowVer > 0 && this.NowVer <= 3)
        {
            if (PlayerPrefs.HasKey("chap1") || PlayerPrefs.HasKey("chapData1"))
            {
                this.Sid++;
                this.Diamond += 3000;
                this.mStateDict[StateEnum.CompensateDiamond] = 1;
            }
        }
        if (this.NowVer <= 5)
        {
            this.Sid++;
            this.IsFirstAnalysis = !PlayerPrefs.HasKey("first_analysis");
            this.LastChap = PlayerPrefs.GetInt("lastchap", 1);
            // Chapter 1 state defaults to 1 so the first chapter exists when its legacy key is
            // absent.
            if (!this.ChapStateDict.ContainsKey(1))
            {
                this.ChapStateDict[1] = 1;
            }
            for (int chap = 1; chap <= CLevelData.MaxChapter; chap++)
            {
                var chapStateKey = "chap" + chap;
                if (!PlayerPrefs.HasKey(chapStateKey))
                {
                    continue;
                }
                this.ChapStateDict[chap] = PlayerPrefs.GetInt(chapStateKey);
            }
            for (int chap = 1; chap <= CLevelData.MaxChapter; chap++)
            {
                var chapDataKey = "chapData" + chap;
                if (!PlayerPrefs.HasKey(chapDataKey))
                {
                    continue;
                }
                this.ChapDataDict[chap] = PlayerPrefs.GetString(chapDataKey);
            }
        }
        // A fresh record (NowVer 0) gets Sid 3: +1 at the ≤5 step, +1 here and +1 when
        // _UpdateAchievement fills an empty list.
        if (this.NowVer <= 6)
        {
            this.Sid++;
            this._UpdateAchievement();
            this.ChapInfo.LastChap = this.LastChap;
            for (int chap = 1; chap <= CLevelData.MaxChapter; chap++)
            {
                if (!this.ChapStateDict.ContainsKey(chap))
                {
                    continue;
                }
                var chapData = this.ChapInfo.GetChapData(chap);
                if (chapData == null)
                {
                    chapData = this.ChapInfo.AddChapData(chap);
                }
                for (int lv = 1; lv <= this.ChapStateDict[chap]; lv++)
                {
                    if (lv > CLevelData.ChapMaxLvDict[chap])
                    {
                        break;
                    }
                    // Levels are added only below the stored chapter state. A state of 3 yields
                    // levels 1 and 2, and the result is capped at the chapter's maximum level.
                    if (!chapData.HasLvData(lv) && this.ChapStateDict[chap] > lv)
                    {
                        chapData.AddLvData(lv);
                    }
                }
            }
            for (int chap = 1; chap <= CLevelData.MaxChapter; chap++)
            {
                if (!this.ChapDataDict.ContainsKey(chap))
                {
                    continue;
                }
                // The legacy chapter string holds three '|' sections: comma-separated words, then
                // per-level clear flags, then per-level reward flags.
                var parts = this.ChapDataDict[chap].Split('|');
                var chapData = this.ChapInfo.GetChapData(chap);
                if (chapData == null)
                {
                    chapData = this.ChapInfo.AddChapData(chap);
                }
                var wordArr = parts[0].Split(',');
                foreach (var item in wordArr)
                {
                    chapData.AddWord(item);
                }
                var clearArr = parts[1].Split(',');
                // Flag i applies to level i+1, and the loop stops at the first level with no data.
                // Touched levels get PassNum 1, the lowest crown tier.
                for (int i = 0; i < clearArr.Length; i++)
                {
                    var lvData = chapData.GetLvData(i + 1);
                    if (lvData == null)
                    {
                        break;
                    }
                    lvData.IsClearStage = clearArr[i] == "1";
                    lvData.PassNum = 1;
                }
                var rewardArr = parts[2].Split(',');
                for (int i = 0; i < rewardArr.Length; i++)
                {
                    var lvData = chapData.GetLvData(i + 1);
                    if (lvData == null)
                    {
                        break;
                    }
                    lvData.IsGetRewardGold = rewardArr[i] == "1";
                    lvData.PassNum = 1;
                }
            }
            // Both legacy dictionaries are emptied once folded into ChapInfo.
            this.ChapStateDict.Clear();
            this.ChapDataDict.Clear();
        }
        // A fresh record (NowVer 0) skips the upgrade log.
        if (this.NowVer != 0)
        {
            Debug.Log("記錄檔版號更新成功！");
        }
        this.NowVer = VER;
    }

    /// <summary>
    /// 自動語言
    /// </summary>
    private void _AutoLang()
    {
        // Only an Auto setting is resolved: Simplified Chinese becomes CN, Traditional or generic
        // Chinese becomes TW, and every other language becomes EN.
        if (this.SysLanguage == ESysLanguage.Auto)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                    this.SysLanguage = ESysLanguage.CN;
                    break;
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    this.SysLanguage = ESysLanguage.TW;
                    break;
                default:
                    this.SysLanguage = ESysLanguage.EN;
                    break;
            }
        }
    }

    /// <summary>
    /// 更新成就
    /// </summary>
    private void _UpdateAchievement()
    {
        // An already populated star list is kept, and Sid is not bumped.
        if (this.AchievementStarList.Count != 0)
        {
            return;
        }
        if (this.AchievementStatus == string.Empty || this.AchievementStatus == null)
        {
            for (int type = 0; type < CAchievementData.MaxType; type++)
            {
                this.AchievementStarList.Add(0);
            }
            // After adding MaxType zeros, index 6 is removed, leaving MaxType − 1 entries.
            this.AchievementStarList.RemoveAt(6);
        }
        else
        {
            // The legacy status string is read as '|'-separated integers, with empty segments
            // skipped.
            this.AchievementStarList.AddRange(MyStringApi.SplitToIntArr(this.AchievementStatus, new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        }
        this.Sid++;
    }

    /// <summary>
    /// 檢查狀態
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public bool CheckState(StateEnum state)
    {
        // mStateDict is private and not marked for serialisation, so states set here are not
        // written to the save file.
        if (!this.mStateDict.ContainsKey(state))
        {
            return false;
        }
        switch (state)
        {
            case StateEnum.CompensateDiamond:
                return this.mStateDict[state] == 1;
        }
        return false;
    }

    /// <summary>
    /// 設定狀態
    /// </summary>
    /// <param name="state"></param>
    /// <param name="value"></param>
    public void SetState(StateEnum state, int value)
    {
        // Only CompensateDiamond is stored; other states are ignored.
        switch (state)
        {
            case StateEnum.CompensateDiamond:
                this.mStateDict[state] = value;
                break;
        }
    }

    /// <summary>
    /// 讀取記錄
    /// </summary>
    /// <returns></returns>
    public static RecordData Load()
    {
        if (!Directory.Exists(Dir))
        {
            Directory.CreateDirectory(Dir);
        }
        RecordData data = null;
        if (!File.Exists(FilePath))
        {
            data = new RecordData(true);
            Debug.Log("建立新記錄！");
        }
        else
        {
            var sr = new StreamReader(FilePath, Encoding.UTF8);
            var json = sr.ReadToEnd();
            sr.Close();
            // Plain JSON is tried first; if parsing throws, the text is decrypted and parsed
            // again.
            try
            {
                data = JsonUtility.FromJson<RecordData>(json);
                Debug.Log("讀取記錄成功！");
            }
            catch (Exception)
            {
                json = MyStringApi.Decrypt(json);
                data = JsonUtility.FromJson<RecordData>(json);
                Debug.Log("讀取加密記錄成功！");
            }
        }
        // _OnInit runs on both new and loaded records. For a new record it also ran in the
        // constructor, and this second pass returns early because NowVer already equals VER.
        data._OnInit();
        return data;
    }

    /// <summary>
    /// 儲存記錄
    /// </summary>
    public void Save()
    {
        if (!Directory.Exists(Dir))
        {
            Directory.CreateDirectory(Dir);
        }
        // The file is overwritten on each save, not appended to.
        var sw = new StreamWriter(FilePath, false, Encoding.UTF8);
        sw.Write(this.JsonString);
        sw.Close();
        // Diamond, Tip and the mix-mode unlock are also copied to PlayerPrefs, under keys ending
        // in VER, for example "Diamond7".
        PlayerPrefs.SetInt("Diamond" + VER, this.Diamond);
        PlayerPrefs.SetInt("Tip" + VER, this.Tip);
        PlayerPrefs.SetInt("IsUnlockMixMode" + VER, this.IsUnlockMixMode ? 1 : 0);
        Debug.Log(string.Format("儲存{0}記錄成功！", RecordMgr.Instance.IsSaveEncrypt ? "加密" : string.Empty));
    }

    /// <summary>
    /// 讀取雲端記錄
    /// </summary>
    /// <param name="stringData"></param>
    /// <returns></returns>
    public static int GLoad(string stringData)
    {
        // Returns -2 for no cloud data, 0 for the same Sid, -1 for an older cloud save and 1 for a
        // newer one; only the newer case replaces RecordMgr's RecData.
        if (stringData == null || stringData.Length == 0)
        {
            Debug.Log("沒有雲端記錄");
            return -2;
        }
        RecordData cloudData = null;
        try
        {
            cloudData = JsonUtility.FromJson<RecordData>(stringData);
            Debug.Log("讀取雲端記錄成功！");
        }
        catch (Exception)
        {
            stringData = MyStringApi.Decrypt(stringData);
            cloudData = JsonUtility.FromJson<RecordData>(stringData);
            Debug.Log("讀取雲端加密記錄成功！");
        }
        // The cloud copy is migrated before comparing, so any Sid increments from upgrading count
        // toward the result.
        cloudData._OnInit();
        var mgr = RecordMgr.Instance;
        if (cloudData.Sid == mgr.RecData.Sid)
        {
            Debug.Log("雲端記錄資料一樣");
            return 0;
        }
        else if (cloudData.Sid < mgr.RecData.Sid)
        {
            Debug.Log("雲端記錄比較舊");
            return -1;
        }
        else
        {
            mgr.RecData = cloudData;
            Debug.Log("雲端記錄比較新");
            return 1;
        }
    }

    /// <summary>
    /// 解決雲端存檔衝突
    /// </summary>
    /// <param name="stringData1"></param>
    /// <param name="stringData2"></param>
    /// <returns></returns>
    public static int GSaveConflict(string stringData1, string stringData2)
    {
        RecordData data1 = null;
        try
        {
            data1 = JsonUtility.FromJson<RecordData>(stringData1);
        }
        catch (Exception)
        {
            stringData1 = MyStringApi.Decrypt(stringData1);
            data1 = JsonUtility.FromJson<RecordData>(stringData1);
        }
        RecordData data2 = null;
        try
        {
            data2 = JsonUtility.FromJson<RecordData>(stringData2);
        }
        catch (Exception)
        {
            stringData2 = MyStringApi.Decrypt(stringData2);
            data2 = JsonUtility.FromJson<RecordData>(stringData2);
        }
        // Unlike GLoad, neither copy runs _OnInit, so raw Sid values are compared: 0 when equal,
        // -1 when the first is older, 1 when it is newer.
        if (data1.Sid == data2.Sid)
        {
            return 0;
        }
        else if (data1.Sid < data2.Sid)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}
