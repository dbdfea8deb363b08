using System;

/// <summary>
/// 商店購買紀錄
/// </summary>
[Serializable]
public class CStoreBuyHistory
{
    /// <summary>
    /// 現在版號
    /// </summary>
    public int NowVer;
    /// <summary>
    /// 最後時間
    /// </summary>
    public long Tick;
    /// <summary>
    /// ID
    /// </summary>
    public string Id = string.Empty;
    /// <summary>
    /// 軟體包版本號
    /// </summary>
    public string BundleVersion = string.Empty;

    public CStoreBuyHistory(string id)
    {
        this.Id = id;
        this.Tick = DateTime.Now.Ticks;
        this.BundleVersion = GaMgr.Instance.BundleVersion;
        if (this.NowVer == VER)
        {
            return;
        }
        this.NowVer = VER;
    }

    /// <summary>
    /// 記錄檔版號
    /// </summary>
    public static int VER = 1;
}
