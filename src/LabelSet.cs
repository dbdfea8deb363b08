using UnityEngine;

/// <summary>
/// 多語系標籤：同物件的標籤顯示字串表 str1 的文字
/// </summary>
public class LabelSet : MonoBehaviour
{
    public string str1;

    public void Rework()
    {
        GetComponent<UILabel>().text = CStringData.GetString(str1);
    }
}
