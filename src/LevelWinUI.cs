/*
 * Plays the level-won sequence across three panels. In Part1, SetWinFx reveals labels and effects
 * one step per call. Part2 shows a treasure that pays out diamonds and tips when clicked or when a
 * timer fires. Part3 shows the taught word, or an overview for a chapter whose rewards are all
 * collected. ChangePart advances mPartCount from 0 to 2 and swaps panels through the DelayTime
 * coroutine. LevelStatusUI sets RewardDiamond and RewardTips before showing this panel, and
 * Time.timeScale goes up to 5 to hurry animations and back to 1 at each panel change.
 */
using UnityEngine;
using System.Collections;
 
public class LevelWinUI : BaseUI
{
 
    static public LevelWinUI Instance
    {
        get;
        private set;
    }
 
    public GameObject FxCamera;
 
    [Header("面板1")]
    public GameObject Part1;
    public GameObject Fx_Panels;
    public GameObject[] WinFX_PreFabs;
    public GameObject[] Labels;
    public NumberSet ChapNs;
    public NumberSet LevelNs;
 
    public GameObject TreasureFx;
    public GameObject Treasure;
    public GameObject TreasureTop;
    public GameObject TreasureBody;
    public GameObject Gold_PreFab;
    public GameObject Tip_PreFab;
 
    [Header("面板2")]
    public GameObject Part2;
    public GameObject TreasureGoldFxPrefab;
    public GameObject TreasureHintFxPrefab;
    public GameObject TreasureLight;
 
    [Header("面板3")]
    public GameObject Part3_NormalMode;
    public UISprite HiraWordSprite;
    public UILabel HiraWordLabel;
    public UISprite KataWordSprite;
    public UILabel KataWordLabel;
    public UILabel TeachWordLabel;
    public GameObject NewSpriteObj;
    public UISprite WordInfoSprite;
 
    public GameObject Part3_OverViewMode;
    public GameObject stamp;
 
    /// <summary>
    /// In Part2, the first ChangePart sets this and runs time at 5x; the next call, or
    /// AutoChangePart, moves on to Part3.
    /// </summary>
    bool mSpeedUp;
    GameObject mNowObj;
    GameObject mNextObj;
    /// <summary>
    /// It is 0 while Part1 shows, 1 in Part2 and 2 in Part3; OnBack acts only at 2.
    /// </summary>
    int mPartCount; //==== 執行面板順序
    /// <summary>
    /// Starts at -1, before the first label, and SetWinFx advances it one step per call.
    /// </summary>
    int mWinFxIdx = -1;
    int mChapNum;
    /// <summary>
    /// Ids of pending timers, where 0 means none. mTreasureSndTimerId returns to 0 once the
    /// treasure sound has played, and ChangePart checks it before playing that sound early.
    /// </summary>
    int mOpenTreasureTimerId;
    int mTreasureSndTimerId;
 
    override public bool Visible
    {
        get { return VisibleRoot.activeSelf; }
        set
        {
            VisibleRoot.SetActive(value);
            InputMgr.Instance.UpdateLayer(gameObject, value);
 
            if (value)
            {
                _OnOpen();
            }
        }
    }
 
    public int RewardDiamond { get; set; }
    public int RewardTips { get; set; }
    public string TeachingWord { get; set; }
 
    
    void Awake()
    {
        Instance = this; 
    }
 
    // Use this for initialization
    public void Start () {
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
    }
 
