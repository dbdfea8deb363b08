using System;
using UnityEngine;

/// <summary>
/// 訊息框 (詢問、成功、鑽石不足、分頁訊息、支持)
/// </summary>
public class MsgBoxUI : BaseUI
{
    #region Field
    private static MsgBoxUI mInstance;

    /// <summary>
    /// 訊息標籤
    /// </summary>
    public UILabel TextLabel;
    /// <summary>
    /// 頁數標籤 (分頁訊息)
    /// </summary>
    public UILabel PageLabel;
    /// <summary>
    /// 按鈕物件
    /// </summary>
    public GameObject OkBtn;
    public GameObject CancelBtn;
    public GameObject StoreBtn;
    public GameObject AdBtn;
    public GameObject NextBtn;
    public GameObject CloseBtn;
    /// <summary>
    /// 章節單字物件與圖示
    /// </summary>
    public GameObject ChapRoot;
    public UISprite[] ChapSpriteArr;

    private Action mOkCb;
    private Action mStoreCb;
    private Action mAdCb;
    private Action mEndCb;
    private Action mEscCb;
    private string[] mPageArr;
    private int mPageIdx;
    #endregion

    #region Property
    public static MsgBoxUI Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject obj = NGUITools.AddChild(UIRoot.list[0].gameObject, ResourceMgr.Instance.MsgBoxUiPrefab);
                mInstance = obj.GetComponent<MsgBoxUI>();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 是否已建立
    /// </summary>
    public static bool IsInit
    {
        get { return mInstance != null; }
    }

    public override bool Visible
    {
        get { return VisibleRoot.activeSelf; }
        set
        {
            InputMgr.Instance.UpdateLayer(gameObject, false);
            if (value)
            {
                InputMgr.Instance.UpdateLayer(gameObject, true);
                VisibleRoot.SetActive(value);

                EventDelegate.Remove(Ta.onFinished, _OnClose);
                Ta.PlayForward();
            }
            else
            {
                Ta.AddOnFinished(_OnClose);
                Ta.PlayReverse();
            }
        }
    }
    private TweenAlpha Ta { get { return VisibleRoot.GetComponent<TweenAlpha>(); } }
    #endregion

    #region Unity API
    private void Awake()
    {
        InputMgr.Instance.RegEscKeyUp(gameObject, () => { mEscCb(); });
    }
    #endregion

    #region Private
    /// <summary>
    /// 開啟：設定文字，只顯示指定的按鈕
    /// </summary>
    private void _Open(string text, Action escCb, params GameObject[] btnArr)
    {
        mOkCb = mStoreCb = mAdCb = mEndCb = null;
        mEscCb = escCb;
        TextLabel.text = text;
        foreach (GameObject btn in new GameObject[] { OkBtn, CancelBtn, StoreBtn, AdBtn, NextBtn, CloseBtn })
        {
            btn.SetActive(Array.IndexOf(btnArr, btn) != -1);
        }
        ChapRoot.SetActive(false);
        PageLabel.gameObject.SetActive(false);
        Visible = true;
    }

    private void _OnClose()
    {
        VisibleRoot.SetActive(false);
    }

    /// <summary>
    /// 關閉後執行回呼 (淡出中再按不會重複執行)
    /// </summary>
    private void _Close(Action cb)
    {
        mOkCb = mStoreCb = mAdCb = mEndCb = null;
        Visible = false;
        if (cb != null)
        {
            cb();
        }
    }

    private void _ShowPage()
    {
        TextLabel.text = mPageArr[mPageIdx];
        PageLabel.text = string.Format("{0}/{1}", mPageIdx + 1, mPageArr.Length);
    }
    #endregion

    #region Public
    /// <summary>
    /// 詢問 (確定 / 取消)
    /// </summary>
    public void ShowAsk(string text, Action okCb)
    {
        _Open(text, OnCancel, OkBtn, CancelBtn);
        mOkCb = okCb;
    }

    /// <summary>
    /// 詢問並顯示章節單字
    /// </summary>
    public void ShowAskChap(string text, int chap, Action okCb)
    {
        ShowAsk(text, okCb);
        ChapRoot.SetActive(true);

        var words = CLevelData.GetChapInfo(chap);
        for (int i = 0; i < ChapSpriteArr.Length; i++)
        {
            bool isShow = words != null && i < words.Length;
            ChapSpriteArr[i].gameObject.SetActive(isShow);
            if (isShow)
            {
                ChapSpriteArr[i].spriteName = CWord.AutoGetSprite(words[i], i % 2);
            }
        }
    }

    /// <summary>
    /// 成功 (確定)
    /// </summary>
    public void ShowSuccess(string text, Action okCb)
    {
        _Open(text, OnOk, OkBtn);
        mOkCb = okCb;
    }

    /// <summary>
    /// 鑽石不足 (商店 / 看廣告 / 關閉)，沒有商店回呼時不顯示商店按鈕
    /// </summary>
    public void ShowFail(string text, Action storeCb, Action adCb)
    {
        if (text == null)
        {
            text = CStringData.GetString("MsgBox_NotEnough");
        }
        _Open(text, OnClose, storeCb != null ? StoreBtn : null, AdBtn, CloseBtn);
        mStoreCb = storeCb;
        mAdCb = adCb;
    }

    /// <summary>
    /// 分頁訊息 (下一頁，最後一頁之後執行結束回呼)
    /// </summary>
    public void ShowMsg(string[] pageArr, Action endCb = null)
    {
        _Open(pageArr[0], OnNext, NextBtn);
        mEndCb = endCb;
        mPageArr = pageArr;
        mPageIdx = 0;
        PageLabel.gameObject.SetActive(true);
        _ShowPage();
    }

    /// <summary>
    /// 支持畫面
    /// </summary>
    public void ShowDonate(Action cb)
    {
        ShowSuccess(CStringData.GetString("MsgBox_Donate"), cb);
    }
    #endregion

    #region CallBack
    public void OnOk()
    {
        _Close(mOkCb);
    }

    public void OnCancel()
    {
        _Close(null);
    }

    public void OnStore()
    {
        _Close(mStoreCb);
    }

    public void OnAd()
    {
        _Close(mAdCb);
    }

    public void OnClose()
    {
        _Close(null);
    }

    public void OnNext()
    {
        mPageIdx++;
        if (mPageIdx < mPageArr.Length)
        {
            _ShowPage();
            return;
        }
        _Close(mEndCb);
    }
    #endregion
}
