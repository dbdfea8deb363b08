/*
 * Shows the teaching-word mode picker, with no fade. Open stores a next callback and a store
 * callback, then activates the root and marks the current mode. A word button writes
 * RecordMgr.Language and logs the switch, and mixed mode is gated behind a diamond unlock. OnNext
 * marks the initial language as set, hides the picker and hands control to the next callback.
 */
using UnityEngine;

public class SetLangUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several SetLangUI objects wake, the last one wins.
    /// </summary>
    public static SetLangUI Instance { get; private set; }

    public GameObject VisibleRoot;
    /// <summary>
    /// 語系選項按鈕群物件
    /// </summary>
    public GameObject[] LangObjArr;
    /// <summary>
    /// 語系選項鎖物件
    /// </summary>
    public GameObject LockObj;

    /// <summary>
    /// Both come from Open and may be null; each use checks before calling.
    /// </summary>
    private System.Action mNextCb;
    private System.Action mStoreCb;

    /// <summary>
    /// 可視性
    /// </summary>
    public bool Visible
    {
        get { return VisibleRoot.activeSelf; }
        set 
        {            
            // The root switches at once, and markers are refreshed only when showing.
            VisibleRoot.SetActive(value);

            if(value)
            {
                _OnOpen();
            }
        }
    }

    #region Unity API
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }
    #endregion

    #region Private
    private void _OnOpen()
    {
        // 判定目前語言
        var recMgr = RecordMgr.Instance;
        string curLang = recMgr.Language;

        // LangObjArr needs at least three elements, in hira, kata, mixed order.
        LangObjArr[0].SetActive(curLang == "hira");
        LangObjArr[1].SetActive(curLang == "kata");
        LangObjArr[2].SetActive(curLang == "hira+kata");

        LockObj.SetActive(!recMgr.IsUnlockMixMode);
    }
    #endregion

    #region CallBack
    /// <summary>
    /// 設定語系回呼函式
    /// </summary>
    public void OnSetLang(GameObject obj)
    {
        RecordMgr recMgr = RecordMgr.Instance;
        GaMgr ga = GaMgr.Instance;

        switch (obj.name)
        {
            case "WordBtn1":
                recMgr.Language = "hira";
                ga.LogEvent("發音", "切換模式", "平假名");
                break;
            case "WordBtn2":
                recMgr.Language = "kata";
                ga.LogEvent("發音", "切換模式", "片假名");
                break;
            case "WordBtn3":
                {
                    // When mixed mode is locked, the language is left unchanged. A successful
                    // unlock pays and unlocks but does not select mixed mode; it only hides the
                    // lock marker.
                    if(recMgr.IsUnlockMixMode)
                    {
                        recMgr.Language = "hira+kata";

                        ga.LogEvent("發音", "切換模式", "混合");
                    }
                    else
                    {
                        ga.LogEvent("發音", "詢問解鎖", "混合");

                        string askText = string.Format(CStringData.GetString("UnlockString_MixMode"), CCommonData.Data.UnlockMixModeCost);
                        MsgBoxUI.Instance.ShowAsk(askText, () =>
                        {
                            // The cost is read again at confirm time and compared with the balance
                            // then; with a cost of 50 and 30 held, the fail branch runs.
                            int costDiamond = CCommonData.Data.UnlockMixModeCost;

                            // 鑽石充足
                            if(recMgr.Diamond >= costDiamond)
                            {
                                recMgr.Diamond -= costDiamond;
                                recMgr.IsUnlockMixMode = true;

                                string successText = CStringData.GetString("UnlockSuccess_MixMode");
                                MsgBoxUI.Instance.ShowSuccess(successText, () =>
                                {
                                    LockObj.SetActive(false);
                                });
                            }
                            // 鑽石不足
                            else
                            {
                                // The fail box's first callback leaves the picker for the menu,
                                // marks the initial language step as done, and runs the store
                                // callback 0.1 seconds later if one was given. The second calls
                                // the ad reward.
                                MsgBoxUI.Instance.ShowFail(null, () =>
                                {
                                    Visible = false;
                                    recMgr.IsInitLanguage = true;
                                    MenuUI.Instance.Visible = true;
                                    if(mStoreCb != null)
                                    {
                                        TimerMgr.Instance.CreateTimer(mStoreCb, 0.1f);
                                    }
                                },() =>
                                {
                                    RewardAdmob.Instance.Reward_Admob();
                                });
                            }                            
                        });
                    }
                }
                break;
        }

        // Runs right after the switch, so in the locked case it redraws the markers for the
        // unchanged language.
        LangObjArr[0].SetActive(recMgr.Language == "hira");
        LangObjArr[1].SetActive(recMgr.Language == "kata");
        LangObjArr[2].SetActive(recMgr.Language == "hira+kata");
    }

    public void OnNext()
    {
        // Marks the initial choice as made before hiding, even if no word button was pressed.
        RecordMgr.Instance.IsInitLanguage = true;

        Visible = false;
        if(mNextCb != null)
        {
            mNextCb();
        }
    }
    #endregion

    /// <summary>
    /// Sets both callbacks before showing; setting Visible directly would keep whatever callbacks
    /// an earlier Open left.
    /// </summary>
    public void Open(System.Action nextCb, System.Action storeCb)
    {
        mNextCb = nextCb;
        mStoreCb = storeCb;
        Visible = true;
    }
}
