/*
 * Builds and runs the shop screen. Instance creates the screen from a prefab on first use. Open
 * stores an end callback and fades it in, and each opening rebuilds the item rows from CShopData,
 * skipping what the record already owns. Every row's BuyCb feeds _OnBuyCb, which dispatches on
 * ItemType: 0 buys then consumes a store product for diamonds, 1 trades diamonds for tips, 2
 * spends diamonds on unlocks through a confirm dialog, and 3 buys the all-card unlock. mItemList
 * mirrors the rows under Grid, _RemoveItem keeps the two in step, and a delayed _CheckStoreState
 * poll restores an all-card purchase the store already reports as owned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店UI
/// </summary>
public class StoreUI : BaseUI2
{
    #region Field
    /// <summary>
    /// Backing field for Instance. Unity's null check also treats a destroyed StoreUI as missing,
    /// so a new one is built on the next access.
    /// </summary>
    private static StoreUI mInstance;

    /// <summary>
    /// 鑽石標籤
    /// </summary>
    public UILabel DiamondLabel;
    /// <summary>
    /// Shows the record's tip count; Refresh updates it together with the diamond label.
    /// </summary>
    public UILabel TipLabel;
    /// <summary>
    /// 增加金幣特效預置體
    /// </summary>
    public GameObject GoldPlusPrefab;
    /// <summary>
    /// 增加金幣特效位置物件
    /// </summary>
    public GameObject GoldPlusPos;
    /// <summary>
    /// 項目物件
    /// </summary>
    public GameObject[] ItemPrefabArr;
    /// <summary>
    /// 滾動容器
    /// </summary>
    public UIScrollView SV;
    /// <summary>
    /// 排版工具
    /// </summary>
    public UIGrid Grid;
    /// <summary>
    /// 結束回呼
    /// </summary>
    private System.Action mEndCb;
    /// <summary>
    /// 項目列表
    /// </summary>
    private List<StoreItem> mItemList = new List<StoreItem>();
    #endregion

    #region Property
    /// <summary>
    /// 用來獲取單例對象
    /// </summary>
    public static StoreUI Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Creates the screen under the first registered UIRoot, so a UIRoot must exist
                // before the first access.
                GameObject obj = NGUITools.AddChild(UIRoot.list[0].gameObject, ResourceMgr.Instance.StoreUiPrefab);
                mInstance = obj.GetComponent<StoreUI>();
            }
            return mInstance;
        }
    }
    /// <summary>
    /// 可視性
    /// </summary>    
    protected override bool Visible
    {
        get { return VisibleRoot.activeSelf; }
        set
        {
            // Publishes the open state to GlobalData.OnStore before any tween, for both showing
            // and hiding.
            GlobalData.Instance.OnStore = value;

            InputMgr.Instance.UpdateLayer(gameObject, value);

            if (value)
            {
                VisibleRoot.SetActive(value);

                // Drops an _OnClose left by an unfinished fade-out so it cannot hide the root
                // after this reopen.
                EventDelegate.Remove(Ta.onFinished, _OnClose);
                Ta.PlayForward();
                _OnOpen();
            }
            else
            {
                // Deactivating the root waits for the reverse fade to finish in _OnClose.
                Ta.AddOnFinished(_OnClose);
                Ta.PlayReverse();
            }
        }
    }
    /// <summary>
    /// Fetched on each access, so VisibleRoot must carry a TweenAlpha.
    /// </summary>
    private TweenAlpha Ta { get { return VisibleRoot.GetComponent<TweenAlpha>(); } }
    /// <summary>
    /// 上一次點擊
    /// </summary>
    public string lastClick { get; set; }
    #endregion

    #region Unity API
    private void Start()
    {
        // The first purchase check runs 0.1 seconds after Start, and _CheckStoreState reschedules
        // itself until it can decide. _OnClose's CancelInvoke also cancels a poll that is still
        // pending.
        Invoke("_CheckStoreState", 0.1f);
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
    }
    #endregion

    #region Private
    /// <summary>
    /// 開啟時處理
    /// </summary>
    private void _OnOpen()
    {
        // 銷毀物件
        for (int i = 0; i < mItemList.Count; ++i)
        {
            // Rows from the previous opening are destroyed, so each opening shows a list built
            // from the current record.
            Destroy(mItemList[i].gameObject);
        }
        mItemList.Clear();

        var recMgr = RecordMgr.Instance;
        var recData = RecordMgr.RData;

        // Turns false after the first chapter-unlock row, so only that row keeps an active buy
        // button.
        bool isFirstUnlock = true;

        // 生成項目
        foreach (string strID in CShopData.IdList)
        {
            var sData = CShopData.GetData(strID);
            int type = sData.ItemType;
            switch (type)
            {
                case 0:
                    {
                        // ItemType doubles as the prefab index, so ItemPrefabArr needs an entry
                        // for each type from 0 to 3. Types 0 and 1 show the shop data's own texts.
                        GameObject obj = NGUITools.AddChild(Grid.gameObject, ItemPrefabArr[type]);
                        var item = obj.GetComponent<StoreItem>();
                        item.FrontLabel.text = sData.FrontText;
                        item.BackLabel.text = sData.BackText;
                        item.ID = strID;
                        item.BuyCb += _OnBuyCb;
                        mItemList.Add(item);
                    }
                    break;
                case 1:
                    {
                        GameObject obj = NGUITools.AddChild(Grid.gameObject, ItemPrefabArr[type]);
                        var item = obj.GetComponent<StoreItem>();
                        item.FrontLabel.text = sData.FrontText;
                        item.BackLabel.text = sData.BackText;
                        item.ID = strID;
                        item.BuyCb += _OnBuyCb;
                        mItemList.Add(item);
                    }
                    break;
                case 2:
                    {
                        // A type 2 ID starting with Unlockchap carries a number after the
                        // underscore, and the chapter offered is that number plus one:
                        // Unlockchap_3 offers chapter 4 and is skipped once chapter 4's data
                        // exists. Unlock_MixMode is skipped once mixed mode is unlocked, and any
                        // other type 2 ID is skipped once ads are removed.
                        var strSplit = strID.Split('_');
                        int chap = -1;
                        if (strSplit[0] == "Unlockchap")
                        {
                            chap = int.Parse(strSplit[1]) + 1;
                            if (recData.ChapInfo.HasChapData(chap))
                            {
                                continue;
                            }
                        }
                        else if(strID == "Unlock_MixMode")
                        {
                            if (recMgr.IsUnlockMixMode)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (recMgr.IsRemoveAdmob)
                            {
                                continue;
                            }
                        }

                        GameObject obj = NGUITools.AddChild(Grid.gameObject, ItemPrefabArr[type]);
                        var item = obj.GetComponent<StoreItem>();
                        // chap stays -1 for non-chapter items, which take their text from DescId;
                        // chapter rows format the chapter number into the Unlockchap string.
                        if (chap == -1)
                        {
                            item.FrontLabel.text = CStringData.GetString(sData.DescId);
                        }
                        else
                        {
                            item.FrontLabel.text = string.Format(CStringData.GetString("Unlockchap"), chap);
                        }
                        item.BackLabel.text = sData.BackText;
                        item.ID = strID;
                        item.BuyCb += _OnBuyCb;
                        // 解鎖關卡相關
                        if (strSplit[0] == "Unlockchap")
                        {
                            // Later chapter rows start disabled; _RemoveItem enables the next row
                            // when the one before it is removed.
                            if (!isFirstUnlock)
                            {                                
                                item.BuyBtn.enabled = false;
                                item.BuyBtn.state = UIButtonColor.State.Disabled;
                            }
                            isFirstUnlock = false;
                        }
                        mItemList.Add(item);
                    }
                    break;
                case 3:
                    {
                        // The all-card row is left out once the all-card flag is set.
                        if (recMgr.IsUnlockAllCard)
                        {
                            continue;
                        }

                        GameObject obj = NGUITools.AddChild(Grid.gameObject, ItemPrefabArr[type]);
                        var item = obj.GetComponent<StoreItem>();
                        item.FrontLabel.text = CStringData.GetString(sData.DescId);
                        item.BackLabel.text = sData.BackText;
                        item.ID = strID;
                        item.BuyCb += _OnBuyCb;                        
                        mItemList.Add(item);
                    }
                    break;
            }
        }

        // Re-enabling the grid and calling Reposition lay out the new rows, and the scroll view
        // returns to its start.
        Grid.enabled = true;
        Grid.Reposition();
        SV.ResetPosition();

        // The donate prompt shows only once: the flag is cleared before the box is shown.
        if(recMgr.IsShowDonate)
        {
            recMgr.IsShowDonate = false;
            MsgBoxUI.Instance.ShowDonate(null);
        }

        Refresh();
    }

    /// <summary>
    /// 關閉時處理
    /// </summary>
    private void _OnClose()
    {
        CancelInvoke();
        VisibleRoot.SetActive(false);
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void OnBack()
    {
        // Fades the shop out, then runs the end callback from Open, if one was given.
        Visible = false;
        if (mEndCb != null)
        {
            mEndCb();
        }
    }

    /// <summary>
    /// 購買回呼
    /// </summary>
    private void _OnBuyCb(string id)
    {
        RecordMgr recMgr = RecordMgr.Instance;
        CShopData sData = CShopData.GetData(id);
        GaMgr ga = GaMgr.Instance;

        Debug.Log("_OnBuyCb: id=" + id + ",StoreId=" + sData.StoreId);
        switch (sData.ItemType)
        {
            case 0:
                {
                    _ShopBuy(sData, () =>
                    {
                        // Diamonds are added only if the consume succeeds and reports the same
                        // product ID; a failed or mismatched consume only logs an event.
                        GIapMgr.Instance.Consume(sData.StoreId, (res, sku) =>
                        {
                            if (!res || sku == string.Empty || sku != sData.StoreId)
                            {
                                ga.LogEvent("商城", "消耗未知錯誤！res=" + res + ",sData.StoreId=" + sData.StoreId + ",sku=" + sku);
                                return;
                            }
                            ga.LogEvent("商城", string.Format("已消耗[{0}]", sData.StoreId));

                            recMgr.Diamond += sData.AddDiamond;
                            ga.LogEvent("商城", "增加金幣：" + sData.AddDiamond);
                            Refresh();
                        });
                    });
                }             
                break;
            case 1:
                {
                    // Tips are bought with diamonds directly; with too few diamonds nothing
                    // changes and no message is shown.
                    int costDiamond = sData.CostDiamond;
                    if (recMgr.Diamond >= costDiamond)
                    {
                        recMgr.Diamond -= costDiamond;
                        recMgr.Tip += sData.AddTip;
                    }
                }
                break;
            case 2:
                {
                    _UnlockFunc(id);
                }
                break;
            case 3:
                {
                    _ShopBuy(sData, () =>
                    {
                        // A successful purchase sets the all-card flag, unlocks every word through
                        // RecordMgr and removes this row.
                        recMgr.IsUnlockAllCard = true;
                        RecordMgr.UnlockAllWord();
                        _RemoveItem(id);
                        Refresh();
                    });
                }
                break;
        }

        // Runs right after the dispatch; the purchase paths refresh again in their own callbacks
        // once the store answers.
        Refresh();
    }
    #endregion

    public void Open(System.Action endCb)
    {
        // Visible is protected, so other screens show the shop through here and it is hidden
        // through OnBack.
        mEndCb = endCb;
        Visible = true;
    }

    private void _CheckStoreState()
    {
        RecordMgr recMgr = RecordMgr.Instance;
        // Once the all-card flag is set there is nothing to restore, and the poll ends.
        if (recMgr.IsUnlockAllCard)
        {
            return;
        }

        GIapMgr gIapMgr = GIapMgr.Instance;
        // Retries every second until the purchase manager is initialised and the rows exist, so
        // the later _RemoveItem has a row to find.
        if (!gIapMgr.IsInit || mItemList.Count == 0)
        {
            Invoke("_CheckStoreState", 1);
            return;
        }

        string sku = "lolj.unlock.allcard";
        // If the store reports the product as owned, the flag and word unlock are applied at once.
        // 0.1 seconds later the row is removed, the labels refreshed and the record saved. If it
        // is not owned, the poll stops here.
        if (gIapMgr.IsProductPurchased(sku))
        {
            recMgr.IsUnlockAllCard = true;
            RecordMgr.UnlockAllWord();
            TimerMgr.Instance.CreateTimer(() =>
            {
                _RemoveItem("UnlockAllCard");
                Refresh();
                recMgr.Save();
            }, 0.1f);
        }
    }

    private void _ShopBuy(CShopData sData, System.Action cb)
    {
        GaMgr ga = GaMgr.Instance;
        GIapMgr gIapMgr = GIapMgr.Instance;

        ga.LogEvent("商城", string.Format("詢問購買[{0}]", sData.StoreId));
        // LoadingUI covers the whole purchase and is hidden for every result. A plain failure
        // returns without a message, while a product ID mismatch is logged.
        LoadingUI.Instance.Visible = true;
        gIapMgr.Purchase(sData.StoreId, (res, sku) =>
        {
            LoadingUI.Instance.Visible = false;
            if (!res)
            {
                return;
            }
            else if (sku != sData.StoreId)
            {
                ga.LogEvent("商城", "購買未知錯誤！StoreId=" + sData.StoreId + ",sku=" + sku);
                return;
            }
            ga.LogEvent("商城", string.Format("已購買[{0}]", sData.StoreId));

            // Only a purchase whose product ID matches is added to the store history, and only
            // then does cb run.
            RecordMgr.Instance.AddStoreHistory(sku);
            cb();
        });
    }

    private void _UnlockFunc(string id)
    {
        // Recorded before any check, so lastClick holds the ID even when the unlock returns early.
        lastClick = id;
        var recMgr = RecordMgr.Instance;
        var recData = RecordMgr.RData;
        var chapInfo = recData.ChapInfo;
        int costDiamond = CShopData.GetData(id).CostDiamond;

        // Handles three kinds of type 2 ID: Removead_01, Unlock_MixMode, and chapter IDs in the
        // last branch. Each returns early if the record already owns it.
        if (id == "Removead_01")
        {
            if (recMgr.IsRemoveAdmob)
            {
                return;
            }

            string askText = CStringData.GetString("RemoveadString_01");
            string successText = CStringData.GetString("RemoveadSuccess_01");

            // Ad removal pays, sets the flag and calls AdMgr.DestroyBAd inside the change
            // callback; Refresh runs after the success box closes.
            _ShowUnlockMsgUI(askText, successText, costDiamond, () =>
            {
                recMgr.Diamond -= costDiamond;
                recMgr.IsRemoveAdmob = true;

                AdMgr.Instance.DestroyBAd();
            }, Refresh);
        }
        else if (id == "Unlock_MixMode")
        {
            if (recMgr.IsUnlockMixMode)
            {
                return;
            }

            string askText = string.Format(CStringData.GetString("UnlockString_MixMode"), costDiamond);
            string successText = CStringData.GetString("UnlockSuccess_MixMode");
            _ShowUnlockMsgUI(askText, successText, costDiamond, () =>
            {
                recMgr.Diamond -= costDiamond;
                recMgr.IsUnlockMixMode = true;
            },
                () =>
                {
                    // Mixed mode's row is removed only after the success box is closed.
                    _RemoveItem(id);
                    Refresh();
                });
        }
        else
        {
            var strSplit = id.Split('_');
            // Same rule as in _OnOpen: the ID's number plus one is the chapter, so Unlockchap_3
            // unlocks chapter 4.
            int chap = int.Parse(strSplit[1]) + 1;
            if (chapInfo.HasChapData(chap))
            {
                return;
            }

            string askText = string.Format(CStringData.GetString("UnlockString"), costDiamond, chap);
            string successText = string.Format(CStringData.GetString("UnlockSuccess"), chap);
            _ShowUnlockMsgUI(askText, successText, costDiamond, () =>
            {
                recMgr.Diamond -= costDiamond;
                // The analytics code is 100 followed by the chapter as two digits: chapter 4 sends
                // 10004 and chapter 12 sends 10012.
                GaMgr.Instance.SendAnalytics(string.Format("100{0:00}", chap), 0);

                // The chapter is recorded and RecordMgr.OnDataChange called, then the row is
                // removed at once inside the change callback, before the success box appears.
                chapInfo.AddChapData(chap);
                RecordMgr.OnDataChange();

                _RemoveItem(id);

                Grid.enabled = true;
            }, Refresh);
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        var recMgr = RecordMgr.Instance;

        // Both labels are read from the record, so calling this after any balance change keeps the
        // display current.
        DiamondLabel.text = recMgr.Diamond.ToString();

        TipLabel.text = recMgr.Tip.ToString();
    }

    private void _ShowUnlockMsgUI(string askText, string successText, int costDiamond, System.Action changeValueCb, System.Action successEndCb)
    {
        RecordMgr recMgr = RecordMgr.Instance;

        // The balance is checked when the player confirms. changeValueCb must do the paying, and
        // successEndCb waits for the success box to close. With too few diamonds the fail box gets
        // no first callback, and its second callback calls the ad reward.
        MsgBoxUI.Instance.ShowAsk(askText, () =>
        {
            // 鑽石充足
            if (recMgr.Diamond >= costDiamond)
            {
                // 改變相關數值
                changeValueCb();

                MsgBoxUI.Instance.ShowSuccess(successText, () =>
                {                        
                    successEndCb();
                });
            }
            // 鑽石不足
            else
            {
                MsgBoxUI.Instance.ShowFail(null, null, () =>
                {
                    RewardAdmob.Instance.Reward_Admob();
                });
            }
        });
    }

    private void _RemoveItem(string strID)
    {
        // Matches by substring, so the first row whose ID contains strID is the one removed.
        int index = mItemList.FindIndex(x => x.ID.Contains(strID));
        if (index == -1)
        {
            return;
        }

        StoreItem item = mItemList[index];
        Destroy(item.gameObject);
        mItemList.Remove(item);

        // The row that moves into the removed row's index gets its buy button enabled: removing
        // Unlockchap_1 from index 2 turns on Unlockchap_2, now at index 2. The grid is then
        // re-enabled so it lays out again.
        if (index < mItemList.Count)
        {
            item = mItemList[index];
            item.BuyBtn.enabled = true;
        }

        Grid.enabled = true;
    }

    public void ShowGoldFx(int value)
    {
        // Spawns the gold effect under GoldPlusPos at its local origin, labelled with the value,
        // for example + 30.
        GameObject obj = NGUITools.AddChild(GoldPlusPos, GoldPlusPrefab);
        obj.GetComponent<GoldPlus>().Label01.text = " + " + value.ToString();
        obj.transform.localPosition = Vector3.zero;
    }
}
