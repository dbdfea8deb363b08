/*
 * Runs the singleton main menu. Start builds the version label, starts the music and sends the
 * first-run analytics, then _OnEnterScene picks the screen to show from GlobalData.Chap and
 * LastScene. Visible fades the root with TweenAlpha, and _OnOpen refreshes the mode locks and a
 * one-time notice on every show. Each button handler hides the menu, then opens another screen or
 * loads a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuUI: BaseUI
{
    public static MenuUI Instance { get; private set; }

    #region FIELD
    //UNITY_INS
    public GameObject[] AnimObjArr;
    public GameObject ExamBlock;
    public GameObject TotalExamBlock;
    public GameObject TwoPlayerExamBlock;
    public GameObject GalleryNewIcon;
    public UILabel VersionLabel;
    public GameObject MenuFxObj;
    #endregion


    #region PROPERTY
    public override bool Visible {
        get { return VisibleRoot.activeSelf; }
        set {
            // The effect object switches immediately, without waiting for the fade.
            MenuFxObj.SetActive(value);
            InputMgr.Instance.UpdateLayer(gameObject, value);
            if (value) {
                VisibleRoot.SetActive(value);

                // Drops a pending _OnClose from an earlier hide, so the fade-out cannot deactivate
                // a reopened menu.
                EventDelegate.Remove(Ta.onFinished, _OnClose);
                Ta.PlayForward();
                _OnOpen();
            } else {
                Ta.AddOnFinished(_OnClose);
                Ta.PlayReverse();
            }
        }
    }

    private TweenAlpha Ta {
        get { return VisibleRoot.GetComponent<TweenAlpha>(); }
    }
    #endregion


    #region UNITY_MSG
    private void Awake() {
        Instance = this;
    }

    private void Start() {
        // Esc opens the exit dialog only if it is not already shown.
        InputMgr.Instance.RegEscKeyUp(gameObject, () => {
            if (!ExitGameUI.Instance.Visible) {
                ExitGameUI.Instance.Visible = true;
            }
        });

        //version
        var gData = GlobalData.Instance;
        // Flags are appended: D for debug, A for autoplay (only with debug), G when analytics are
        // off, P for store debug. A debug build with analytics off reads "Ver DG" followed
        // directly by the bundle version.
        var version = "Ver ";
        if (gData.IsDebug) {
            version += "D";
            if (gData.IsAutoPlay) { version += "A"; }
        }
        if (!GaMgr.Instance.IsEnable) { version += "G"; }
        if (GIapMgr.Instance.IsDebug) { version += "P"; }

        VersionLabel.text = version + GaMgr.Instance.BundleVersion;

        //流程相關
        gData.AdSwitch = false;

        var sMgr = SoundMgr.Instance;
        var rMgr = RecordMgr.Instance;
        //sound
        sMgr.SetBgMusic(ResourceMgr.Instance.NormalBgClip);
        sMgr.PlayBgMusic(true);

        //分析使用者使用第一次使用
        if (rMgr.IsFirstAnalysis) {
            //analytics
            rMgr.IsFirstAnalysis = false;
            GaMgr.Instance.First_Analytics();
        }

        GaMgr.Instance.LogScreen("選單介面");
        _OnEnterScene();
    }

    private void _OnEnterScene() {
        SoundMgr.Instance.SetBgMusicPercent(0.75f);
        var gData = GlobalData.Instance;
        // While no chapter has been chosen, the menu opens with its staggered animation. Otherwise
        // the player returns to the tower or exam screen they came from.
        if (gData.Chap == 0) {
            MenuUI.Instance.Visible = true;

            // The coroutine is started by name, so renaming ShowObjAnim breaks this call.
            MenuUI.Instance.StartCoroutine("ShowObjAnim");
        } else {
            //再玩一次 or 挑戰關卡
            if (gData.LastScene == EScene.LevelGame) {
                LevelTowerUI.Instance.Visible = true;
            } else if (gData.LastScene == EScene.Exam) {
                ExamTowerUI.Instance.Visible = true;
            } else {
                MenuUI.Instance.Visible = true;
            }
        }
    }

    private void _OnOpen() {
        // Each open marks the menu as the last scene.
        GlobalData.Instance.LastScene = EScene.Menu;

        GalleryNewIcon.SetActive(RecordMgr.HasNewWord());

        var rData = RecordMgr.RData;
        // Once the collection holds 11 or more entries, the total and two-player exams are
        // unblocked.
        if (11 <= rData.CollectionList.Count) {
            TwoPlayerExamBlock.SetActive(false);
            TotalExamBlock.SetActive(false);
        }

        // Any chapter whose highest level has reached 10 or more unblocks the exam, and the scan
        // stops there.
        for (var chap = 1; chap <= CLevelData.MaxChapter; chap++) {
            var chapData = RecordMgr.GetChapData(chap);
            if (chapData != null && chapData.NowMaxLv >= 10) {
                ExamBlock.SetActive(false);
                break;
            }
        }

        if (rData.CheckState(RecordData.StateEnum.CompensateDiamond)) {
            // The state is cleared before the notice shows, so the message appears only once.
            rData.SetState(RecordData.StateEnum.CompensateDiamond, 0);

            var strArr = new string[] {
                CStringData.GetString("Anounce_special_01"),
                CStringData.GetString("Anounce_special_02"),
            };
            MsgBoxUI.Instance.ShowMsg(strArr);
        }
    }

    private void _OnClose() {
        CancelInvoke();
        VisibleRoot.SetActive(false);
    }
    #endregion


    #region DEFINE_FUNC
    public System.Collections.IEnumerator ShowObjAnim() {
        // Hides and rewinds every object, waits 0.3 s, then reveals one every 0.15 s.
        for (var i = 0; i < AnimObjArr.Length; i++) {
            AnimObjArr[i].SetActive(false);
            AnimObjArr[i].GetComponent<TweenAlpha>().ResetToBeginning();
        }
        yield return new WaitForSeconds(0.3f);
        for (var i = 0; i < AnimObjArr.Length; i++) {
            AnimObjArr[i].SetActive(true);
            AnimObjArr[i].GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(0.15f);
        }
    }

    public void OnStartGame() {
        Visible = false;

        // Until a language is set, the language screen opens first, with the tower and the store
        // as its two callbacks.
        if (!RecordMgr.Instance.IsInitLanguage) {
            SetLangUI.Instance.Open(() => {
                LevelTowerUI.Instance.Visible = true;
            }, OnStore);
        } else {
            LevelTowerUI.Instance.Visible = true;
        }
    }

    public void OnExam() {
        Visible = false;
        ExamTowerUI.Instance.Visible = true;
    }

    public void OnTotalExam() {
        Visible = false;
        GlobalData.Instance.Chap = 9999;
        GaMgr.Instance.LogScreen("單人測驗介面(總複習)");
        SceneManager.LoadScene("NewExamLevel_NGUI");
    }

    public void OnTwoPlayerExam() {
        Visible = false;
        GaMgr.Instance.LogScreen("雙人測驗介面");
        SceneManager.LoadScene("NewMutiExamLevel_NGUI");
    }

    public void OnPinyin() {
        Visible = false;

        GaMgr.Instance.LogScreen("拼音介面");
        SceneManager.LoadScene("PinYin");
    }

    public void OnGallery() {
        Visible = false;
        GalleryUI.Instance.Visible = true;
    }

    public void OnAchievement() {
        Visible = false;
        AchievementUI.Instance.Visible = true;
    }

    public void OnStore() {
        Visible = false;
        // Closing the store returns to the menu.
        StoreUI.Instance.Open(() => { Visible = true; });
    }

    public void OnOption() {
        Visible = false;
        OptionUI.Instance.Visible = true;
    }
    #endregion
}