    void _OnOpen()
    {
        SoundMgr snd = SoundMgr.Instance;
        ResourceMgr res = ResourceMgr.Instance;
 
 
        snd.SetBgMusicPercent(0.2f);
        snd.SetBgMusic(res.NormalBgClip);
 
        RecordMgr.Instance.WinPassCount++;
        // Computed once per open; it is nonzero only when this level closes a chapter.
        mChapNum = _GetClearedChap();
        GlobalData gd = GlobalData.Instance;
        ChapNs.NumSet(gd.Chap);
        LevelNs.NumSet(CLevelData.GetLevel(gd.Lv).LevelOrder);
    }
 
 
    /// <summary>
    /// Each call performs one step. From -1 it shows label 0. Steps 0 and 1 spawn that step's
    /// effect at its label and advance the index. In a normal level they then show the next label,
    /// and step 2 adds a last effect. When a chapter is cleared, step 0 shows the chapter number on
    /// Labels[3], step 1 shows the stamp, and step 2 does nothing. The method needs at least four
    /// Labels and three WinFX_PreFabs.
    /// </summary>
    public void SetWinFx()
    {
        switch (mWinFxIdx)
        {
            case -1:
                mWinFxIdx += 1;
                Labels[mWinFxIdx].SetActive(true);
                break;
            case 0:
                //Part1---------fx_0001 || chap
                if (mChapNum == 0)
                {
                    GameObject fx = NGUITools.AddChild(Fx_Panels, WinFX_PreFabs[mWinFxIdx]);
                    fx.transform.localScale = new Vector3(1, 1, 1);
                    fx.transform.localPosition = Labels[mWinFxIdx].transform.localPosition;
                    mWinFxIdx += 1;
                    Labels[mWinFxIdx].SetActive(true);
                }
                else //==== 當chap改變OR第一次開啟
                {
                    GameObject fx = NGUITools.AddChild(Fx_Panels, WinFX_PreFabs[mWinFxIdx]);
                    fx.transform.localScale = new Vector3(1, 1, 1);
                    fx.transform.localPosition = Labels[mWinFxIdx].transform.localPosition;
                    mWinFxIdx += 1;
                    successChap();
                }
                
                break;
            case 1:
                //Part1---------reward
                if (mChapNum == 0)
                {
                    GameObject fx = NGUITools.AddChild(Fx_Panels, WinFX_PreFabs[mWinFxIdx]);
                    fx.transform.localScale = new Vector3(1, 1, 1);
                    fx.transform.localPosition = Labels[mWinFxIdx].transform.localPosition;
                    mWinFxIdx += 1;
                    Labels[mWinFxIdx].SetActive(true);
                }
                else
                {
                    GameObject fx = NGUITools.AddChild(Fx_Panels, WinFX_PreFabs[mWinFxIdx]);
                    fx.transform.localScale = new Vector3(1, 1, 1);
                    fx.transform.localPosition = Labels[mWinFxIdx].transform.localPosition;
                    mWinFxIdx += 1;
                    stamp.SetActive(true);
                }
                break;
            case 2:
                //Part1---------level || chap
                if (mChapNum == 0)
                {
                    GameObject fx = NGUITools.AddChild(Fx_Panels, WinFX_PreFabs[mWinFxIdx]);
                    fx.transform.localScale = new Vector3(1, 1, 1);
                    fx.transform.localPosition = Labels[mWinFxIdx].transform.localPosition;
                    mWinFxIdx += 1;
                }
                break;
        }
    }
 
