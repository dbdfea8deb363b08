/*
 * Fills the result screen: each card name goes to the matching block, with a circle sprite for a
 * correct answer and a cross for a wrong one.
 */
using UnityEngine;

public class ExamResult : MonoBehaviour
{
    public UILabel Score;
    public UILabel CorrectCount;
    public UILabel ErrorCount;
    public UILabel CorrectRate;
    public UILabel PerResponseTime;

    public ResultBlock[] Blocks;
    public Girl_Controller Girl;

    // Use this for initialization
    void Start()
    {

    }

    #region 資料綁定

    public void setData(string[] CardName, bool[] TestResult)
    {
        // Blocks and TestResult are read at every CardName index, so both need at least
        // CardName.Length entries.
        for (int i = 0; i < CardName.Length; i++)
        {
            ResultBlock Block = Blocks[i];
            Block.Card_Sprite.spriteName = CardName[i];
            //設定精靈圖片
            if (TestResult[i])
                Block.Answer_Sprite.spriteName = "圈4";
            else
                Block.Answer_Sprite.spriteName = "叉叉";
        }
    }
    #endregion
}
