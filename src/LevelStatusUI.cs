/*
 * Drives the in-level status bar and routes pause, store, help, quit, win, lose, retry and scene
 * changes. Showing the bar runs _OnOpen, which refreshes the chapter, level, diamond and tip
 * labels. Only on its first call per instance does _OnOpen also start the music, size the time bar
 * and start the StartCounting countdown; hiding the bar stops coroutines and invokes. HideUI and
 * ShowUI bracket the pause, store and help overlays: HideUI freezes Time.timeScale and adds the
 * time played to RecordMgr.TotalGameTime, while ShowUI resumes and restarts GlobalData.GameTimer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class LevelStatusUI : BaseUI
{
 
    static public LevelStatusUI Instance
    {
        get;
        private set;
    }
 
    public DesTime TimeBar;
    public UILabel ChapLabel;
    public UILabel LevelLabel;
    public UILabel DiamondLabel;
    public GameObject DiamondPlusFxPrefab;
    public GameObject DiamondPlusFxParent;
    public UILabel TipLabel;
    public GameObject TipPlusFxPrefab;
    public GameObject TipPlusFxParent;
 
    /// <summary>
    /// Set on the first open only. Later opens, such as the one from OnBackGame, skip the music,
    /// time bar and countdown setup and only refresh the labels.
    /// </summary>
    bool mIsInit;
    CLevelData mLvData;
    AudioClip mNowAc;
    /// <summary>
    /// Set once by WintheGame; it makes OnQuit and any later WintheGame call return at once.
    /// </summary>
    bool mIsWin;
 
    /// <summary>
    /// Showing resets Alpha to 1, because HideUI may have left it at 0. Hiding runs _OnClose, which
    /// stops the countdown coroutine and any pending Invoke.
    /// </summary>
    override public bool Visible
    {
        get
        {
            return VisibleRoot.activeSelf;
        }
        set
        {
            VisibleRoot.SetActive(value);
            InputMgr.Instance.UpdateLayer(gameObject, value);
            if (value)
            {
                Alpha = 1;
                _OnOpen();
            }
            else
            {
                _OnClose();
            }
        }
    }
 
    /// <summary>
    /// HideUI fades the panel through this alpha instead of deactivating it, so the object and its
    /// coroutine stay alive while an overlay is open.
    /// </summary>
    public float Alpha
    {
        get
        {
            return VisibleRoot.GetComponent<UIPanel>().alpha;
        }
        set
        {
            VisibleRoot.GetComponent<UIPanel>().alpha = value;
        }
    }
 
    void Awake()
    {
        Instance = this; 
    }
 
    // Use this for initialization
    void Start () {
        InputMgr.Instance.RegEscKeyUp(gameObject, OnQuit);
    }
 
    void OnDestroy()
    {
        AdMgr.Instance.HideBAd();
    }
 
 
    void _OnOpen()
    {
        AdMgr.Instance.ShowBAd();
 
        RecordMgr data = RecordMgr.Instance;
        GlobalData gd = GlobalData.Instance;
 
        mLvData = CLevelData.GetLevel(GlobalData.Instance.Lv);
 
        if (!mIsInit)
        {
            mIsInit = true;
            RewardAdmob.Instance.Admob();
 
            SoundMgr snd = SoundMgr.Instance;
            snd.SetBgMusicPercent(0.2f);
            snd.SetBgMusic(ResourceMgr.Instance.NormalBgClip);
 
            // This is the saved per-level record, and its MaxTimeP scales the level's base time:
            // Time 60 with MaxTimeP 1.5 gives a 90-second bar.
            CLvData lvData = RecordMgr.GetLvData(mLvData.Chapter, mLvData.LevelOrder, false);
 
            Time.timeScale = 1.0f;
            TimeBar.MaxTime = mLvData.Time * lvData.MaxTimeP;
            TimeBar.gameObject.SetActive(true);
 
            StartCoroutine("StartCounting");
        }
 
        ChapLabel.text = gd.Chap.ToString();
        LevelLabel.text = gd.LvCount.ToString();
        DiamondLabel.text = data.Diamond.ToString();
        TipLabel.text = data.Tip.ToString();
    }
 
    void _OnClose()
    {
        CancelInvoke();
        StopAllCoroutines();
        AdMgr.Instance.HideBAd();
    }
 
 
    public void OnQuit()
    {
        // Ignored while the panel is hidden or after a win, so Escape cannot open the quit dialog
        // over the win panel.
        if (!Visible || mIsWin)
        {
            return;
        }
 
    
        Time.timeScale = 0;
        // Adds the play time since GameTimer: with GameTimer 10 and Time.time 40, it adds 30.
        // Cancelling calls ShowUI, which restarts GameTimer, so time spent in the dialog is not
        // counted.
        RecordMgr.Instance.TotalGameTime += (Time.time - GlobalData.Instance.GameTimer);
        
        LevelQuitUI.Instance.Open(() =>
        {
            OnBackMenu();
        }, () =>
        {
            // 右鍵繼續按下執行的動作
            ShowUI();  
        });   
    }
 
    /// <summary>
    /// On the first visit only (IsShowLevelHelp false), it sets the flag and shows this panel and
    /// the block board. Every call then resumes play through ShowUI.
    /// </summary>
    public void OnBackGame()
    {
        RecordMgr data = RecordMgr.Instance;
        if (!data.IsShowLevelHelp)
        {
            data.IsShowLevelHelp = true;
            Visible = true;
            LevelBlockUI.Instance.Visible = true;
        }
        ShowUI();
    }
 
    public void OnPause()
    {
        GlobalData gd = GlobalData.Instance;
        if (gd.GameEnd)
        {
            return;
        }
        HideUI();
        LevelPauseUI.Instance.Open(() =>
        {
            // 暫停介面返回時的動作
            ShowUI();    
        });
        GaMgr.Instance.SendAnalytics("16001", 0);
    }
 
    public void OnStore()
    {
        HideUI();
        StoreUI.Instance.Open(() =>
        {
            DiamondLabel.text = RecordMgr.Instance.Diamond.ToString();
            OnUpdateTip();
            // 商店關閉時的動作
             ShowUI();  
        });
    }
 
    public void OnAutoLink()
    {
        LevelBlockUI.Instance.OnAutoLink();
    }
 
    public void OnUpdateTip()
    {
        TipLabel.text = RecordMgr.Instance.Tip.ToString();
    }
    
 
    public void OnHelp()
    {
        HideUI();
        LevelHelpUI.Instance.Open(() =>
        {
            // 遊戲說明回來的動作
            ShowUI(); 
        });
    
    }
 
    public void OnBackMenu()
    {
        // Time.timeScale is global, so it is reset before leaving a scene that OnQuit may have
        // paused.
        Time.timeScale = 1;
        RecordMgr data = RecordMgr.Instance;
        data.Lv = 1;        // 確保數據安全
        data.Score = 0;
 
        GlobalData gd = GlobalData.Instance;
        gd.Load = false;
        gd.ContinueGame = false;
        gd.BaseScore = 0;
        gd.Score = 0;
 
        Resources.UnloadUnusedAssets();
        GaMgr.Instance.LogScreen("選單介面");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        
        gd.Jump = false;
    }
 
    public void OnNextGame()
    {
        GlobalData gd = GlobalData.Instance;
     
        // 最後一關, 回到主選單
        if (gd.LevelLength == gd.Lv)
        {
            gd.Load = false;
            gd.ContinueGame = false;
            Resources.UnloadUnusedAssets();
            GaMgr.Instance.LogScreen("選單介面");
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        }
        else
        {
            RecordMgr data = RecordMgr.Instance;
            data.Lv = gd.Lv + 1;
 
            gd.Load = true;
            gd.ContinueGame = false;
            Resources.UnloadUnusedAssets();
            GaMgr.Instance.LogScreen("關卡介面");
            UnityEngine.SceneManagement.SceneManager.LoadScene("LevelGame");
        }
    }
 
    public void RetryAgainGame()
    {
        GlobalData gd = GlobalData.Instance;
        // LosetheGame and LevelWinUI.OnTreasureClick each raise LvCount by one; this takes one
        // back before the same Lv is reloaded.
        gd.LvCount--;
 
        RecordMgr data = RecordMgr.Instance;
        data.Lv = gd.Lv;
 
        gd.Load = true;
        gd.ContinueGame = true;
        
        Resources.UnloadUnusedAssets();
        Invoke("Delay", 0.0f);
    }
 
 
    /// <summary>
    /// Undoes HideUI. It resumes time, restarts GameTimer so the hidden span is never added to
    /// TotalGameTime, and shows this panel and the board.
    /// </summary>
    public void ShowUI()
    {
        Time.timeScale = 1.0f;
        GlobalData gd = GlobalData.Instance;
        gd.GameTimer = Time.time;
 
        Alpha = 1;
        LevelBlockUI.Instance.ShowUI();
    }
 
    public void HideUI()
    {
        Time.timeScale = 0;
 
        RecordMgr data = RecordMgr.Instance;
        GlobalData gd = GlobalData.Instance;
        data.TotalGameTime += (Time.time - gd.GameTimer);
 
        Alpha = 0;
        LevelBlockUI.Instance.HideUI();
    }
 
    /// <summary>
    /// Ticks every 0.1 s of scaled time, so it halts while Time.timeScale is 0. Each tick removes
    /// 0.1 s unless the store is open or the board is busy. Example: 0.05 left becomes -0.05, which
    /// sets GameEnd and calls LosetheGame, and the loop then exits.
    /// </summary>
    IEnumerator StartCounting()
    {
        GlobalData gd = GlobalData.Instance;
        LevelBlockUI lvBlockUI = LevelBlockUI.Instance;
        do {
 
            // 商店開啟或local block在消除時會暫停計時
            if (!gd.OnStore && !lvBlockUI.IsBusy)
            {
                gd.LevelRemainTime -= 0.1f;
            }
 
            if (gd.LevelRemainTime <= 0)
            {
                gd.GameEnd = true;
                LosetheGame();
            }
            else if(gd.LevelRemainTime > mLvData.Time)
            {
                // Keeps the remaining time at or below the level's base Time: 65 drops to 60 when
                // Time is 60.
                gd.LevelRemainTime = mLvData.Time;
            }
            yield return new WaitForSeconds(0.1f);
        } while (gd.GameEnd == false);
    }
 
 
    public void NormalSound()
    {
        mNowAc = ResourceMgr.Instance.NormalBgClip;
 
        SoundMgr snd = SoundMgr.Instance;
        snd.SetBgMusicPercent(0.2f);
        snd.SetBgMusic(mNowAc);
 
    }
 
    public void WarningSound()
    {
        SoundMgr snd = SoundMgr.Instance;
        ResourceMgr res = ResourceMgr.Instance;
        if (snd.BgMusicAudio.clip != res.Remain10sBgClip)
        {
            mNowAc = ResourceMgr.Instance.Remain10sBgClip;
            snd.SetBgMusicPercent(0.75f);
            snd.SetBgMusic(mNowAc);
        }
 
        
    }
 
    /// <summary>
    /// Builds the event id from a win or lose prefix plus the level padded to three digits. Lv 7
    /// after a win gives "12007", Lv 42 after a loss gives "13042", and Lv 150 after a win gives
    /// "12150".
    /// </summary>
    void _SendPassGameEvent()
    {
        string result = string.Empty;
        if (mIsWin)
        {
            result = "12";
        }
        else
        {
            result = "13";
        }
 
        GlobalData gd = GlobalData.Instance;
        
        if(gd.Lv < 100)
        {
            result += "0";
 
            if(gd.Lv < 10)
            {
                result += "0";
            }
        }
 
        GaMgr.Instance.SendAnalytics(result + gd.Lv, 1);
    }
 
    public void Delay()
    {
        GaMgr.Instance.LogScreen("關卡介面");
        UnityEngine.SceneManagement.SceneManager.LoadScene("LevelGame"); 
    }
 
 
    public void BackLevelMenu()
    {
        RecordMgr data = RecordMgr.Instance;
        data.Lv = 1;        // 確保數據安全
        data.Score = 0;
 
        Resources.UnloadUnusedAssets();
        GaMgr.Instance.LogScreen("選單介面");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }
 
 
    public void Plus_Gold(GameObject temp_Fx)
    {
        GameObject fxObj = NGUITools.AddChild(DiamondPlusFxParent, DiamondPlusFxPrefab);
        fxObj.GetComponentInChildren<UILabel>().text = LevelWinUI.Instance.RewardDiamond.ToString();
        DiamondLabel.text = RecordMgr.Instance.Diamond.ToString();
        DiamondLabel.GetComponent<TweenScale>().PlayForward();
    }
    public void Plus_Tip(GameObject temp_Fx)
    {
        Time.timeScale = 1.0f;
        GameObject fxObj = NGUITools.AddChild(TipPlusFxParent, TipPlusFxPrefab);
        fxObj.GetComponentInChildren<UILabel>().text = LevelWinUI.Instance.RewardTips.ToString();
        TipLabel.text = RecordMgr.Instance.Tip.ToString();
        TipLabel.GetComponent<TweenScale>().PlayForward();
    }
 
 
 
 
    public void LosetheGame()
    {
        // The loss is reported and counted before the panels swap. Hiding this panel runs
        // _OnClose, which stops the countdown coroutine that called this method.
        _SendPassGameEvent();
 
        RecordMgr data = RecordMgr.Instance;
        data.TotalLoseCount++;
 
        GlobalData gd = GlobalData.Instance;
        gd.LvCount++;
 
        LevelBlockUI.Instance.Visible = false;
        Visible = false;
        TimeBar.RedFlashObj.SetActive(false);
 
        LevelLoseUI.Instance.Visible = true;
        data.TotalGameTime += (Time.time - gd.GameTimer);
    }
 
 
 
    public void WintheGame()
    {
        if (mIsWin)
        {
            return;
        }
        mIsWin = true;
        _SendPassGameEvent();
 
        LevelWinUI winUI = LevelWinUI.Instance;
        CLvData lvData = RecordMgr.GetLvData(mLvData.Chapter, mLvData.LevelOrder, false);
        // Each reward is the level's base value times the record's CrownValue, so 5 diamonds at
        // CrownValue 3 give 15. The rewards are only set here; LevelWinUI.OnTreasureClick pays
        // them out.
        winUI.RewardDiamond = mLvData.RewardDiamond * lvData.CrownValue;
        winUI.RewardTips = mLvData.RewardHint * lvData.CrownValue;
        winUI.Visible = true;
 
        RecordMgr data = RecordMgr.Instance;
        GlobalData gd = GlobalData.Instance;
        data.Score = gd.Score;
 
        // This panel stays visible; LevelWinUI.ChangePart hides it when it moves to the last win
        // panel.
        LevelBlockUI.Instance.Visible = false;
        TimeBar.RedFlashObj.SetActive(false);
        Resources.UnloadUnusedAssets();
 
        data.TotalGameTime += (Time.time - gd.GameTimer);
 
 
    }
 
}