    public void ChangePart()
    {
        GlobalData gd = GlobalData.Instance;
        TimerMgr timerMgr = TimerMgr.Instance;
 
        switch (mPartCount)
        {
            case 0: //Part1換Part2
                mNowObj = Part1;
                mNextObj = Part2;
                mPartCount += 1;
                // Part1 fades out after 1.5 s of scaled time. Unless the treasure is clicked
                // first, the timer made below calls OnTreasureClick after 3 s.
                StartCoroutine("DelayTime", 1.5f);
                Time.timeScale = 1.0f;
 
                if (gd.IsDebug && gd.IsAutoPlay)
                {
                    gd.AutoPractice(OnTreasureClick, gd.AutoPlayDelayTime + 1.5f);
                }
                else
                {
                    mOpenTreasureTimerId = timerMgr.CreateTimer(OnTreasureClick, 3.0f);
                }
 
                break;
            
            case 1:
                if (!mSpeedUp)
                {
                    mSpeedUp = true;
                    // Drops this component's auto-registered timers, including the pending
                    // treasure sound and effect spawns. If the sound was still pending, it plays
                    // at once instead.
                    timerMgr.DelAutoRegTimer(this);
                    if (mTreasureSndTimerId != 0)
                    {
                        SoundMgr.Instance.PlaySound(ResourceMgr.Instance.TreasureClip);
                    }
                    Time.timeScale = 5.0f;
                }
                else //面板2 換Level/Map/OverView介面
                {
                    FxCamera.SetActive(false);
                    Time.timeScale = 1.0f;
                    // A chapter whose rewards are all collected goes to the overview panel instead
                    // of the word panel.
                    bool isOverView = RecordMgr.GetChapData(gd.Chap, false).IsAllReward; //=== 判定此chapx有無讀過結束面板
                    // The word is saved the first time it is met, and the new marker appears only
                    // when the word panel will show.
                    if (!RecordMgr.HasWord(TeachingWord, false))
                    {
                        if (!isOverView)
                        {
                            NewSpriteObj.SetActive(true);
                        }
                        RecordMgr.AddWord(TeachingWord, true);
                    }
 
                    if (!isOverView)
                    {
                        CWord word = new CWord(TeachingWord);
                        CSyllabaryData syllabary = CSyllabaryData.GetData(word.Word);
                        HiraWordSprite.spriteName = word.HiraSprite;
                        HiraWordLabel.text = syllabary.Hiragana;
                        KataWordSprite.spriteName = word.KataSprite;
                        KataWordLabel.text = syllabary.Katakana;
                        TeachWordLabel.text = CStringData.GetString(word.Word);
                        WordInfoSprite.spriteName = word.AutoGetSprite(0);
 
                        LevelStatusUI.Instance.Visible = false;
                        mNowObj = Part2;
                        mNextObj = Part3_NormalMode;
                        mPartCount += 1;
                        StartCoroutine("DelayTime", 0f);
                    }
                    else
                    {
                        LevelStatusUI.Instance.Visible = false;
                        mNowObj = Part2;
                        mNextObj = Part3_OverViewMode;
                        mPartCount += 1;
                        StartCoroutine("DelayTime", 0f);
                    }
                    gd.AutoPractice(OnNext, -1);
                }
 
                break;
        }
    }
 
    /// <summary>
    /// Diamonds are paid once per level, guarded by IsGetRewardGold, while tips are paid on every
    /// win. Both spawn one effect per unit after 1.5 s.
    /// </summary>
    public void OnTreasureClick()
    {
        TimerMgr timerMgr = TimerMgr.Instance;
        // Cancels the 3 s auto-open timer, so a click and the timer cannot both open the treasure.
        timerMgr.DelTimer(mOpenTreasureTimerId);
        mOpenTreasureTimerId = 0;
        
        RecordMgr data = RecordMgr.Instance;
        GlobalData gd = GlobalData.Instance;
 
        CChapData cd = RecordMgr.GetChapData(gd.Chap, true);
        CLvData lvData = RecordMgr.GetLvData(gd.Chap, gd.LvCount, true);
 
        if (!lvData.IsGetRewardGold)
        {
            NGUITools.AddChild(Fx_Panels, Gold_PreFab);
            data.Diamond += RewardDiamond;
            lvData.IsGetRewardGold = true;
            lvData.IsClearStage = true;
 
            _ShowTreasureGoldFx(1.5f, RewardDiamond);
            data.GetTotalCoin += RewardDiamond;
        }
        
        data.Tip += RewardTips;
 
        NGUITools.AddChild(Fx_Panels, Tip_PreFab);
        _ShowTreasureHintFx(1.5f, RewardTips);
 
        Invoke("closeTreasureLight", 3f);
 
        gd.LvCount++;
        lvData.PassNum++;
        // PassNum is capped at 99, so a level at 99 goes to 100 and back to 99.
        if(lvData.PassNum > 99)
        {
            lvData.PassNum = 99;
        }
        cd.AddWord(TeachingWord);
        data.Score = gd.Score;
 
        TreasureTop.GetComponent<Animator>().SetTrigger("Start");
        TreasureBody.GetComponent<Animator>().SetTrigger("Start");
 
        // The sound timer clears its own id when it fires, which tells ChangePart whether the
        // sound has already played.
        mTreasureSndTimerId = timerMgr.CreateAutoRegTimer(this, () =>
        {
            mTreasureSndTimerId = 0;
            SoundMgr.Instance.PlaySound(ResourceMgr.Instance.TreasureClip);
        }, 1f);
        // After 4 s, the panel moves on by itself through AutoChangePart.
        Invoke("AutoChangePart", 4.0f);
 
        // The treasure's collider is disabled after the first opening, and Part2's collider is
        // enabled in its place.
        Treasure.GetComponent<BoxCollider>().enabled = false;
        Part2.GetComponent<BoxCollider>().enabled = true;
        RecordMgr.OnDataChange();
    }
 
