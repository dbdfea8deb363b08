using UnityEngine;

/// <summary>
/// 顯示數字 (同物件的標籤)
/// </summary>
public class NumberSet : MonoBehaviour
{
    public void NumSet(int num)
    {
        GetComponent<UILabel>().text = num.ToString();
    }
}
