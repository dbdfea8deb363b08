using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 記錄管理器：讀取資料表與記錄檔，記錄變更即儲存 (序列號加一) 並檢查成就
/// </summary>
public class RecordMgr : MonoBehaviour
{
    #region Field
    public static RecordMgr Instance { get; private set; }

    /// <summary>
    /// 記錄檔是否加密
    /// </summary>
    public bool IsSaveEncrypt;

    private RecordData mRecData;
    /// <summary>
    /// 已顯示過的成就
    /// </summary>
    private List<string> mReachIdList = new List<string>();
    #endregion

    #region Property
    /// <summary>
    /// 使用中的記錄
    /// </summary>
    public static RecordData RData { get { return Instance.mRecData; } }

    /// <summary>
    /// 使用中的記錄 (雲端記錄較新時替換)
    /// </summary>
    public RecordData RecData
    {
        get { return mRecData; }
        set
        {
            mRecData = value;
            mRecData.Save();
            mReachIdList.Clear();
            _CheckAchievement(false);
        }
    }

    /// <summary>
    /// 是否使用雲端存檔 (裝置設定)
    /// </summary>
    public bool IsGoogleSave
    {
        get { return PlayerPrefs.GetInt("IsGoogleSave", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("IsGoogleSave", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public int Diamond { get { return RData.Diamond; } set { RData.Diamond = value; OnDataChange(); } }
    public int Tip { get { return RData.Tip; } set { RData.Tip = value; OnDataChange(); } }
    public int Score { get { return RData.Score; } set { RData.Score = value; OnDataChange(); } }
    public int Lv { get { return RData.Lv; } set { RData.Lv = value; OnDataChange(); } }
    public string Language { get { return RData.Language; } set { RData.Language = value; OnDataChange(); } }
    public ESysLanguage SysLanguage { get { return RData.SysLanguage; } set { RData.SysLanguage = value; OnDataChange(); } }
    public float TotalVolume { get { return RData.TotalVolume; } set { RData.TotalVolume = value; OnDataChange(); } }
    public float BgMusic { get { return RData.BgMusic; } set { RData.BgMusic = value; OnDataChange(); } }
    public int LastChap { get { return RData.ChapInfo.LastChap; } set { RData.ChapInfo.LastChap = value; OnDataChange(); } }
    public bool IsInitLanguage { get { return RData.IsInitLanguage; } set { RData.IsInitLanguage = value; OnDataChange(); } }
    public bool IsShowLevelHelp { get { return RData.IsShowLevelHelp; } set { RData.IsShowLevelHelp = value; OnDataChange(); } }
    public bool IsRemoveAdmob { get { return RData.IsRemoveAdmob; } set { RData.IsRemoveAdmob = value; OnDataChange(); } }
    public bool IsUnlockMixMode { get { return RData.IsUnlockMixMode; } set { RData.IsUnlockMixMode = value; OnDataChange(); } }
    public bool IsUnlockMonochromeMode { get { return RData.IsUnlockMonochromeMode; } set { RData.IsUnlockMonochromeMode = value; OnDataChange(); } }
    public bool IsMonochromeMode { get { return RData.IsMonochromeMode; } set { RData.IsMonochromeMode = value; OnDataChange(); } }
    public bool IsUnlockAllCard { get { return RData.IsUnlockAllCard; } set { RData.IsUnlockAllCard = value; OnDataChange(); } }
    public bool IsShowDonate { get { return RData.IsShowDonate; } set { RData.IsShowDonate = value; OnDataChange(); } }
    public bool IsFirstAnalysis { get { return RData.IsFirstAnalysis; } set { RData.IsFirstAnalysis = value; OnDataChange(); } }
    public int WinPassCount { get { return RData.WinPassCount; } set { RData.WinPassCount = value; OnDataChange(); } }
    public float TotalGameTime { get { return RData.TotalGameTime; } set { RData.TotalGameTime = value; OnDataChange(); } }
    public int GetTotalCoin { get { return RData.GetTotalCoin; } set { RData.GetTotalCoin = value; OnDataChange(); } }
    public int HintCount { get { return RData.HintCount; } set { RData.HintCount = value; OnDataChange(); } }
    public int TotalLoseCount { get { return RData.TotalLoseCount; } set { RData.TotalLoseCount = value; OnDataChange(); } }
    public int ExamCount { get { return RData.ExamCount; } set { RData.ExamCount = value; OnDataChange(); } }
    public float ExamTotalTime { get { return RData.ExamTotalTime; } set { RData.ExamTotalTime = value; OnDataChange(); } }
    public int CorrectCount { get { return RData.CorrectCount; } set { RData.CorrectCount = value; OnDataChange(); } }
    public int ErrorCount { get { return RData.ErrorCount; } set { RData.ErrorCount = value; OnDataChange(); } }
    public int AllCorrectCount { get { return RData.AllCorrectCount; } set { RData.AllCorrectCount = value; OnDataChange(); } }
    public int ExamTotalScore { get { return RData.ExamTotalScore; } set { RData.ExamTotalScore = value; OnDataChange(); } }
    public int ExamFailCount { get { return RData.ExamFailCount; } set { RData.ExamFailCount = value; OnDataChange(); } }
    public int MutiExamCorrectCount { get { return RData.MutiExamCorrectCount; } set { RData.MutiExamCorrectCount = value; OnDataChange(); } }
    public int MutiExamErrorCount { get { return RData.MutiExamErrorCount; } set { RData.MutiExamErrorCount = value; OnDataChange(); } }
    #endregion

    #region Unity API
    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);

        // 資料表
        CStringData.LoadFile();
        CSyllabaryData.LoadFile();
        CLevelData.LoadFile();
        CCommonData.LoadFile();
        CShopData.LoadFile();
        CAchievementData.LoadFile();
        CAnalyticsData.LoadFile();
        CExamData.LoadFile();

        // 記錄
        RecData = RecordData.Load();
    }
    #endregion

    #region Static
    /// <summary>
    /// 記錄變更：序列號加一、儲存、檢查成就
    /// </summary>
    public static void OnDataChange()
    {
        RData.Sid++;
        RData.Save();
        Instance._CheckAchievement(true);
    }

    public static CChapData GetChapData(int chap, bool create = false)
    {
        var chapInfo = RData.ChapInfo;
        var chapData = chapInfo.GetChapData(chap);
        if (chapData == null && create)
        {
            chapData = chapInfo.AddChapData(chap);
            OnDataChange();
        }
        return chapData;
    }

    public static CLvData GetLvData(int chap, int lv, bool create)
    {
        var chapData = GetChapData(chap, create);
        if (chapData == null)
        {
            return null;
        }
        var lvData = chapData.GetLvData(lv);
        if (lvData == null && create)
        {
            lvData = chapData.AddLvData(lv);
            OnDataChange();
        }
        return lvData;
    }

    /// <summary>
    /// 是否已收集 (單字或圖名皆可)；isCheckAllCard 時，已購買解鎖所有牌堆也算
    /// </summary>
    public static bool HasWord(string word, bool isCheckAllCard = true)
    {
        return (isCheckAllCard && RData.IsUnlockAllCard) || RData.CollectionList.Contains(new CWord(word).Word);
    }

    /// <summary>
    /// 是否為新收集
    /// </summary>
    public static bool IsNewWord(string word, bool isCheckAllCard = true)
    {
        return HasWord(word, isCheckAllCard) && RData.CollectionNewList.Contains(new CWord(word).Word);
    }

    public static void AddWord(string word, bool isNew = false)
    {
        var w = new CWord(word).Word;
        if (!RData.CollectionList.Contains(w))
        {
            RData.CollectionList.Add(w);
        }
        if (isNew && !RData.CollectionNewList.Contains(w))
        {
            RData.CollectionNewList.Add(w);
        }
        OnDataChange();
    }

    public static void DelNewWord(string word)
    {
        RData.CollectionNewList.Remove(new CWord(word).Word);
        OnDataChange();
    }

    public static bool HasNewWord()
    {
        return RData.CollectionNewList.Count > 0;
    }

    /// <summary>
    /// 解鎖所有牌堆：圖鑑的所有單字都收集
    /// </summary>
    public static void UnlockAllWord()
    {
        foreach (var w in CCommonData.Data.CollectionList)
        {
            if (w != "0" && !RData.CollectionList.Contains(w))
            {
                RData.CollectionList.Add(w);
            }
        }
        OnDataChange();
    }
    #endregion

    #region Public
    public void Save()
    {
        mRecData.Save();
    }

    /// <summary>
    /// 新增商店購買紀錄 (同一項目只留最後一次)
    /// </summary>
    public void AddStoreHistory(string sku)
    {
        var list = mRecData.StoreBuyHistoryList;
        list.RemoveAll(d => { return d.Id == sku; });
        list.Add(new CStoreBuyHistory(sku));
        OnDataChange();
    }

    /// <summary>
    /// 成就數值
    /// </summary>
    public int GetAchievementValue(int type)
    {
        switch (type)
        {
            case 1: return mRecData.WinPassCount;
            case 2: return mRecData.CollectionList.Count;
            case 3: return mRecData.HintCount;
            case 4: return mRecData.ExamCount;
            case 5: return mRecData.AllCorrectCount;
            case 6: return mRecData.GetTotalCoin;
        }
        return 0;
    }
    #endregion

    #region Private
    /// <summary>
    /// 檢查成就：下一顆星的目標達到且未顯示過時顯示 (星星索引同 AchievementUI，拿掉第 7 類)
    /// </summary>
    private void _CheckAchievement(bool isShow)
    {
        var starList = mRecData.AchievementStarList;
        int idx = 0;
        for (int i = 0; i < CAchievementData.MaxType; i++)
        {
            if (i == 6)
            {
                continue;
            }
            int starNum = starList[idx++];
            if (starNum >= 5)
            {
                continue;
            }
            var data = CAchievementData.GetTypeList(i + 1)[starNum];
            if (GetAchievementValue(data.type) < data.parament || mReachIdList.Contains(data.id))
            {
                continue;
            }
            mReachIdList.Add(data.id);
            if (isShow)
            {
                AchievementReachUI.Instance.Show(data);
            }
        }
    }
    #endregion
}
