/*
 * Runs a two-player quiz in which both players see the same two cards per question and race to
 * pick the spoken word. Start reads score, question count and time from CCommonData and copies the
 * collection list. Update starts GameStart once, which builds the question list and calls
 * StartGame after 2 s. For each question SetQuiz picks one wrong word, fills both players' cards,
 * opens TimeBarState and plays the answer. CheckAns, called with a card or with null from the time
 * bar, scores the pick, and NextQuiz advances or shows the result panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MutiExam_Controller : MonoBehaviour
{
    /// <summary>
    /// True only while a question is open. TimeBar_Ani keeps counting down only while it stays
    /// true.
    /// </summary>
    public bool TimeBarState { get; private set; }

    int mEachQuizScore;
    int mAllQuizNum;
    float mEachQuizTime;

    bool _init = false;
    /// <summary>
    /// Keeps Update from starting GameStart more than once.
    /// </summary>
    bool _Start = false;

    public GameObject Exam_Panel;
    public GameObject Topic_Label;
    public TimeBar_Ani Timer;
    public MutiExam_Player[] player;

    public GameObject FxCamera;
    public GameObject Result_Panel;
    public GameObject Result_Normal_Panel;
    public UILabel Score1;
    public UILabel Score2;
    public UISprite ResultIcon1;
    public UISprite ResultIcon2;

    List<string> mQuizList = new List<string>();
    List<string> mAllCardList = new List<string>();
    
	public GameObject[] WinFxs;

	/// <summary>
	/// 1-based number of the current question. SetQuiz reads mQuizList[lastQuizNum - 1].
	/// </summary>
	int lastQuizNum = 0;

	string mAnswer = string.Empty;
	/// <summary>
	/// Copies of the player scores, kept for MutiExamResult.
	/// </summary>
	int Player1_Score = 0;
	int Player2_Score = 0;

    // Use this for initialization

    void Start ()
    {
		GlobalData data = GlobalData.Instance;

		data.GameEnd = false;

        GaMgr.Instance.SendAnalytics("15001", 0);

		data.LastScene = EScene.Exam2;
        SoundMgr.Instance.SetBgMusicPercent(0);

        CCommonData cdata = CCommonData.Data;

        mEachQuizScore = cdata.exam_score;
        mAllQuizNum = cdata.quiz_num;
        mEachQuizTime = cdata.exam_time;

        mAllCardList.AddRange(RecordMgr.RData.CollectionList);

        _init = true;
    }

    void Update()
    {
        if (_init &&
            !GlobalData.Instance.GameEnd &&
            !(_Start))
        {
            _Start = true;
            StartCoroutine("GameStart");
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackMenu();
        }
    }

    //！ 撥放屬於當前的聲音
	public void PlaySound ()
    {
		SoundMgr.Instance.PlayWord(mAnswer);
	}
	
    //! 回主選單
    public void BackMenu ()
    {
        GlobalData.Instance.Chap = 0;

        TimeBarState = false;
        GaMgr.Instance.LogScreen("選單介面");
        SceneManager.LoadScene ("Menu");
	}
    //! 再來一次
    public void Retry()
    {
        GaMgr.Instance.LogScreen("雙人測驗介面");
        SceneManager.LoadScene ("NewMutiExamLevel_NGUI");
	}

	private IEnumerator GameStart()
	{
        yield return new WaitForEndOfFrame();
        

        // ！ 設定初始的時間 
        Timer.MaxTimer = mEachQuizTime;

		SetLevelData();
		//Go first time
        Invoke("StartGame", 2.0f);

        // Idles until GameEnd is set, so the coroutine lives for the whole match.
        do
        {
            yield return new WaitForSeconds(0.1f);
		}while(!(GlobalData.Instance.GameEnd));
	}
	
	private void StartGame()
	{
		player[0].Scores = 0;
		player[1].Scores = 0;

		player[0].label1.Toggle();
		player[0].label2.Toggle();
		
		player[1].label1.Toggle();
		player[1].label2.Toggle();

		lastQuizNum = 1;

        TopicSet();
        QuizWidgetOn();

        SetQuiz();
	}

    private void QuizWidgetOn()
    {
        player[0].Exam_Widget.GetComponent<TweenAlpha>().PlayForward();
        player[0].Ready_Widget.GetComponent<TweenAlpha>().PlayForward();

        player[1].Exam_Widget.GetComponent<TweenAlpha>().PlayForward();
        player[1].Ready_Widget.GetComponent<TweenAlpha>().PlayForward();
    }

    //! 設置關卡信息
    private void SetLevelData()
	{

        // 前一個隨機碼
        int lastRnd = -1;
        // Draws mAllQuizNum words. Repeats are allowed, but the same index is never drawn twice in
        // a row, and i-- retries that slot. With a single card, the same word is used every time.
        for (int i = 0; i < mAllQuizNum; i++)
		{
            // 隨機範圍
            int rnd = UnityEngine.Random.Range(0, mAllCardList.Count);

            // 新增不同的隨機碼  避免下兩個題目相同
            if (rnd != lastRnd || mAllCardList.Count == 1)
            {
                lastRnd = rnd;
                mQuizList.Add(mAllCardList[rnd]);
            }
            else
            {
                i--;
            }


        }
    }

    //增加分數
    public void CheckAns(MutiExam_Cards meCard)
    {
        CardTriiger(false);
		SoundMgr sound = SoundMgr.Instance;
		ResourceMgr res = ResourceMgr.Instance;

		// A null card means time ran out. No score changes, and the game moves straight to the
		// next question.
		if(meCard != null)
		{
			//玩家選中
			if(mAnswer == meCard.CardName)
			{
				meCard.CorrectAns();
				sound.PlaySound(res.RightClip);
				// A right pick adds exam_score and a wrong pick subtracts it. With 10 points per
				// question, a player at 20 drops to 10, and scores can go below zero.
				AddScore(meCard.PlayerID, mEachQuizScore);
			}
			else
			{
				meCard.ErrorAns();
				sound.PlaySound(res.ErrorClip);
				AddScore(meCard.PlayerID, -mEachQuizScore);
			}
		}
		NextQuiz();
    }

	public void AddScore(int playerID, int score)
	{
		// PlayerID 1 and 2 map to player[0] and player[1]. Any other ID changes nothing.
		switch (playerID)
		{
		case 1:
			player[0].Scores += score;
			Player1_Score = player[0].Scores;
			break;
		case 2:
			player[1].Scores += score;
			Player2_Score = player[1].Scores;
			break;
		}
	}
	
    //! 進入下一題
    public void NextQuiz()
	{
        // Clearing TimeBarState makes a running countdown exit without calling CheckAns again.
        TimeBarState = false;

        // Moves on until lastQuizNum reaches mAllQuizNum. After the last question, GameEnd is set
        // and results appear 1 s later.
        if (lastQuizNum < mAllQuizNum)
        {
            lastQuizNum++;
            TopicSet();


            // TimeOver可能會呼叫兩次導致跑兩次，造成複數次，所以修正
			Invoke("SetQuiz",0.75f);
        }
        else
        {
            GlobalData.Instance.GameEnd = true;
            Exam_Panel.GetComponent<TweenAlpha>().PlayReverse();

            Result_Panel.SetActive(true);
            Result_Panel.GetComponent<TweenAlpha>().enabled = true;
            Result_Panel.GetComponent<TweenAlpha>().PlayForward();

            Invoke("MutiExamResult", 1.0f);
        }
    }

	private void MutiExamResult()
	{
        Score1.text = Player1_Score.ToString();
		Score2.text = Player2_Score.ToString();
        // The higher score wins. Equal scores show draw icons on both sides and play no effects.
        if(Player1_Score>Player2_Score)
		{
            ResultIcon1.spriteName = "win";
            ResultIcon2.spriteName = "lose";
            SetFx("Player1");
		}
		else if (Player1_Score == Player2_Score)
		{
			ResultIcon1.spriteName = "draw字樣";
            ResultIcon2.spriteName = "draw字樣";
		}
		else if (Player1_Score < Player2_Score)
		{
			ResultIcon1.spriteName = "lose";
            ResultIcon2.spriteName = "win";
            SetFx("Player2");
		}

        Result_Normal_Panel.GetComponent<TweenAlpha>().enabled = true;
        Result_Normal_Panel.GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// FxCamera is rolled 180 degrees around z for Player1 and set to 0 for Player2 before the
	/// effects play.
	/// </summary>
	private void SetFx(string winner)
	{
		if (winner == "Player1")
		{
            FxCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
		}
		else if(winner == "Player2")
		{
            FxCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		}

		StartCoroutine("Celebrate");

	}

    /// <summary>
    /// Turns on the WinFxs one after another, 0.25 s apart.
    /// </summary>
    private IEnumerator Celebrate()
    {
        yield return new WaitForEndOfFrame();

		for (int i = 0; i < WinFxs.Length; i++)
		{
			WinFxs[i].SetActive(true);
            yield return new WaitForSeconds(0.25f);
		}
    }

    //! 結束或啟動卡片
    public void CardTriiger(bool enable)
    {
        // Only each player's first two cards are toggled, matching the two choices that SetQuiz
        // fills.
        for (int i = 0; i < player.Length; i++)
        {
            player[i].Cards[0].GetComponent<BoxCollider>().enabled =  enable;
            player[i].Cards[1].GetComponent<BoxCollider>().enabled =  enable;
        }
    }

    //!設置題目
    private void TopicSet()
    {
        Topic_Label.GetComponent<UILabel>().text = string.Format(CStringData.GetString("MultiPlayExam_Level"), lastQuizNum);
        Topic_Label.GetComponent<TweenAlpha>().enabled = true;
        Timer.FullTimer();
    }

    private void SetQuiz()
    {
        List<string> choices = new List<string>();

        mAnswer = mQuizList[lastQuizNum - 1];
        choices.Add(mAnswer);

        //! 安排隨機的錯誤結果
        string errData = string.Empty;

        int L1 = 0;

        // Draws random wrong words until one is neither the answer nor a same or exclusive match
        // for it. After 10000 tries it reports through ErrException and stops drawing.
        do
        {
            L1 ++;
            if (L1 > 10000)
            {
                GaMgr.Instance.ErrException("SetQuiz", "錯誤！mAnswer="+mAnswer+",mAllCardList.Count="+mAllCardList.Count);
                break;
            }

            errData = mAllCardList[UnityEngine.Random.Range(0, mAllCardList.Count)];

            if (CWord.IsSameWord(errData, choices))
            {
                errData = string.Empty;
            }

            if (CWord.IsExclusiveWord(errData, choices))
            {
                errData = string.Empty;
            }
        }
        while(errData == string.Empty || errData == mAnswer);

        choices.Add(errData);

        // Shuffled once, so both players get the same two choices in the same order.
        MyApi.ShuffleListData(choices);
        
        //Prepear Label
        for (int i = 0; i < player.Length; i++)
        {
            MutiExam_Cards mecard1 = player[i].Cards[0];
            MutiExam_Cards mecard2 = player[i].Cards[1];

            mecard1.ResetAns();
            mecard2.ResetAns();

            mecard1.CardName = choices[0];
            mecard2.CardName = choices[1];
            
            mecard1.CardSprite.spriteName = CWord.AutoGetSprite(choices[0], -1);
            mecard2.CardSprite.spriteName = CWord.AutoGetSprite(choices[1], -1);

            mecard1.gameObject.SetActive(true);
            mecard2.gameObject.SetActive(true);
        }

        // Opening TimeBarState lets the TimeBar_Ani loop count down this question.
        TimeBarState = true;
		PlaySound();
    }

    /// <summary>
    /// Restarts the bar countdown from Timer.MaxTimer.
    /// </summary>
    public void NewTimer()
    {
        Timer.ResetTimer();
    }
}
