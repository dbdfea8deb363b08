/*
 * Runs a single-player timed picture quiz. Start loads the chapter's CExamData and launches
 * Exam_Init, which waits one frame, copies the pass count, question count and time per question,
 * allocates the per-question arrays and sets mInit. Update then calls _GameStart once. RefreshQus
 * fills GameBlocks with distinct pictures and picks one as mAnswer, and checkAns or TimeOver
 * records the outcome and locks the blocks. Half a second later NextQuiz either moves the
 * ExamTimer on or ends in _GameResult, which shows the results and adds the totals to RecordMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Exam_Controller : MonoBehaviour
{
	public static Exam_Controller Instance { get; private set;}
	/// <summary>
	/// Each entry is a sprite whose parent holds the ExamBlock and BoxCollider used for answering.
	/// The array length is the number of options per question.
	/// </summary>
	public GameObject [] GameBlocks;
	public ExamTimer Timer;
	public UILabel QuizNum_Label;
	public UILabel Score_Label ;
	public GameObject Ready_Label ;
	public GameObject Girls_Face;
	public GameObject Status_Panel;//標題區塊  label
	public GameObject Exam_Panel; //測驗區塊  問題
	public GameObject ExamResult_Panel; //結果區塊  結果

    private CExamData mExamData = null;
    private int mCorrectCount;
    private int mErrorCount;
    private float mCorrectRate;
    private float mAvgTime;
    private int mPassExamNum ;
    private int mQuizNum;
    private float mEachQuizTime;
    private string mAnswer ;
    /// <summary>
    /// 1-based number of the current question, so mAnswerArr and mAnswerStateArr are indexed with
    /// mQuizCount-1.
    /// </summary>
    private int mQuizCount ;
    private string [] mAnswerArr;
    private bool [] mAnswerStateArr;
    private float mResponseTime=0; //總共的答題時間

    //! 當前的分數
    private int mScore;
    /// <summary>
    /// Setting the score also refreshes Score_Label, so score changes go through this property.
    /// </summary>
    private int Scores
    {
        get { return mScore; }

        set
        {
            mScore = value;
            Score_Label.text = value.ToString();
        }
    }

    private bool mInit = false;
    private bool mIsRoundStart = false;
    void Awake () 
	{
        Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
        RecordMgr.Instance.ExamCount++;
        // Seeds Unity's random generator from a new GUID hash, so each exam draws a different set
        // of pictures.
        UnityEngine.Random.InitState (System.Guid.NewGuid().GetHashCode());



		GlobalData data = GlobalData.Instance;

		data.GameEnd = false;
		if(data.Chap == 0)//如果沒章節預設為1
		{//如果是0代表否是單章節練習 A1 A2
			data.Chap = 1;
		}

		mExamData = CExamData.GetData(data.Chap);

		// Chapter 9999 selects the ExamTotal scene, and RefreshQus then draws from the collection
		// list instead of the chapter's images.
		if(mExamData.Chapter != 9999)
		{
			data.LastScene = EScene.Exam;
		}
		else
		{
			data.LastScene = EScene.ExamTotal;
		}

        SoundMgr.Instance.SetBgMusicPercent(0);

        // Until Exam_Init sets mInit, Update does not start a round.
        StartCoroutine("Exam_Init");
	}

    void Update()
    {
        // mIsRoundStart is never cleared in this class, so _GameStart runs once per scene.
        if (mInit && 
            !mIsRoundStart &&
            !GlobalData.Instance.GameEnd)
        {
            _GameStart();
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            backMenu();
        }
    }

    void OnEnable()
    {
        AdMgr.Instance.ShowBAd();
    }

    void OnDisable()
    {
        AdMgr.Instance.HideBAd();
    }

	public void OnPlayAnswerSound()
	{
        SoundMgr.Instance.PlayWord(mAnswer);
	}

    private IEnumerator Exam_Init()
    {
        yield return new WaitForEndOfFrame();


        mPassExamNum = mExamData.PassNum;
        mQuizNum = mExamData.QuizNum;
        mEachQuizTime = mExamData.Time;
        mInit = true;

        mAnswerArr = new string[mQuizNum];
        mAnswerStateArr = new bool[mQuizNum];
        Scores = 0;
        mResponseTime = 0;
        GlobalData.Instance.Next = false;
    }

    //! 開始第一題
    private void _GameStart()
    {
        GlobalData data = GlobalData.Instance;
        data.GameTimer = Time.time;
        data.GameEnd = false;
        mIsRoundStart = true;

        // Questions are numbered from 1, and NextQuiz compares this number with mQuizNum to decide
        // when to finish.
        RefreshQus(1);
        Ready_Label.SetActive(false);

        Timer.QuizNum = mQuizNum;
        Timer.EachQuizTime = mEachQuizTime;
        Timer.StartTest();

        Score_Label.text = Scores.ToString();
    }

	/// <summary>
	/// Sets up question testCount. It updates the label, picks GameBlocks.Length distinct words
	/// with no same or exclusive pair, converts them to sprite names, picks one as mAnswer,
	/// shuffles and shows them, then plays the answer.
	/// </summary>
	public void RefreshQus(int testCount)
	{
		LabelSet set = QuizNum_Label.GetComponent<LabelSet>();

		set.str1 = "SingleExam_Quiz" + testCount;
		set.Rework();

		mQuizCount = testCount;
        
        //dataArr 正確答案用
        string[] dataArr = (mExamData.Chapter == 9999) ? RecordMgr.RData.CollectionList.ToArray() : mExamData.RoleImgArr;

        //imgList 隨機選項用
        List<string> imgList = new List<string>();


        // 從正確之中選出NUM個 當作選項
        int L1 = 0;
        // L1 and L2 count tries, so a word pool too small to fill every block gets reported
        // through ErrException.
        GaMgr ga = GaMgr.Instance;

        while(imgList.Count < GameBlocks.Length)
        {
            L1 ++;
            if (L1 > 10000)
            {
                ga.ErrException("RefreshQus", "錯誤1！dataList.Count="+imgList.Count+",GameBlocks.Length="+GameBlocks.Length);
            }

            string rnd = string.Empty;
            int L2 = 0;

            do
            {
                L2 ++;
                if (L2 > 10000)
                {
                    ga.ErrException("RefreshQus", "錯誤2！dataList.Count=" + imgList.Count + ",imgArr.Length=" + dataArr.Length);
                }

                // A candidate that matches or excludes an already chosen word is blanked, so the
                // do-while draws again. The Contains check rejects exact repeats.
                rnd = MyApi.RndGetArrayData(dataArr);

                //! 移除相同的單字
                if (CWord.IsSameWord(rnd, imgList))
                {
                    rnd = string.Empty;
                }

                //! 移除互斥的單字
                if (CWord.IsExclusiveWord(rnd, imgList))
                {
                    rnd = string.Empty;
                }
            }
            while(rnd == string.Empty || imgList.Contains(rnd));

            imgList.Add(rnd);
        }

        //! 從圖片轉成獲取正確數的
        for(int i=0; i<imgList.Count; ++i)
        {
            // From here on the list holds sprite names, not words, so mAnswer and
            // ExamBlock.Word_Sprite are compared as sprite names in checkAns.
            imgList[i] = _RndGetRoleImg(imgList[i]);
        }

        //! 隨機選出一個單字 當作正確答案
        mAnswer = MyApi.RndGetListData(imgList);

        //! 順序打散 
		MyApi.ShuffleListData(imgList);

        // 顯示的顯設
		for(int i= 0; i < GameBlocks.Length; i++)
		{
			GameObject go = GameBlocks[i];

            string imageName = imgList[i];
			go.GetComponent<UISprite>().spriteName = imageName;

			// The parent ExamBlock keeps the sprite name that checkAns compares with mAnswer.
			go.transform.parent.GetComponent<ExamBlock>().Word_Sprite = imageName;
			go.transform.parent.gameObject.SetActive(true);
		}

		OnPlayAnswerSound();
	}

    //! 隨機取得圖片
    private string _RndGetRoleImg(string word)
    {
        // 改成自動取得圖片
        return CWord.AutoGetSprite(word, -1);
    }

	public void NextQuiz()
	{
		GlobalData data = GlobalData.Instance;
        // mQuizCount equal to mQuizNum means the last question is done, so results are shown
        // instead of advancing the timer.
        if (mQuizCount == mQuizNum)
        {
            Debug.Log("遊戲結束進入結算模式");
            data.GameEnd = true;
            _GameResult();
        }
        else
        {
            Timer.NextQuiz();
            data.Next = false;
            Girls_Face.GetComponent<Girl_Controller>().FaceSwitch(string.Empty);

            // Unlocking also clears the previous answer marks through CleanAns.
            _LockGameBlock(false);
        }
	}

	//! 遊戲結果
	private void _GameResult()
	{
        bool isPass = false;

        Girls_Face.GetComponent<TweenAlpha>().PlayReverse();
        Status_Panel.GetComponent<TweenAlpha>().PlayReverse();//標題區塊  label
        Exam_Panel.GetComponent<TweenAlpha>().PlayReverse();//測驗區塊  問題

        ExamResult result = ExamResult_Panel.GetComponent<ExamResult>();

		ExamResult_Panel.SetActive(true);
        ExamResult_Panel.GetComponent<TweenAlpha>().PlayForward();

		// With 10 questions and 7 correct, mCorrectRate is 70. If the response times sum to 35 s,
		// mAvgTime is 3.5 s.
		mCorrectRate = (mCorrectCount*100f)/mQuizNum;
        mAvgTime = mResponseTime/mQuizNum;

		// Passing needs at least PassNum correct answers. For example, PassNum 6 passes with 6 of
		// 10.
		if(mCorrectCount >= mPassExamNum)
		{
            isPass = true;
            result.Girl.FaceSwitch("教學中國女孩臉-開心");
        }
		else
		{
            result.Girl.FaceSwitch("教學中國女孩臉-傷心");
        }

        RecordMgr recMgr = RecordMgr.Instance;

        //! 紀錄總時間
        recMgr.ExamTotalTime += mResponseTime;
        recMgr.CorrectCount += mCorrectCount;
        recMgr.ErrorCount += mErrorCount;

        //! 紀錄全對
        if (mCorrectRate == 100)
        {
            recMgr.AllCorrectCount++;
        }

        recMgr.ExamTotalScore += Scores;


        // 沒有通關
        if (!isPass)
        {
            recMgr.ExamFailCount++;
        }

        result.Score.text = string.Format(CStringData.GetString("SingleExam_TotalScore"), 
                                                                Scores);

        result.CorrectCount.text = string.Format(CStringData.GetString("SingleExam_CorrectAns"),
                                                                mCorrectCount);

        result.ErrorCount.text = string.Format(CStringData.GetString("SingleExam_WrongAns"),
                                                                mErrorCount);
        
        result.CorrectRate.text = string.Format(CStringData.GetString("SingleExam_AccurateRate"),
                                                                mCorrectRate);

        result.PerResponseTime.text = string.Format(CStringData.GetString("SingleExam_AverageTime"),
                                                                mAvgTime);

        result.setData(mAnswerArr, mAnswerStateArr);

        // The rate is sent as an integer percent and the average time in milliseconds, so 3.5 s
        // becomes 3500.
        GaMgr.Instance.SendAnalytics("14201", (int)mCorrectRate);
        GaMgr.Instance.SendAnalytics("14203", (int)(mAvgTime*1000));
    }

	//Answer
	public void checkAns(ExamBlock eBlock)
	{
        GlobalData.Instance.Next = true;

		string img = eBlock.Word_Sprite;

        _LockGameBlock(true);

        // The expected answer is stored for right and wrong picks alike, so the result list can
        // show the correct picture for each question.
        mAnswerArr[mQuizCount-1] = mAnswer;

        SoundMgr sound = SoundMgr.Instance;
        ResourceMgr res = ResourceMgr.Instance;

		if(img == mAnswer)
		{
            mAnswerStateArr[mQuizCount-1] = true;

			Girls_Face.GetComponent<Girl_Controller>().FaceSwitch("教學中國女孩臉-開心");
			eBlock.CorrectAns();

            sound.PlaySound(res.RightClip);
			mCorrectCount += 1;

            // Points are 10 times Timer.temp_QuizTime, truncated and clamped to 1..10. A value of
            // 7.6 gives lv 7 and 70 points, 0.4 gives 10 points, and 12 gives 100 points.
            int lv = (int)Timer.temp_QuizTime;
            if (Timer.temp_QuizTime > 9)
                lv = 10;
            if (Timer.temp_QuizTime < 1)
                lv = 1;

            Scores += 10 * lv;
        }
		else
		{
            mAnswerStateArr[mQuizCount-1] = false;

			Girls_Face.GetComponent<Girl_Controller>().FaceSwitch("教學中國女孩臉-傷心");
			eBlock.ErrorAns();

            sound.PlaySound(res.ErrorClip);

            mErrorCount += 1;
        }

        // Adds the time used on this question. With 10 s allowed and 6.5 left on the timer, 3.5 s
        // is added.
        mResponseTime += (mEachQuizTime - Timer.temp_QuizTime);

        // The 0.5 s delay lets the right or wrong feedback show before NextQuiz runs.
        Invoke("NextQuiz", 0.5f);
    }

    //When players run out of their time 
	public void TimeOver()
	{
		Debug.Log("TimeOver");

		// A timeout counts as an error and adds a fixed 10 s to the response time. mAnswerStateArr
		// keeps its default false for this question.
		GlobalData.Instance.Next = true;

        _LockGameBlock(true);

        Girls_Face.GetComponent<Girl_Controller>().FaceSwitch("教學中國女孩臉-傷心");
		mErrorCount += 1;

        mResponseTime += 10.0f;

        mAnswerArr[mQuizCount-1] = mAnswer;

        Invoke("NextQuiz", 0.5f);
	}

    //! 鎖定或解除遊戲撥放器
    private void _LockGameBlock(bool isLock)
    {
        // Locking disables the parent colliders, so no second answer registers during the 0.5 s
        // delay. Unlocking re-enables them and clears the marks.
        if (isLock)
        {
            for (int i = 0; i < GameBlocks.Length; i++)
            {
                GameBlocks[i].transform.parent.GetComponent<BoxCollider>().enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < GameBlocks.Length; i++)
            {
                GameBlocks[i].transform.parent.GetComponent<BoxCollider>().enabled = true;
                GameBlocks[i].transform.parent.GetComponent<ExamBlock>().CleanAns();
            }
        }
    }

    public void backMenu()
    {
        GaMgr.Instance.LogScreen("選單介面");
		SceneManager.LoadScene("Menu");
	}
}