    public void ShowCharacter()
    {
        OnPlayWord();
    }
 
    public void OnPlayWord()
    {
       SoundMgr.Instance.PlayWord(this.TeachingWord);
    }
 
    public void OnRetry()
    {
        LevelStatusUI.Instance.RetryAgainGame();
    }
 
 
    /// <summary>
    /// Escape and the back button do nothing until Part3 shows.
    /// </summary>
    public void OnBack()
    {
        if (mPartCount >= 2)
        {
            LevelStatusUI.Instance.OnBackMenu();
        }
    }
 
    public void OnNext()
    {
        LevelStatusUI.Instance.OnNextGame();
    }
 
    /// <summary>
    /// Returns Lv divided by the chapter's level count when Lv is an exact multiple of it, and 0
    /// otherwise: with 10 levels, Lv 30 gives 3 and Lv 27 gives 0. For an empty chapter or Lv 0, it
    /// rewrites GlobalData.Lv to 1 and uses 10, so it returns 0.
    /// </summary>
    private int _GetClearedChap()
    {
        GlobalData gd = GlobalData.Instance;
        int chapLength = CLevelData.GetChapData(gd.Chap).Count;
        if (chapLength == 0 || gd.Lv == 0)
        {
            gd.Lv = 1;
            chapLength = 10;
        }
        return gd.Lv % chapLength == 0 ? gd.Lv / chapLength : 0;
    }
 
    /// <summary>
    /// Runs time at 5x and hides the button that was pressed; EndTalk restores normal speed.
    /// </summary>
    public void QuickEndTalk(GameObject button)
    {
        Time.timeScale = 5.0f;
        button.SetActive(false);
    }
 
    public void EndTalk()
    {
        Time.timeScale = 1.0f;
    }
 
    private void successChap()
    {
        Labels[3].GetComponent<NumberSet>().NumSet(mChapNum);
        Labels[3].SetActive(true);
    }
 
    /// <summary>
    /// Waits in scaled time, then hides the current panel and shows the next one, playing the alpha
    /// tween on each.
    /// </summary>
    IEnumerator DelayTime(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
 
        mNowObj.SetActive(false);
        mNowObj.GetComponent<TweenAlpha>().PlayReverse();
 
        mNextObj.SetActive(true);
        mNextObj.GetComponent<TweenAlpha>().PlayForward();
 
        yield return new WaitForSeconds(0.5f);
    }
 
    /// <summary>
    /// Makes one auto-registered timer per unit, all with the same delay, so the num effects spawn
    /// together: 15 diamonds give 15 effects at 1.5 s. The speed-up in ChangePart cancels any that
    /// are still pending.
    /// </summary>
    void _ShowTreasureGoldFx(float delayTime, int num)
    {
        for (int i = 0; i < num; ++i)
        {
            TimerMgr.Instance.CreateAutoRegTimer(this, () =>
            {
                MyApi.AddChild(Fx_Panels, TreasureGoldFxPrefab, true, true);
            }, delayTime);
        }
    }
 
    /// <summary>
    /// Same as the gold effect, but with the hint prefab.
    /// </summary>
    void _ShowTreasureHintFx(float delayTime, int num)
    {
        for (int i = 0; i < num; ++i)
        {
            TimerMgr.Instance.CreateAutoRegTimer(this, () =>
            {
                MyApi.AddChild(Fx_Panels, TreasureHintFxPrefab, true, true);
            }, delayTime);
        }
    }
 
    void closeTreasureLight()
    {
        TreasureLight.SetActive(false);
    }
 
    /// <summary>
    /// Sets mSpeedUp first, so ChangePart skips the speed-up branch and goes straight to Part3.
    /// </summary>
    void AutoChangePart()
    {
        mSpeedUp = true;
        ChangePart();
    }
 
    public void FastTimer()
    {
        Time.timeScale = 5.0f;
    }
}
