/*
 * Lists one exam entry per chapter, highest first, in a UITable. Start builds them at the end of
 * the frame in StartSet and sets each one's state in Reset_Chap. Reset_Chap only runs again on
 * opening after Stop has been called. Selecting an entry logs analytics, stores the chapter in
 * GlobalData and loads the exam scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExamTowerUI : BaseUI
{
    public UITable Table;
    public GameObject ItemPrefab;
    public UISlider ScrollviewBar;

    bool mIsFirst;
    private List<GameObject> mObjList = new List<GameObject>();
    public static ExamTowerUI Instance { get; private set; }

    public override bool Visible
    {
        set
        {
            // The shared background panel is hidden while this screen is shown and shown again
            // when it hides.
            BackgroundPanelUI.Instance.Visible = !value;
            InputMgr.Instance.UpdateLayer(gameObject, value);

            if (value)
            {
                VisibleRoot.SetActive(value);
                // _OnClose is removed before the fade-in so a finished fade-in can't deactivate
                // VisibleRoot; hiding adds it back so the screen turns off only when the fade-out
                // ends.
                EventDelegate.Remove(Ta.onFinished, _OnClose);
                Ta.PlayForward();
                _OnOpen();
            }
            else
            {
                Ta.AddOnFinished(_OnClose);
                Ta.PlayReverse();
            }
        }

        get
        {
            return VisibleRoot.activeSelf;
        }
    }

    private TweenAlpha Ta
    {
        get
        {
            return VisibleRoot.GetComponent<TweenAlpha>();
        }
    }

    void Awake() 
    {
        Instance = this;
    }
	
	void Start()
    {
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
        StartCoroutine("StartSet");
	}

    void _OnOpen()
    {
        Refresh();
    }

    void _OnClose()
    {
        CancelInvoke();
        VisibleRoot.SetActive(false);
    }

    public void OnBack()
    {
        Visible = false;
        MenuUI.Instance.Visible = true;
    }   

    public void OnSelItem(ExamTowerItem ecItem)
    {
	    string GA_ID = "140";
        if(ecItem.Chap < 10)
        {
            // The ID is "140" plus a two-digit chapter: chapter 7 gives "14007", and chapter 12
            // gives "14012".
            GA_ID += "0";
        }
        GaMgr.Instance.SendAnalytics(GA_ID + ecItem.Chap, 0);

        GlobalData.Instance.Chap = ecItem.Chap;      
        GaMgr.Instance.LogScreen("單人測驗介面");
        UnityEngine.SceneManagement.SceneManager.LoadScene("NewExamLevel_NGUI");
    }

    private void Reset_Chap()
    {
        CChapInfo chapInfo = RecordMgr.RData.ChapInfo;

        int tMaxChap = 0;
        bool isBigger = false;
        for (int chap_ = CLevelData.MaxChapter; chap_ >= 1; chap_--)
        {
            // mObjList was filled from MaxChapter down, so index MaxChapter - chap_ finds this
            // chapter. It must be filled before this runs.
            GameObject obj = mObjList[CLevelData.MaxChapter - chap_];
            CChapData chapData = chapInfo.GetChapData(chap_);

            // Reaching level 10 in a chapter shows its exam in full.
            if (chapData != null && chapData.NowMaxLv >= 10)
            {
                obj.GetComponent<ExamTowerItem>().FullMode();
                obj.SetActive(true);
                tMaxChap = chap_;
                isBigger = true;
            }
            else if (isBigger && tMaxChap > chap_ || chapInfo.HasChapData(chap_ - 1) && !isBigger) 
            {
                obj.GetComponent<ExamTowerItem>().LockerMode();
                obj.SetActive(true);
            }
            else
            {              
                obj.SetActive(false);
            }
        }

        Table.enabled = true;
    }

    public void Stop()
    {
        mIsFirst = true;
    }
	
    System.Collections.IEnumerator StartSet()
    {
        yield return new WaitForEndOfFrame();

        for (int chap = CLevelData.MaxChapter; chap >= 1; chap--)
        {
            var itemObj = NGUITools.AddChild(Table.gameObject, ItemPrefab);
            var etItem = itemObj.GetComponent<ExamTowerItem>();
            etItem.gameObject.name = "chapExam" + chap;
            etItem.Chap = chap;

            etItem.Locker_Label.text = string.Format(CStringData.GetString("SingleExam_NotFinish"), chap);
            etItem.Chap_number.text = string.Format(CStringData.GetString("SingleExam_Quiz_Chapter"), chap);

            mObjList.Add(itemObj);
        }
        Table.Reposition();
        Reset_Chap();
    }
	
	public void Refresh()
	{
        if (mIsFirst)
        {
            Reset_Chap();
        }
        Table.Reposition();
    }
}
