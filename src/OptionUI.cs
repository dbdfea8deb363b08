/*
 * Drives the options panel. It fades in and out with a TweenAlpha, and each time it opens it reads
 * the saved settings from RecordMgr into its toggle markers, volume sliders and language sprite.
 * Button choices are written back to RecordMgr. Teaching words, color mode and system language are
 * applied by loading the Menu scene, not by redrawing in place. Locked options share a
 * diamond-unlock dialog built on MsgBoxUI, whose two callbacks let each caller decide what to
 * change and what to run afterwards. The Google save switch chains connect, load and sometimes
 * save through GConnectMgr and GSaveMgr, with LoadingUI shown until the chain ends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 選項介面
/// </summary>
public class OptionUI : BaseUI
{
    /// <summary>
    /// Set in Awake; if several OptionUI objects wake, the last one wins.
    /// </summary>
    public static OptionUI Instance { get; private set; }

    #region Field
    /// <summary>
    /// NGUI自動排版物件
    /// </summary>
    public UIGrid Grid;
    /// <summary>
    /// Selection markers for the three teaching-word modes; _UpdateModeOption keeps at most one of
    /// them active.
    /// </summary>
    public GameObject TeachWord01;
    public GameObject TeachWord02;
    public GameObject TeachWord03;
    /// <summary>
    /// Shown while mixed mode is still locked.
    /// </summary>
    public GameObject LockWordObj03;
    /// <summary>
    /// Color-mode markers: after _UpdateColorOption exactly one of these two circles is active, and
    /// the lock marker shows while monochrome is locked.
    /// </summary>
    public GameObject MultiColorCircleObj;
    public GameObject MonochromeCircleObj;
    public GameObject MonochromeLockObj;
    /// <summary>
    /// Google保存物件
    /// </summary>
    public GameObject GoogleSaveObj;
    /// <summary>
    /// Google保存開啟標誌物件
    /// </summary>
    public GameObject OnCircleObj;
    /// <summary>
    /// Google保存關閉標誌物件
    /// </summary>
    public GameObject OffCircleObj;
    /// <summary>
    /// 聲音總音量調整滑桿
    /// </summary>
    public UISlider TotalVolumeSlider;
    /// <summary>
    /// 背景音樂音量調整滑桿
    /// </summary>
    public UISlider BgMusicSlider;
    /// <summary>
    /// 語系按鈕圖示
    /// </summary>
    public UISprite LangBtnSprite;
    /// <summary>
    /// 語系選擇UI
    /// </summary>
    public GameObject LangPanel;
    /// <summary>
    /// 語系圖示
    /// </summary>
    public GameObject[] LangSelectedObjArr;
    #endregion

    #region Property
    /// <summary>
    /// 可視性
    /// </summary>
    public override bool Visible
    {
        // Reports true during a fade-out as well, because the root is only deactivated after the
        // reverse tween finishes.
        get { return VisibleRoot.activeSelf; }
        set
        {
            // Runs for both showing and hiding, before any tween starts.
            InputMgr.Instance.UpdateLayer(gameObject, value);

            if (value)
            {
                VisibleRoot.SetActive(value);              

                // A hide that was still fading left _OnClose on the tween's finish list; removing
                // it stops that pending callback from deactivating the root after this reopen.
                EventDelegate.Remove(Ta.onFinished, _OnClose);
                Ta.PlayForward();
                _OnOpen();
            }
            else
            {
                // The root stays active here; _OnClose deactivates it once the reverse fade ends,
                // so the panel remains visible while fading out.
                Ta.AddOnFinished(_OnClose);
                Ta.PlayReverse();
            }
        }
    }
    /// <summary>
    /// Looked up on every access, so VisibleRoot must carry a TweenAlpha or Visible throws a null
    /// reference.
    /// </summary>
    private TweenAlpha Ta { get { return VisibleRoot.GetComponent<TweenAlpha>(); } }
    #endregion

    #region Unity API
    private void Awake()
    {
        Instance = this;
    }  

    private void Start()
    {
        // Esc on this panel acts like the back button.
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);

        // The grid is re-enabled with a 300-unit cell height so NGUI lays the rows out again with
        // that spacing.
        GoogleSaveObj.SetActive(true);
        Grid.cellHeight = 300f;
        Grid.enabled = true;
    }   
    #endregion

    #region Private
    private void _OnOpen()
    {
        var recMgr = RecordMgr.Instance;
        // Opening this panel marks the initial language choice as made.
        recMgr.IsInitLanguage = true;

        _UpdateModeOption();
        _UpdateColorOption();
        _UpdateGoogleSaveOption();

        // Sliders start from the stored volumes each time the panel opens.
        TotalVolumeSlider.value = recMgr.TotalVolume;
        BgMusicSlider.value = recMgr.BgMusic;

        // A language outside these three cases leaves the sprite name unchanged.
        switch (recMgr.SysLanguage)
        {
            case ESysLanguage.TW:
                LangBtnSprite.spriteName = "正體中文";
                break;
            case ESysLanguage.CN:
                LangBtnSprite.spriteName = "簡體中文";
                break;
            case ESysLanguage.EN:
                LangBtnSprite.spriteName = "英文";
                break;
        }

        // The enum value is shifted down by one to index the markers: value 1 lights element 0 and
        // value 2 lights element 1. A value of 0, or one past the array's end, leaves every marker
        // off.
        for (int i=0; i<LangSelectedObjArr.Length; ++i)
        {
            int index = ((int)recMgr.SysLanguage) - 1;
            LangSelectedObjArr[i].SetActive(i == index);
        }
    }

    private void _OnClose()
    {
        // Stops any Invoke calls still pending on this behaviour before the root is hidden.
        CancelInvoke();
        VisibleRoot.SetActive(false);
    }
    #endregion

    #region CallBack
    /// <summary>
    /// Starts this panel's fade-out and shows the main menu at once; Start also binds it to Esc.
    /// </summary>
    public void OnBack()
    {
        Visible = false;
        MenuUI.Instance.Visible = true;
    }

    /// <summary>
    /// 改變教學字詞
    /// </summary>
    public void OnChangeTeachWord(GameObject obj)
    {
        RecordMgr recMgr = RecordMgr.Instance;

        // The pressed button is identified by its GameObject name. An unmatched name changes
        // nothing but still reloads the menu.
        switch(obj.name)
        {
            case "Word1_Button":
                recMgr.Language = "hira";
                break;
            case "Word2_Button":
                recMgr.Language = "kata";
                break;
            case "Word3_Button":
                // Mixed mode must be unlocked first. The locked path returns before the reload
                // below, so in that case the menu is reloaded only from the unlock dialog's
                // success callback.
                if(recMgr.IsUnlockMixMode)
                {
                    recMgr.Language = "hira+kata";
                }
                else
                {
                    int costDiamond = CCommonData.Data.UnlockMixModeCost;
                    string askText = string.Format(CStringData.GetString("UnlockString_MixMode"), costDiamond);
                    string successText = CStringData.GetString("UnlockSuccess_MixMode");

                    // The first callback pays and switches to mixed mode. The second runs after
                    // the success message closes; it logs the menu screen and loads the Menu
                    // scene.
                    _ShowUnlockMsgUI(askText, successText, costDiamond, () =>
                    {
                        recMgr.Diamond -= costDiamond;
                        recMgr.IsUnlockMixMode = true;
                        recMgr.Language = "hira+kata";
                    },
                        () =>
                        {
                            GaMgr.Instance.LogScreen("選單介面");

                            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
                            return;

                        });

                    return;
                }
                break;
        }

        _UpdateModeOption();

        GaMgr.Instance.LogScreen("選單介面");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }

    public void OnMultiColor()
    {
        RecordMgr recMgr = RecordMgr.Instance;
        // Already multicolor: nothing changes and the menu is not reloaded.
        if (!recMgr.IsMonochromeMode)
        {
            return;
        }
        recMgr.IsMonochromeMode = false;

        GaMgr.Instance.LogScreen("選單介面");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }

    public void OnMonochromeColor()
    {
        RecordMgr recMgr = RecordMgr.Instance;

        // Pressing the active mode does nothing.
        if(recMgr.IsMonochromeMode)
        {
            return;
        }

        // Once monochrome is unlocked, switching costs nothing. Otherwise the diamond dialog runs,
        // and on success it both unlocks and selects monochrome before loading the menu.
        if (recMgr.IsUnlockMonochromeMode)
        {
            recMgr.IsMonochromeMode = true;

            GaMgr.Instance.LogScreen("選單介面");
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        }
        else
        {           
            int costDiamond = CCommonData.Data.UnlockMonochromeCost;
            string askText = string.Format(CStringData.GetString("OptionMonochromeCheck"), costDiamond);
            string successText = CStringData.GetString("MonochromeUnlockSuccess");

            _ShowUnlockMsgUI(askText, successText, costDiamond, () =>
            {
                recMgr.Diamond -= costDiamond;
                recMgr.IsUnlockMonochromeMode = true;
                recMgr.IsMonochromeMode = true;
            },
                () =>
                {
                    GaMgr.Instance.LogScreen("選單介面");
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
                    return;

                });
        }
    }

    /// <summary>
    /// 開啟Google保存
    /// </summary>
    public void OnOpenGoogleSave()
    {
        RecordMgr recMgr = RecordMgr.Instance;

        // Already on: returns without reconnecting.
        if(recMgr.IsGoogleSave)
        {
            return;
        }

        LoadingUI loadingUI = LoadingUI.Instance;
        // LoadingUI stays up across the whole connect, load and optional save chain, and every
        // exit path below hides it.
        loadingUI.Visible = true;

        GConnectMgr connectMgr = GConnectMgr.Instance;

        connectMgr.StartConnect(connectRes =>
        {
            // A failed connection ends the chain with the failure message and leaves IsGoogleSave
            // false.
            if (!connectRes)
            {
                loadingUI.Visible = false;

                _ShowGSaveFailedMsg();
                return;
            }

            GSaveMgr saveMgr = GSaveMgr.Instance;
            saveMgr.StartLoad((loadRes, loadState) =>
            {
                if(!loadRes)
                {
                    loadingUI.Visible = false;

                    _ShowGSaveFailedMsg();
                    return;
                }
                     
                // The flag is set as soon as loading succeeds, before the loadState branches, so
                // all three branches finish with the switch shown as on.
                recMgr.IsGoogleSave = true;
                _UpdateGoogleSaveOption();

                // loadState picks the follow-up: 1 loads the Menu scene, 0 only closes the loading
                // screen, and any other value writes a save first and closes the loading screen
                // whatever the save result is.
                if(loadState == 1)
                {
                    loadingUI.Visible = false;

                    GaMgr.Instance.LogScreen("選單介面");
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
                }
                else if(loadState == 0)
                {
                    loadingUI.Visible = false;
                    return;
                }
                else
                {
                    saveMgr.Save(saveRes =>
                    {
                        loadingUI.Visible = false;
                    });
                }
            });
        });
    }

    /// <summary>
    /// 關閉Google保存
    /// </summary>
    public void OnCloseGoogleSave()
    {
        RecordMgr recMgr = RecordMgr.Instance;

        if (!recMgr.IsGoogleSave)
        {
            return;
        }

        LoadingUI loadingUI = LoadingUI.Instance;
        loadingUI.Visible = true;

        // The disconnect result is ignored: the flag is cleared and the markers updated even if
        // the callback reports failure.
        GConnectMgr.Instance.Disconnect(res =>
        {
            loadingUI.Visible = false;
            recMgr.IsGoogleSave = false;
            _UpdateGoogleSaveOption();
        });
    }

    /// <summary>
    /// 改變總音量
    /// </summary>
    public void OnChangeTotalVolume(UISlider slider)
    {
        // Passes the slider value straight to SoundMgr; NGUI slider values run from 0 to 1.
        SoundMgr.Instance.TotalValue = slider.value;
    }

    /// <summary>
    /// 改變背景音樂 音量
    /// </summary>
    public void OnChangeBgMusic(UISlider slider)
    {
        SoundMgr.Instance.BgValue = slider.value;
    }

    /// <summary>
    /// 開啟語系選擇UI
    /// </summary>
    public void OnOpenLangUI()
    {
        LangPanel.SetActive(true);
    }

    /// <summary>
    /// 關閉語系選擇UI
    /// </summary>
    public void OnCloseLangUI()
    {
        LangPanel.SetActive(false);
    }

    /// <summary>
    /// 改變語系
    /// </summary>
    public void OnChangeLang(GameObject obj)
    {
        RecordMgr recMgr = RecordMgr.Instance;

        // As with the teaching-word buttons, the language is chosen by button name. An unmatched
        // name keeps the current language but still reloads the menu.
        switch(obj.name)
        {
            case "TwSprite":
                recMgr.SysLanguage = ESysLanguage.TW;
                break;
            case "CnSprite":
                recMgr.SysLanguage = ESysLanguage.CN;
                break;
            case "EnSprite":
                recMgr.SysLanguage = ESysLanguage.EN;
                break;
        }

        GaMgr.Instance.LogScreen("選單介面");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }

    public void OnCredit()
    {
        // Fades this panel out and shows the credits panel in its place.
        Visible = false;
        OptionCreditUI.Instance.Visible = true;
    }
 
    #endregion

    #region Private
    /// <summary>
    /// 更新模式選項
    /// </summary>
    private void _UpdateModeOption()
    {
        RecordMgr recMgr = RecordMgr.Instance;

        // 判定目前語言
        string curLang = recMgr.Language;

        // Each marker matches one of the three known language strings; any other string leaves all
        // three off.
        TeachWord01.SetActive(curLang == "hira");
        TeachWord02.SetActive(curLang == "kata");
        TeachWord03.SetActive(curLang == "hira+kata");
        LockWordObj03.SetActive(!recMgr.IsUnlockMixMode);
    }

    /// <summary>
    /// 更新顏色選項
    /// </summary>
    private void _UpdateColorOption()
    {
        RecordMgr recMgr = RecordMgr.Instance;

        MultiColorCircleObj.SetActive(!recMgr.IsMonochromeMode);
        MonochromeCircleObj.SetActive(recMgr.IsMonochromeMode);
        MonochromeLockObj.SetActive(!recMgr.IsUnlockMonochromeMode);
    }

    /// <summary>
    /// 更新Google保存選項
    /// </summary>
    private void _UpdateGoogleSaveOption()
    {
        bool bGSave = RecordMgr.Instance.IsGoogleSave;
        OnCircleObj.SetActive(bGSave);
        OffCircleObj.SetActive(!bGSave);
    }

    /// <summary>
    /// 顯示解鎖過關訊息
    /// </summary>
    private void _ShowUnlockMsgUI(string askText, string successText, int costDiamond, System.Action changeValueCb, System.Action successEndCb)
    {
        RecordMgr recMgr = RecordMgr.Instance;

        // The diamond check happens when the player confirms, not when the dialog opens, so the
        // balance at that moment decides the outcome. The helper deducts nothing itself:
        // changeValueCb must pay and unlock, and successEndCb runs only after the success box is
        // closed.
        MsgBoxUI.Instance.ShowAsk(askText, () =>
        {               
            // 鑽石充足
            if (recMgr.Diamond >= costDiamond)
            {                   
                // 改變相關數值
                changeValueCb.Invoke();

                MsgBoxUI.Instance.ShowSuccess(successText, () =>
                {
                    successEndCb.Invoke();
                });
            }
            // 鑽石不足
            else
            {
                // Too few diamonds, for example cost 50 with 30 held. The fail box gets two
                // callbacks. The first leaves the options for the menu and opens its store 0.1
                // seconds later through TimerMgr. The second calls RewardAdmob.Reward_Admob.
                MsgBoxUI.Instance.ShowFail(null, () =>
                {
                    OnBack();
                    TimerMgr.Instance.CreateTimer(() => MenuUI.Instance.OnStore(), 0.1f);
                },() =>
                {
                    RewardAdmob.Instance.Reward_Admob();
                });
            }
        });
    }

    /// <summary>
    /// 開啟GoogleSave失敗訊息
    /// </summary>
    private void _ShowGSaveFailedMsg()
    {
        var msgBoxUI = MsgBoxUI.Instance;
        // Two-step failure message: the first text is shown as a question, and only confirming it
        // shows the second text.
        string msgText = CStringData.GetString("GoogleDriveFileErrror_01");            
        msgBoxUI.ShowAsk(msgText, () =>
        {
            msgText = CStringData.GetString("GoogleDriveFileErrror_02");
            msgBoxUI.ShowMsg(new string[] { msgText }, null);
        });
    }

    #endregion
}
