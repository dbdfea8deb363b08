/*
 * Holds one level's progress. The pass count sets a crown tier from 1 to 3, and that tier selects
 * time multipliers from Const tables.
 */
using System;

/// <summary>
/// 關卡資料
/// </summary>
[Serializable]
public class CLvData
{
    /// <summary>
    /// 關卡
    /// </summary>
    public int Lv;
    /// <summary>
    /// 是否清除關卡
    /// </summary>
    public bool IsClearStage;
    /// <summary>
    /// 是否已領取金幣獎勵
    /// </summary>
    public bool IsGetRewardGold;
    /// <summary>
    /// 過關次數
    /// </summary>
    public int PassNum;

    public CLvData(int lv)
    {
        this.Lv = lv;
    }

    /// <summary>
    /// 皇冠數值
    /// </summary>
    public int CrownValue
    {
        get
        {
            var data = CCommonData.Data;
            // With UnlockCrown = 3, a PassNum of 0–2 gives 1, 3–5 gives 2 and 6 or more gives 3.
            if (this.PassNum < data.UnlockCrown)
            {
                return 1;
            }
            else if (this.PassNum < data.UnlockCrown * 2)
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
    }
    /// <summary>
    /// 最大詞彙時間倍率
    /// </summary>
    public float MaxTimeP
    {
        get
        {
            // The tier minus one picks index 0–2 in the Const table; the two properties below
            // index their tables the same way.
            return Const.CROWN_MAX_TIME_P_LIST[this.CrownValue - 1];
        }
    }
    /// <summary>
    /// 連擊時間倍率
    /// </summary>
    public float ComboTimeP
    {
        get
        {
            return Const.CROWN_COMBO_TIME_P_LIST[this.CrownValue - 1];
        }
    }
    /// <summary>
    /// 時間回復時間減少
    /// </summary>
    public float RestoreTimeDec
    {
        get
        {
            return Const.CROWN_RESTORE_TIME_LIST[this.CrownValue - 1];
        }
    }
}
