using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 章節資訊
/// </summary>
[Serializable]
public class CChapInfo
{
    /// <summary>
    /// 上次章節
    /// </summary>
    public int LastChap = 1;
    /// <summary>
    /// 章節資料清單
    /// </summary>
    [SerializeField]
    public List<CChapData> ChapDataList = new List<CChapData>();

    public CChapInfo()
    {
    }

    /// <summary>
    /// 取得章節資料索引
    /// </summary>
    /// <param name="chap"></param>
    /// <returns></returns>
    private int _GetChapDataIdx(int chap)
    {
        return this.ChapDataList.FindIndex(d => { return d.Chap == chap; });
    }

    /// <summary>
    /// 是否有章節資料
    /// </summary>
    /// <param name="chap"></param>
    /// <returns></returns>
    public bool HasChapData(int chap)
    {
        int chapDataIdx = this._GetChapDataIdx(chap);
        return chapDataIdx != -1;
    }

    /// <summary>
    /// 取得章節資料
    /// </summary>
    /// <param name="chap"></param>
    /// <returns></returns>
    public CChapData GetChapData(int chap)
    {
        int chapDataIdx = this._GetChapDataIdx(chap);
        if (chapDataIdx != -1)
        {
            return this.ChapDataList[chapDataIdx];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 新增章節資料
    /// </summary>
    /// <param name="chap"></param>
    /// <returns></returns>
    public CChapData AddChapData(int chap)
    {
        var chapData = new CChapData(chap);
        this.ChapDataList.Add(chapData);
        return chapData;
    }
}
