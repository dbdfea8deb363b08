using UnityEngine;

/// <summary>
/// 商店項目
/// </summary>
public class StoreItem : MonoBehaviour
{
    #region Field
    /// <summary>
    /// 前標簽
    /// </summary>
    public UILabel FrontLabel;
    /// <summary>
    /// 後標簽
    /// </summary>
    public UILabel BackLabel;
    /// <summary>
    /// 購買按鈕
    /// </summary>
    public UIButton BuyBtn;
    #endregion

    #region Property
    /// <summary>
    /// 項目ID
    /// </summary>
    public string ID { get; set; }
    /// <summary>
    /// 購買回呼
    /// </summary>
    public System.Action<string> BuyCb { get; set; }
    #endregion

    #region Unity API
    private void Start()
    {
    }
    #endregion

    #region CallBack
    /// <summary>
    /// 按下
    /// </summary>
    public void Click()
    {
        BuyCb(ID);
    }
    #endregion
}
