using UnityEngine;

/// <summary>
/// 增加鑽石特效 (顯示增加的數量)
/// </summary>
public class GoldPlus : MonoBehaviour
{
    public UILabel Label01;
}
