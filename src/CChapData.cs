/*
 * Stores one chapter's progress: its levels' CLvData entries, looked up by level number, plus the
 * set of cleared words. The completion checks walk levels 1 through the chapter's maximum from
 * CLevelData.ChapMaxLvDict and treat a missing level as not done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 章節關卡資料
/// </summary>
[Serializable]
public class CChapData
{
    /// <summary>
    /// 章節
    /// </summary>
    public int Chap;
    /// <summary>
    /// 已消除單字位置
    /// </summary>
    public List<string> ClearWordList = new List<string>();
    /// <summary>
    /// 關卡資料清單
    /// </summary>
    [SerializeField]
    public List<CLvData> LvDataList = new List<CLvData>();

    public CChapData(int chap)
    {
        this.Chap = chap;
        // Every chapter starts with level 1 present, so level 1 is always playable.
        var lvData = new CLvData(1);
        this.LvDataList.Add(lvData);
    }

    public int NowMaxLv
    {
        get
        {
            // Starts at 1, so an empty list still reports level 1. For example, levels {1, 4, 2}
            // give 4.
            int lv = 1;
            foreach (var lvData in this.LvDataList)
            {
                if (lvData.Lv > lv)
                {
                    lv = lvData.Lv;
                }
            }
            return lv;
        }
    }

    public bool IsAllClear
    {
        get
        {
            // Level numbers are checked one by one, so a gap such as no data for level 3 makes the
            // result false even if later levels are cleared.
            for (int lv = 1; lv <= CLevelData.ChapMaxLvDict[this.Chap]; lv++)
            {
                var lvData = this.GetLvData(lv);
                if (lvData == null || !lvData.IsClearStage)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public bool IsAllReward
    {
        get
        {
            for (int lv = 1; lv <= CLevelData.ChapMaxLvDict[this.Chap]; lv++)
            {
                var lvData = this.GetLvData(lv);
                if (lvData == null || !lvData.IsGetRewardGold)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 取得關卡資料索引
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    private int _GetLvDataIdx(int lv)
    {
        // Returns the first entry with this level, or -1 when none matches.
        return this.LvDataList.FindIndex(d => { return d.Lv == lv; });
    }

    /// <summary>
    /// 是否有關卡資料
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public bool HasLvData(int lv)
    {
        int lvDataIdx = this._GetLvDataIdx(lv);
        return lvDataIdx != -1;
    }

    /// <summary>
    /// 取得關卡資料
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public CLvData GetLvData(int lv)
    {
        int lvDataIdx = this._GetLvDataIdx(lv);
        if (lvDataIdx != -1)
        {
            return this.LvDataList[lvDataIdx];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 新增關卡資料
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public CLvData AddLvData(int lv)
    {
        // Duplicates are not checked here; callers test HasLvData first, as the record migration
        // does.
        var lvData = new CLvData(lv);
        this.LvDataList.Add(lvData);
        return lvData;
    }

    /// <summary>
    /// 新增單字
    /// </summary>
    /// <param name="word"></param>
    public void AddWord(string word)
    {
        // A word already present is not added again.
        if (!this.ClearWordList.Contains(word))
        {
            this.ClearWordList.Add(word);
        }
        // Empty entries are purged, because splitting an empty saved word list yields one empty
        // string.
        if (this.ClearWordList.Contains(string.Empty))
        {
            this.ClearWordList.RemoveAll(d => { return d == string.Empty; });
        }
    }

    /// <summary>
    /// 清除所有關卡獎勵
    /// </summary>
    public void ClearAllReward()
    {
        // Only levels 1 through the chapter's configured maximum are reset.
        for (int lv = 1; lv <= CLevelData.ChapMaxLvDict[this.Chap]; lv++)
        {
            var lvData = this.GetLvData(lv);
            lvData.IsGetRewardGold = false;
        }
    }
}
